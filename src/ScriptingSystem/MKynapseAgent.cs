/*
 * Wraps a native agent and links it both ways with its brain and action. The internal constructor
 * stores the agent, builds an MKynapseAction from the agent's pointer at offset 4, gives native
 * code the agent's key through KynapseAgentSetManagedIndex and registers the wrapper in s_agents.
 * The public constructor first has Kyap.CBrain_AddAgent create the agent on the brain. GetInput,
 * Think and Update are empty hooks for subclasses.
 */
using System.Collections;
using System.Runtime.InteropServices;

namespace ScriptingSystem
{
    public unsafe class MKynapseAgent
    {
        internal unsafe Kaim.CAgent* m_kyAgent;
        public MKynapseBrain m_Brain;
        public MKynapseAction m_Action;
        internal static int s_agentsKey = 0;
        internal static Hashtable s_agents = new Hashtable();

        internal unsafe Kaim.CAgent* GetUnmanagedAgent()
        {
            return this.m_kyAgent;
        }

        /// <summary>
        /// Leaves m_kyAgent null and registers nothing; such an agent has no native side.
        /// </summary>
        public MKynapseAgent()
        {
        }

        // a script agent: the brain gets a native agent that calls it back
        public unsafe MKynapseAgent(MKynapseBrain brain) : this((Kaim.CAgent*)Kyap.CBrain_AddAgent(brain.GetUnmanagedBrain()), brain)
        {
        }

        internal unsafe MKynapseAgent(Kaim.CAgent* agent, MKynapseBrain brain)
        {
            this.m_kyAgent = agent;
            this.m_Brain = brain;
            this.m_Action = new MKynapseAction(this);
            // The native agent receives the same key the table uses, so a callback can find this
            // wrapper in s_agents.
            Module1.KynapseAgentSetManagedIndex((KynapseAgent*)this.m_kyAgent, s_agentsKey);
            s_agents.Add(s_agentsKey, this);
            s_agentsKey = s_agentsKey + 1;
        }

        static MKynapseAgent()
        {
            
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public virtual bool GetInput()
        {
            return false;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public virtual bool Think()
        {
            return false;
        }

        public virtual void Update()
        {
        }
    }
}
