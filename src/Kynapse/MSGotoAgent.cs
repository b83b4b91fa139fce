/*
 * Wraps a native goto agent: speed is written through a native setter and read straight from the
 * agent's m_speed field.
 */
using Kaim;
namespace ScriptingSystem
{
	public class MKynapseGotoAgent : MKynapseAgent
	{
		internal unsafe MKynapseGotoAgent(CAgent* agent,MKynapseBrain brain):base()
		{
			m_kyAgent=agent;
			m_Brain=brain;
			m_Action=new MKynapseAction(this);
		}

		public unsafe void SetSpeed(float speed)
		{
			Kyap.CGotoAgent_SetSpeed((CGotoAgent*)m_kyAgent,speed);
		}

		public unsafe float GetSpeed()
		{
			return ((CGotoAgent*)m_kyAgent)->m_speed;
		}
	}
}
