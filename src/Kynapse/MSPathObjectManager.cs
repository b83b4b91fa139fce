/*
 * Passes a path object and an entity, as native pointers, to the native path object manager's
 * SendFeedBack.
 */
using Kaim;
namespace ScriptingSystem
{
	public class MKynapsePathObjectManager : MKynapseWorldService
	{
		internal unsafe MKynapsePathObjectManager(CWorldService* service)
		{
			m_kyService=service;
		}

		public unsafe void SendFeedBack(MKynapsePathObject pathObject,MKynapseEntity entity)
		{
			Kyap.CPathObjectManager_SendFeedBack(
				(CPathObjectManager*)m_kyService,
				(CPathObject*)pathObject.m_PathObject,
				(CEntity*)entity.m_kyEntity);
		}
	}
}
