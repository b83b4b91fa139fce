/*
 * Reads a native point lock. The locking entity is mapped back to its managed wrapper through
 * s_entities by world index, with null when no entity holds it.
 */
using Kaim;
namespace ScriptingSystem
{
	public class MKynapsePointLock
	{
		internal unsafe CPointLock * m_PointLock;

		internal unsafe MKynapsePointLock(CPointLock *point)
		{
			m_PointLock=point;
		}

		public unsafe MKynapseEntity GetEntity()
		{
			KynapseEntity *entity=m_PointLock->m_lockingEntity;
			if(entity!=null)
			{
				int index=entity->m_entityWorldIndex;
				return (MKynapseEntity)MKynapseEntity.s_entities[index];
			}
			return null;
		}
		public unsafe float GetExpirationDate()
		{
			return m_PointLock->m_expirationDate;
		}
	}
}
