using System.Runtime.InteropServices;
using Kaim;
using System.Collections;

namespace ScriptingSystem
{
    public unsafe class MKynapsePathObject
    {
        internal unsafe KynapsePathObject* m_PathObject;
        public MActor m_host;
        internal static int s_pathObjectsKey = 0;
        internal static Hashtable s_pathObjects = new Hashtable();

        static MKynapsePathObject() 
        {
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public virtual bool GetInput()
        {
            return false;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public virtual bool GetCost(MKynapseEntity bot, MKynapseEdge edge, MKynapseConstraint constraint, ref float cost)
        {
            return constraint.GetEdgeCost(bot, edge, ref cost);
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public virtual bool CanGoFromTo(MKynapseEntity bot, MVector from, MVector to)
        {
            return true;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public virtual bool CanLeave(MKynapseEntity entity)
        {
            return true;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public virtual bool CheckAccident(MKynapseEntity entity)
        {
            return false;
        }

        public virtual void HasChanged(MKynapseEntity entity)
        {
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public virtual bool UpdateEdgeInGraph(MKynapseSpatialGraph graph)
        {
            return true;
        }
    }
}
