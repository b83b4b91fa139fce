/*
 * Wraps the brain that a native entity keeps at offset 24 and registers it under a key. Its
 * constructor takes the entity's action wrapper and stamps the key at offset 28 and a set flag at
 * offset 32, so native code can find this wrapper. Think is an empty hook that returns false.
 */
using System.Collections;
using System.Runtime.InteropServices;

namespace ScriptingSystem
{
    public unsafe class MKynapseBrain
    {
        private unsafe Kaim.CBrain* m_kyBrain;
        protected MKynapseEntity m_entity;
        protected MKynapseAction m_action;
        internal static int s_brainsKey = 0;
        internal static Hashtable s_brains = new Hashtable();

        static MKynapseBrain()
        {
        }

        public MKynapseBrain(MKynapseEntity entity)
        {
            this.m_entity = entity;
            this.m_action = entity.m_Action;
            // The native entity must already own its brain; this constructor creates nothing
            // native.
            this.m_kyBrain = *(Kaim.CBrain**)((byte*)entity.m_kyEntity + 24);
            Kaim.CBrain* brainPtr1 = this.m_kyBrain;
            // The key is written into the brain before the counter moves, so the native side and
            // s_brains agree on it.
            int key =  s_brainsKey;
            *(int*)((byte*)brainPtr1 + 28) = key;
            *(sbyte*)((byte*)brainPtr1 + 32) = 1;
            s_brains.Add(s_brainsKey, this);
            s_brainsKey = key + 1;
        }

        public unsafe Kaim.CBrain* GetUnmanagedBrain()
        {
            return this.m_kyBrain;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public virtual bool Think()
        {
            return false;
        }
    }
}
