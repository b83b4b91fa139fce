/*
 * Wraps native entity-info objects so scripts can read per-entity facts and how fresh they are.
 * Infos keyed on one entity (the Nearest kinds) read a date through a native per-kind call. They
 * count an entity as managed when its m_eventReactionId equals the info's own. Infos keyed on a
 * working and an observed entity (sight, visibility, distance, hostility) ask native code whether
 * the pair is managed and for its index. They derive the date by turning that index into a 2D cell
 * index through m_usedList and reading that cell's date from the owning manager.
 */
using Kaim;
namespace ScriptingSystem
{
	/// <summary>
	/// Status filled by the GetValue methods: Invalid when the pair is not managed, OutOfDate when
	/// its date is below zero, Valid otherwise.
	/// </summary>
	public enum MValidityStatus
	{
		Invalid = 0,
		OutOfDate = 1,
		Valid = 2
	}

	/// <summary>
	/// Base for the entity-info wrappers; each subclass reinterprets m_EntityInfo as its own native
	/// info type, so it must be built from a native info of that kind.
	/// </summary>
	public class MKynapseEntityInfo
	{
		unsafe protected CEntityInfo* m_EntityInfo;

		unsafe internal MKynapseEntityInfo(CEntityInfo* info)
		{
			m_EntityInfo = info;
		}
	}

	
	
	// NEAREST_SEEN_ENEMY_ENTITY_INFO
	public partial class MKynapseNearestSeenEnemyEntityInfo : MKynapseEntityInfo
	{
		unsafe internal MKynapseNearestSeenEnemyEntityInfo(CEntityInfo* info):base(info)
		{
		}

		/// <summary>
		/// Returns the date the native info keeps for this entity, without checking IsManaged
		/// first.
		/// </summary>
		unsafe public float GetDate(MKynapseEntity entity)
		{
			KynapseEntity *kyEntity=entity.m_kyEntity;
			return Kyap.CNearestSeenEnemyEntityInfo_GetDate((CNearestSeenEnemyEntityInfo*)m_EntityInfo,(CEntity*)kyEntity);
		}
		/// <summary>
		/// Managed means the entity's m_eventReactionId equals the one stored on this info; no
		/// native call is made.
		/// </summary>
		unsafe public bool IsManaged(MKynapseEntity entity)
		{
			return (entity.m_kyEntity->m_eventReactionId==
				(((CNearestSeenEnemyEntityInfo*)m_EntityInfo))->m_eventReactionId);
		}
	    /// <summary>
	    /// The uint is cast into the native int field, so values above int.MaxValue turn negative:
	    /// 4294967295 is stored as -1, and GetMaxLoopCount casts it back to 4294967295.
	    /// </summary>
	    unsafe public void SetMaxLoopCount(uint count)
		{
			((CNearestSeenEnemyEntityInfo*)m_EntityInfo)->m_maxLoopCount=(int)count;
		}
	    unsafe public uint GetMaxLoopCount()
		{
			return (uint)((CNearestSeenEnemyEntityInfo*)m_EntityInfo)->m_maxLoopCount;
		}
	}
	
	// SIGHT_ENTITY_INFO
	public partial class MKynapseSightEntityInfo : MKynapseEntityInfo
	{
		unsafe internal MKynapseSightEntityInfo(CEntityInfo* info):base(info)
		{
		}

		/// <summary>
		/// Three steps, in order: the pair's index from the native GetIndex, its 2D cell index via
		/// this info's m_usedList, then the date the owning manager (m_owner) stores for that cell.
		/// </summary>
		unsafe public float GetDate(MKynapseEntity workingEntity,MKynapseEntity observedEntity)
		{
			CSightEntityInfo *info = (CSightEntityInfo*)m_EntityInfo;
			KynapseEntity *observed = observedEntity.m_kyEntity;
			KynapseEntity *working  = workingEntity.m_kyEntity;
			uint index = Kyap.CSightEntityInfo_GetIndex(info,(CEntity*)working,(CEntity*)observed);
			uint cell  = Kyap.CWorldEntityInfo_Get2dCellIndexFromIndex(info->m_usedList,index);
			return Kyap.CEntityInfoManager_GetDate(info->m_owner, cell);
		}
		/// <summary>
		/// The native call returns an integer, and any non-zero result counts as managed.
		/// </summary>
		unsafe public bool IsManaged(MKynapseEntity workingEntity,MKynapseEntity observedEntity)
		{
			return Kyap.CSightEntityInfo_IsManaged(
				(CSightEntityInfo*)m_EntityInfo,
				(CEntity*)workingEntity.m_kyEntity,
				(CEntity*)observedEntity.m_kyEntity)!=0;
		}
		/// <summary>
		/// The raw pair index that GetDate feeds into the cell lookup.
		/// </summary>
		unsafe public uint GetIndex(MKynapseEntity workingEntity,MKynapseEntity observedEntity)
		{
			return Kyap.CSightEntityInfo_GetIndex((CSightEntityInfo*)m_EntityInfo,
				(CEntity*)workingEntity.m_kyEntity,
				(CEntity*)observedEntity.m_kyEntity);
		}
		/// <summary>
		/// The status is settled before the value is read. An unmanaged pair yields Invalid and
		/// false with no value query. Otherwise the native value is returned as true when non-zero,
		/// even for an OutOfDate pair.
		/// </summary>
		unsafe public bool GetValue(MKynapseEntity workingEntity,MKynapseEntity observedEntity,
			ref MValidityStatus status)
		{
			if(!IsManaged(workingEntity,observedEntity))
			{
				status=MValidityStatus.Invalid;
				return false;
			}
			// Only dates below zero are stale: a date of -1 gives OutOfDate, while a date of 0
			// gives Valid. GetDate repeats the pair's index lookup here.
			status=(GetDate(workingEntity,observedEntity)<0f)?MValidityStatus.OutOfDate:MValidityStatus.Valid;
			return Kyap.CSightEntityInfo_GetValue((CSightEntityInfo*)m_EntityInfo,
				(CEntity*)workingEntity.m_kyEntity,
				(CEntity*)observedEntity.m_kyEntity)!=0;
		}
	}
	// VISIBILITY_ENTITY_INFO
	public partial class MKynapseVisibilityEntityInfo : MKynapseEntityInfo
	{
		unsafe internal MKynapseVisibilityEntityInfo(CEntityInfo* info):base(info)
		{
		}

		/// <summary>
		/// Follows the same index, cell and date path as the sight info, through the visibility
		/// info's own index and m_usedList.
		/// </summary>
		unsafe public float GetDate(MKynapseEntity workingEntity,MKynapseEntity observedEntity)
		{
			CVisibilityEntityInfo *info =(CVisibilityEntityInfo*)m_EntityInfo;
			KynapseEntity *observed = observedEntity.m_kyEntity;
			KynapseEntity *working  = workingEntity.m_kyEntity;
			uint index = Kyap.CVisibilityEntityInfo_GetIndex(info,(CEntity*)working,(CEntity*)observed);
			uint cell  = Kyap.CWorldEntityInfo_Get2dCellIndexFromIndex(info->m_usedList,index);
			return Kyap.CEntityInfoManager_GetDate(info->m_owner,cell);
		}
		/// <summary>
		/// Non-zero from native means the pair is managed.
		/// </summary>
		unsafe public bool IsManaged(MKynapseEntity workingEntity,MKynapseEntity observedEntity)
		{
			return Kyap.CVisibilityEntityInfo_IsManaged(
				(CVisibilityEntityInfo*)m_EntityInfo,
				(CEntity*)workingEntity.m_kyEntity,
				(CEntity*)observedEntity.m_kyEntity)!=0;
		}
		unsafe public uint GetIndex(MKynapseEntity workingEntity,MKynapseEntity observedEntity)
		{
			return Kyap.CVisibilityEntityInfo_GetIndex((CVisibilityEntityInfo*)m_EntityInfo,
				(CEntity*)workingEntity.m_kyEntity,
				(CEntity*)observedEntity.m_kyEntity);
		}
	}

	// NEAREST_REACHABLE_VERTEX_ENTITY_INFO
	public partial class MKynapseNearestReachableVertexEntityInfo : MKynapseEntityInfo
	{
		unsafe internal MKynapseNearestReachableVertexEntityInfo(CEntityInfo* info):base(info)
		{
		}

		/// <summary>
		/// Returns the native date for this entity, with no managed check.
		/// </summary>
		unsafe public float GetDate(MKynapseEntity entity)
		{
			KynapseEntity *kyEntity=entity.m_kyEntity;
			return Kyap.CNearestReachableVertexEntityInfo_GetDate((CNearestReachableVertexEntityInfo*)m_EntityInfo,(CEntity*)kyEntity);
		}
		/// <summary>
		/// Compares reaction ids only, like the other single-entity infos.
		/// </summary>
		unsafe public bool IsManaged(MKynapseEntity entity)
		{
			return (entity.m_kyEntity->m_eventReactionId==
				(((CNearestReachableVertexEntityInfo*)m_EntityInfo))->m_eventReactionId);
		}
	}
	
	// DISTANCE_ENTITY_INFO 
	public partial class MKynapseDistanceEntityInfo : MKynapseEntityInfo
	{
		unsafe internal MKynapseDistanceEntityInfo(CEntityInfo* info):base(info)
		{
		}

		/// <summary>
		/// Date path as for sight: pair index, then cell index through m_usedList, then the owner's
		/// date for that cell.
		/// </summary>
		unsafe public float GetDate(MKynapseEntity workingEntity,MKynapseEntity observedEntity)
		{
			CDistanceEntityInfo *info=(CDistanceEntityInfo*)m_EntityInfo;
			KynapseEntity *observed=observedEntity.m_kyEntity;
			KynapseEntity *working=workingEntity.m_kyEntity;
			uint index= Kyap.CDistanceEntityInfo_GetIndex(info,(CEntity*)working,(CEntity*)observed);
			uint cell= Kyap.CWorldEntityInfo_Get2dCellIndexFromIndex(info->m_usedList,index);
			return Kyap.CEntityInfoManager_GetDate(info->m_owner,cell);
		}
		unsafe public bool IsManaged(MKynapseEntity workingEntity,MKynapseEntity observedEntity)
		{
			return Kyap.CDistanceEntityInfo_IsManaged(
				(CDistanceEntityInfo*)m_EntityInfo,
				(CEntity*)workingEntity.m_kyEntity,
				(CEntity*)observedEntity.m_kyEntity)!=0;
		}
		unsafe public uint GetIndex(MKynapseEntity workingEntity,MKynapseEntity observedEntity)
		{
			return Kyap.CDistanceEntityInfo_GetIndex((CDistanceEntityInfo*)m_EntityInfo,
				(CEntity*)workingEntity.m_kyEntity,
				(CEntity*)observedEntity.m_kyEntity);
		}

		/// <summary>
		/// An unmanaged pair returns 0, since new float() is 0, with status Invalid, so callers
		/// need the status to tell it from a real distance of 0. Otherwise the status follows the
		/// date as in the sight info, and the native distance is returned even when OutOfDate.
		/// </summary>
		unsafe public float GetValue(MKynapseEntity workingEntity,MKynapseEntity observedEntity,
			ref MValidityStatus status)
		{
			float dist = new float();
			if(!IsManaged(workingEntity,observedEntity))
			{
				status=MValidityStatus.Invalid;
				return dist;
			}
			status=(GetDate(workingEntity,observedEntity)<0f)?MValidityStatus.OutOfDate:MValidityStatus.Valid;
			dist=Kyap.CDistanceEntityInfo_GetValue((CDistanceEntityInfo*)m_EntityInfo,
				(CEntity*)workingEntity.m_kyEntity,
				(CEntity*)observedEntity.m_kyEntity);
			return dist;
		}
	}
	
	// HOSTILITY_ENTITY_INFO
	public partial class MKynapseHostilityEntityInfo : MKynapseEntityInfo
	{
		unsafe internal MKynapseHostilityEntityInfo(CEntityInfo* info):base(info)
		{
		}

		/// <summary>
		/// Same index, cell and date path as the other pair infos, through the hostility info's
		/// index and m_usedList.
		/// </summary>
		unsafe public float GetDate(MKynapseEntity workingEntity,MKynapseEntity observedEntity)
		{
			CHostilityEntityInfo *info=(CHostilityEntityInfo*)m_EntityInfo;
			KynapseEntity *observed=observedEntity.m_kyEntity;
			KynapseEntity *working=workingEntity.m_kyEntity;
			uint index= Kyap.CHostilityEntityInfo_GetIndex(info,(CEntity*)working,(CEntity*)observed);
			uint cell= Kyap.CWorldEntityInfo_Get2dCellIndexFromIndex(info->m_usedList,index);
			return Kyap.CEntityInfoManager_GetDate(info->m_owner,cell);
		}
		unsafe public bool IsManaged(MKynapseEntity workingEntity,MKynapseEntity observedEntity)
		{
			return Kyap.CHostilityEntityInfo_IsManaged(
				(CHostilityEntityInfo*)m_EntityInfo,
				(CEntity*)workingEntity.m_kyEntity,
				(CEntity*)observedEntity.m_kyEntity)!=0;
		}
		/// <summary>
		/// The raw pair index from the native hostility info.
		/// </summary>
		unsafe public uint GetIndex(MKynapseEntity workingEntity,MKynapseEntity observedEntity)
		{
			return Kyap.CHostilityEntityInfo_GetIndex((CHostilityEntityInfo*)m_EntityInfo,
				(CEntity*)workingEntity.m_kyEntity,
				(CEntity*)observedEntity.m_kyEntity);
		}
	}

	// NEAREST_ENTITY_ENTITY_INFO
	public partial class MKynapseNearestEntityEntityInfo : MKynapseEntityInfo
	{
		unsafe internal MKynapseNearestEntityEntityInfo(CEntityInfo* info):base(info)
		{
		}

		/// <summary>
		/// Native date for this entity, read without a managed check.
		/// </summary>
		unsafe public float GetDate(MKynapseEntity entity)
		{
			KynapseEntity *kyEntity=entity.m_kyEntity;
			return Kyap.CNearestEntityEntityInfo_GetDate((CNearestEntityEntityInfo*)m_EntityInfo,(CEntity*)kyEntity);
		}
		unsafe public bool IsManaged(MKynapseEntity entity)
		{
			return (entity.m_kyEntity->m_eventReactionId==
				(((CNearestEntityEntityInfo*)m_EntityInfo))->m_eventReactionId);
		}
	    /// <summary>
	    /// Same uint-to-int cast: counts above int.MaxValue are stored negative and come back
	    /// unchanged through GetMaxLoopCount.
	    /// </summary>
	    unsafe public void SetMaxLoopCount(uint count)
		{
			((CNearestEntityEntityInfo*)m_EntityInfo)->m_maxLoopCount=(int)count;
		}
	    unsafe public uint GetMaxLoopCount()
		{
			return (uint)((CNearestEntityEntityInfo*)m_EntityInfo)->m_maxLoopCount;
		}
	}

	// NEAREST_ENEMY_ENTITY_INFO
	public partial class MKynapseNearestEnemyEntityInfo : MKynapseEntityInfo
	{
		unsafe internal MKynapseNearestEnemyEntityInfo(CEntityInfo* info):base(info)
		{
		}

		/// <summary>
		/// Native date for this entity, read without a managed check.
		/// </summary>
		unsafe public float GetDate(MKynapseEntity entity)
		{
			KynapseEntity *kyEntity=entity.m_kyEntity;
			return Kyap.CNearestEnemyEntityInfo_GetDate((CNearestEnemyEntityInfo*)m_EntityInfo,(CEntity*)kyEntity);
		}
		unsafe public bool IsManaged(MKynapseEntity entity)
		{
			return (entity.m_kyEntity->m_eventReactionId==
				(((CNearestEnemyEntityInfo*)m_EntityInfo))->m_eventReactionId);
		}
	    /// <summary>
	    /// Counts above int.MaxValue wrap to negative in the native int field.
	    /// </summary>
	    unsafe public void SetMaxLoopCount(uint count)
		{
			((CNearestEnemyEntityInfo*)m_EntityInfo)->m_maxLoopCount=(int)count;
		}
	    unsafe public uint GetMaxLoopCount()
		{
			return (uint)((CNearestEnemyEntityInfo*)m_EntityInfo)->m_maxLoopCount;
		}
	}

	// NEAREST_VISIBLE_ENTITY_ENTITY_INFO 
	public partial class MKynapseNearestVisibleEntityEntityInfo : MKynapseEntityInfo
	{
		unsafe internal MKynapseNearestVisibleEntityEntityInfo(CEntityInfo* info):base(info)
		{
		}

		/// <summary>
		/// Native date for this entity, read without a managed check.
		/// </summary>
		unsafe public float GetDate(MKynapseEntity entity)
		{
			KynapseEntity *kyEntity=entity.m_kyEntity;
			return Kyap.CNearestVisibleEntityEntityInfo_GetDate((CNearestVisibleEntityEntityInfo*)m_EntityInfo,(CEntity*)kyEntity);
		}
		unsafe public bool IsManaged(MKynapseEntity entity)
		{
			return (entity.m_kyEntity->m_eventReactionId==
				(((CNearestVisibleEntityEntityInfo*)m_EntityInfo))->m_eventReactionId);
		}
	    /// <summary>
	    /// The uint count is stored as a native int, so large counts wrap to negative.
	    /// </summary>
	    unsafe public void SetMaxLoopCount(uint count)
		{
			((CNearestVisibleEntityEntityInfo*)m_EntityInfo)->m_maxLoopCount=(int)count;
		}
	    unsafe public uint GetMaxLoopCount()
		{
			return (uint)((CNearestVisibleEntityEntityInfo*)m_EntityInfo)->m_maxLoopCount;
		}
	}
	
	// NEAREST_VISIBLE_ENEMY_ENTITY_INFO
	public partial class MKynapseNearestVisibleEnemyEntityInfo : MKynapseEntityInfo
	{
		unsafe internal MKynapseNearestVisibleEnemyEntityInfo(CEntityInfo* info):base(info)
		{
		}

		/// <summary>
		/// Native date for this entity, read without a managed check.
		/// </summary>
		unsafe public float GetDate(MKynapseEntity entity)
		{
			KynapseEntity *kyEntity=entity.m_kyEntity;
			return Kyap.CNearestVisibleEnemyEntityInfo_GetDate((CNearestVisibleEnemyEntityInfo*)m_EntityInfo,(CEntity*)kyEntity);
		}
		unsafe public bool IsManaged(MKynapseEntity entity)
		{
			return (entity.m_kyEntity->m_eventReactionId==
				(((CNearestVisibleEnemyEntityInfo*)m_EntityInfo))->m_eventReactionId);
		}
	    /// <summary>
	    /// The uint count is stored as a native int, so large counts wrap to negative.
	    /// </summary>
	    unsafe public void SetMaxLoopCount(uint count)
		{
			((CNearestVisibleEnemyEntityInfo*)m_EntityInfo)->m_maxLoopCount=(int)count;
		}
	    unsafe public uint GetMaxLoopCount()
		{
			return (uint)((CNearestVisibleEnemyEntityInfo*)m_EntityInfo)->m_maxLoopCount;
		}
	}
	
	// NEAREST_SEEN_ENTITY_ENTITY_INFO
	public partial class MKynapseNearestSeenEntityEntityInfo : MKynapseEntityInfo
	{
		unsafe internal MKynapseNearestSeenEntityEntityInfo(CEntityInfo* info):base(info)
		{
		}

		/// <summary>
		/// Native date for this entity, read without a managed check.
		/// </summary>
		unsafe public float GetDate(MKynapseEntity entity)
		{
			KynapseEntity *kyEntity=entity.m_kyEntity;
			return Kyap.CNearestSeenEntityEntityInfo_GetDate((CNearestSeenEntityEntityInfo*)m_EntityInfo,(CEntity*)kyEntity);
		}
		unsafe public bool IsManaged(MKynapseEntity entity)
		{
			return (entity.m_kyEntity->m_eventReactionId==
				(((CNearestSeenEntityEntityInfo*)m_EntityInfo))->m_eventReactionId);
		}
	    /// <summary>
	    /// The uint count is stored as a native int, so large counts wrap to negative.
	    /// </summary>
	    unsafe public void SetMaxLoopCount(uint count)
		{
			((CNearestSeenEntityEntityInfo*)m_EntityInfo)->m_maxLoopCount=(int)count;
		}
	    unsafe public uint GetMaxLoopCount()
		{
			return (uint)((CNearestSeenEntityEntityInfo*)m_EntityInfo)->m_maxLoopCount;
		}
	}
	
	/// <summary>
	/// World service wrapper that steps through the entities held by the native entity-info
	/// manager.
	/// </summary>
	public class MKynapseEntityInfoManager : MKynapseWorldService
	{
		internal unsafe MKynapseEntityInfoManager(CWorldService *service)
		{
			m_kyService=service;
		}

		/// <summary>
		/// Each call returns the entity the native manager yields next, or null when it yields
		/// none. The native entity is mapped back to its existing managed wrapper through
		/// MKynapseEntity.s_entities at its m_entityWorldIndex, and the cast expects that slot to
		/// hold an MKynapseEntity.
		/// </summary>
		public unsafe MKynapseEntity GetNextEntity()
		{
			CEntity *entity=Kyap.CEntityInfoManager_GetNextEntity((CEntityInfoManager*)m_kyService);
			if(entity==null)
				return null;
			int index = entity->m_entityWorldIndex;
		    return (MKynapseEntity)(MKynapseEntity.s_entities[index]);
		}
	}
}
