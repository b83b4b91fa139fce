/*
 * Wraps a native hide-and-shoot agent: team and state go through native setters, while accuracy is
 * written straight into m_accuracy.
 */
using Kaim;
namespace ScriptingSystem
{
	public class MKynapseHideShootAgent : MKynapseAgent
	{
		internal unsafe MKynapseHideShootAgent(CAgent* agent,MKynapseBrain brain):base()
		{
			m_kyAgent=agent;
			m_Brain=brain;
			m_Action=new MKynapseAction(this);
		}

		public unsafe void SetTeam(MKynapseTeam team)
		{
			Kyap.CHideShootAgent_SetTeam((CHideShootAgent*)m_kyAgent,team.m_Team);
		}
		public unsafe MKynapseTeam GetTeam()
		{
			// The native team is fetched twice: null means no team, otherwise a new wrapper is
			// built whose bDelete is false.
			if(Kyap.CHideShootAgent_GetTeam((CHideShootAgent*)m_kyAgent)==null)
				return null;
			return new MKynapseTeam(Kyap.CHideShootAgent_GetTeam((CHideShootAgent*)m_kyAgent));
		}
		public unsafe void SetAccurancy(float accurancy)
		{
			((CHideShootAgent*)m_kyAgent)->m_accuracy=accurancy;
		}
		public unsafe void SetState(int state)
		{
			Kyap.CHideShootAgent_SetState((CHideShootAgent*)m_kyAgent,state);
		}
	}
}
