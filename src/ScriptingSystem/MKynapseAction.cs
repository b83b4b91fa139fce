using System.Collections;

namespace ScriptingSystem
{
    public unsafe class MKynapseAction
    {
        internal unsafe Kaim.CAction* m_action;
        internal static int s_actionsKey = 0;
        internal static Hashtable s_actions = new Hashtable();

        static MKynapseAction()
    
        {
        }

        public unsafe MKynapseAction(Kaim.CAction* action)
        {
            this.m_action = action;
        }

        internal unsafe MKynapseAction(int action) : this((Kaim.CAction*)action)
        {
        }

        public MKynapseAction(MKynapseBrain brain)
        {
            KynapseAction* action = (KynapseAction*)*(int*)((byte*)brain.GetUnmanagedBrain() + 24);
            this.m_action = (Kaim.CAction*) action;
            int num = s_actionsKey;
            *(int*)((byte*)action + 12) = num;
            *(sbyte*)((byte*)action + 16) = 1;
            s_actions.Add(s_actionsKey, this);
            s_actionsKey = num + 1;
        }

        public unsafe MKynapseAction(MKynapseAgent agent)
        {
            this.m_action = *(Kaim.CAction**)((byte*)agent.m_kyAgent + 4);
        }

        public virtual void ApplyEntityAction(MActor actor)
        {
        }

        public unsafe void Reset()
        {
            Module1.hos(this.m_action);
        }
    }
}
