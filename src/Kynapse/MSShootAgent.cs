/*
 * Wraps a native shoot agent: speed goes through a native setter and is read back from m_speed.
 */
using Kaim;
namespace ScriptingSystem
{
	public enum MShooterAgentState
	{
		Idle = 0,
		Aiming = 1,
		Shooting = 2
	}

	public class MKynapseShootAgent : MKynapseAgent
	{
		internal unsafe MKynapseShootAgent(CAgent* agent,MKynapseBrain brain):base()
		{
			m_kyAgent=agent;
			m_Brain=brain;
			m_Action=new MKynapseAction(this);
		}

		/// <summary>
		/// A null target clears the native m_targetEntity instead of reading from the wrapper.
		/// </summary>
		public unsafe void SetTargetEntity(MKynapseEntity target)
		{
			if(target != null)
				((CShootAgent*)m_kyAgent)->m_targetEntity=target.m_kyEntity;
			else
				((CShootAgent*)m_kyAgent)->m_targetEntity = null;
		}
		public unsafe void SetSpeed(float speed)
		{
			Kyap.CShootAgent_SetSpeed((CShootAgent*)m_kyAgent, speed);
		}
		public unsafe float GetSpeed()
		{
			return ((CShootAgent*)m_kyAgent)->m_speed;
		}
		/// <summary>
		/// The native m_state is cast straight to MShooterAgentState, so values other than 0 to 2
		/// pass through unchecked.
		/// </summary>
		public unsafe MShooterAgentState GetState()
		{
			return (MShooterAgentState)((CShootAgent*)m_kyAgent)->m_state;
		}
	}
}
