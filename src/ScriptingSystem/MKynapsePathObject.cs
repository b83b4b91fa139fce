/*
 * Wraps a path object that the AI world creates as an entity, registers it under a key and passes
 * that key to native code. The virtual members are callbacks with defaults: GetCost hands the work
 * to the constraint, CanGoFromTo, CanLeave and UpdateEdgeInGraph allow everything, CheckAccident
 * reports none, and HasChanged does nothing. Subclasses override these to change how paths treat
 * the object.
 */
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

        // A path object is an entity of the AI world; it keeps its managed index for the SSystemPathObject* callbacks.
        public unsafe MKynapsePathObject(MKynapseEntityDefinition entityDef, MActor actor, uint mask)
        {
            this.m_host = actor;
            // Created the same way as MKynapseEntity, but kept as a path-object pointer with its
            // own table and key.
            this.m_PathObject = (KynapsePathObject*)Module1.KynapseAICreateEntity(null, null, entityDef.m_entitydef, (int)mask, actor.m_actor);
            Module1.KynapsePathObjectSetManagedIndex(this.m_PathObject, s_pathObjectsKey);
            s_pathObjects.Add(s_pathObjectsKey, this);
            s_pathObjectsKey = s_pathObjectsKey + 1;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public virtual bool GetInput()
        {
            return false;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public virtual bool GetCost(MKynapseEntity bot, MKynapseEdge edge, MKynapseConstraint constraint, ref float cost)
        {
            // The cost is passed by ref so the constraint writes it directly; its result is
            // returned unchanged.
            return constraint.GetEdgeCost(bot, edge, ref cost);
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public virtual bool CanGoFromTo(MKynapseEntity bot, MVector from, MVector to)
        {
            // By default any move between two points is allowed.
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
            // By default no accident is reported.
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
