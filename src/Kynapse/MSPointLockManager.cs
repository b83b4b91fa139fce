/*
 * Forwards unlock requests to the native point lock manager: by locking entity, by a single lock,
 * or all at once.
 */
using Kaim;
namespace ScriptingSystem
{
	public class MKynapsePointLockManager : MKynapseWorldService
	{
		internal unsafe MKynapsePointLockManager(CWorldService* service)
		{
			m_kyService=service;
		}
		public unsafe void Unlock(MKynapseEntity lockingEntity)
		{
			Kyap.CPointLockManager_Unlock(
				(CPointLockManager*)m_kyService,
				(CEntity*)lockingEntity.m_kyEntity);
		}
		/// <summary>
		/// The @ prefix lets the C# keyword lock serve as the parameter name.
		/// </summary>
		public unsafe void Unlock(MKynapsePointLock @lock)
		{
			Kyap.CPointLockManager_Unlock(
				(CPointLockManager*)m_kyService,
				@lock.m_PointLock);
		}
		public unsafe void UnlockAll()
		{
			Kyap.CPointLockManager_UnlockAll(
				(CPointLockManager*)m_kyService);
		}
		/// <summary>
		/// Each call wraps the next native lock in a new MKynapsePointLock, returning null when the
		/// native call returns null.
		/// </summary>
		public unsafe MKynapsePointLock GetNextLock()
		{
			CPointLock *lock_=Kyap.CPointLockManager_GetNextLock(
				(CPointLockManager*)m_kyService);
			if(lock_!=null)
				return new MKynapsePointLock(lock_);
			return null;
		}
	}
}
