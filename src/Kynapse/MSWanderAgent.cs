/*
 * Wraps a native wander agent. Speed is set through a native setter and read from m_speed, and
 * HasArrived is true when the native m_hasArrived flag is non-zero.
 */
using Kaim;
namespace ScriptingSystem
{
	public class MKynapseWanderAgent : MKynapseAgent
	{
		internal unsafe MKynapseWanderAgent(CAgent* agent,MKynapseBrain brain):base()
		{
			m_kyAgent=agent;
			m_Brain=brain;
			m_Action=new MKynapseAction(this);
		}
		public unsafe void SetSpeed(float speed)
		{
			Kyap.CWanderAgent_SetSpeed((CWanderAgent*)m_kyAgent,speed);
		}
		public unsafe float GetSpeed()
		{
			return ((CWanderAgent*)m_kyAgent)->m_speed;
		}
		public unsafe bool HasArrived()
		{
			return ((CWanderAgent*)m_kyAgent)->m_hasArrived!=0;
		}
	}
}
