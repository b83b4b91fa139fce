/*
 * Wraps native navigation constraints. MKynapseConstraint holds a native pointer: GetGraph returns
 * a new graph wrapper, or null when none is attached, and GetEdgeCost asks the native cost
 * function about a bot and an edge. The finalizer deletes the native constraint only when bDelete
 * is set. The point-to-flee-path subclass sets it after creating its own constraint, whose entity
 * list it clears, fills and counts.
 */
using Kaim;
namespace ScriptingSystem
{
	public class MKynapseConstraint
	{
		internal bool bDelete;
		internal unsafe CConstraint *m_Constraint=null;

		internal unsafe MKynapseConstraint(CConstraint *constraint)
		{
			m_Constraint=constraint;
			bDelete=false;
		}

		public unsafe MKynapseSpatialGraph  GetGraph()
		{
			CSpatialGraph * graph= m_Constraint->m_graphAndSubgraph;
			if(graph!=null)
				return new MKynapseSpatialGraph(graph);
			return null;
		}

		// the edge's cost for the bot under this constraint; false when the edge may not be taken
		unsafe internal bool GetEdgeCost(MKynapseEntity bot,MKynapseEdge edge,ref float cost)
		{
			// A local is used because C# cannot take the address of a ref parameter without
			// pinning it; its value is copied out afterwards.
			float c=0f;
			bool ok=Kyap.CConstraint_GetCost(m_Constraint,(CEntity*)bot.m_kyEntity,edge.m_Edge,&c);
			cost=c;
			return ok;
		}

		~MKynapseConstraint()
		{
			Dispose(false);
		}
		protected virtual unsafe void Dispose(bool b)
		{
			if(!b)
			{
				if(bDelete && m_Constraint!=null)
				   Kyap.DeleteConstraint(m_Constraint);
			}
		}
	}
	
	public partial class MKynapseConstraintPointToFleePath : MKynapseConstraint
	{
		public unsafe MKynapseConstraintPointToFleePath() : base((CConstraint*)Kyap.NewConstraintPointToFleePath())
		{
			bDelete=true;
		}
		/// <summary>
		/// Zeroes the native count without touching the stored entity pointers.
		/// </summary>
		public unsafe void ResetEntities()
		{
			((CConstraintPointToFleePath*)m_Constraint)->m_entitiesCount=0;
		}
		public unsafe void AddEntity(MKynapseEntity entity)
		{
			Kyap.CConstraintPointToFleePath_AddEntity((CConstraintPointToFleePath*)m_Constraint,(CEntity*)(entity.m_kyEntity));
		}
		public unsafe uint GetEntitiesCount()
		{
			return (uint)(((CConstraintPointToFleePath*)m_Constraint)->m_entitiesCount);
		}
	}
}
