/*
 * Wraps a native heuristic. GetGraph returns a new graph wrapper, or null when none is attached,
 * and the finalizer deletes the native heuristic only when bDelete is set.
 */
using Kaim;
namespace ScriptingSystem
{
	public class MKynapseHeuristic
	{
		internal bool bDelete;
		internal unsafe CHeuristic *m_Heuristic=null;

		internal unsafe MKynapseHeuristic(CHeuristic *heuristic)
		{
			m_Heuristic=heuristic;
			bDelete=false;
		}

		public unsafe MKynapseSpatialGraph GetGraph()
		{
			CSpatialGraph * graph= m_Heuristic->m_graphAndBank;
			if(graph!=null)
				return new MKynapseSpatialGraph(graph);
			return null;
		}

		~MKynapseHeuristic()
		{
			Dispose(false);
		}
		protected virtual unsafe void Dispose(bool b)
		{
			if(!b)
			{
				if(bDelete && m_Heuristic!=null)
				   Kyap.DeleteHeuristic(m_Heuristic);
			}
		}
	}
}
