/*
 * Wraps native teams. The public constructor creates a native team and sets bDelete. The internal
 * one wraps an existing team and leaves bDelete false. The finalizer calls a Dispose that does
 * nothing. MKynapseAttackTeam sets the native target and reads it back.
 */
using Kaim;
namespace ScriptingSystem
{
	public partial class MKynapseTeam
	{
		internal bool bDelete;
		unsafe internal CTeam *m_Team=null;

	    private void MKynapseTeam_tempfix()
		{
		}

		unsafe public MKynapseTeam(string configName,uint maxEntityInTeam,string teamName)
		{
			// Both names are turned into native strings through NativeHeap.NewString before the
			// native CreateTeam call.
			m_Team=Kyap.CreateTeam(NativeHeap.NewString(configName),maxEntityInTeam,NativeHeap.NewString(teamName));
			bDelete=true;
		}

		unsafe internal MKynapseTeam(CTeam *team)
		{
			m_Team=team;
			bDelete=false;
		}

	   unsafe public bool IsTeamValid()
		{
			// True exactly when m_Team is non-null; the native team itself is not queried.
			return ((m_Team==null)?0:1)!=0;
		}

	   unsafe public uint GetIndex()
		{
			return Kyap.CTeam_GetIndex(m_Team);
		}

		~MKynapseTeam()
		{
			Dispose(false);
		}
		protected virtual void Dispose(bool b)
		{
		}
	}

	public class MKynapseAttackTeam : MKynapseTeam
	{
		public MKynapseAttackTeam(string configName,uint maxEntityInTeam,string teamName)
			:base(configName,maxEntityInTeam,teamName)
		{
		}
	    unsafe public void SetTarget(MKynapseEntity entity)
		{
			// A null entity clears the target by passing a null native pointer.
			if(entity==null)
				Kyap.CAttackTeam_SetTarget((CAttackTeam*)m_Team,(CEntity*)0);
			else
				Kyap.CAttackTeam_SetTarget((CAttackTeam*)m_Team,(CEntity*)(entity.m_kyEntity));
		}
	    unsafe public MKynapseEntity GetTarget()
		{
			// Maps the native target back to its managed wrapper by world index; returns null when
			// no target is set.
			KynapseEntity *entity=((CAttackTeam*)m_Team)->m_target;
			if(entity!=null)
			{
				int index=entity->m_entityWorldIndex;
				return (MKynapseEntity)(MKynapseEntity.s_entities[index]);
			}
			return null;
		}
	}
}
