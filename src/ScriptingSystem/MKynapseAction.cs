/*
 * Wraps a pointer to a native action and hands out typed wrappers for its attributes. The pointer
 * comes from the caller, from the brain's slot at offset 24, or from the agent's slot at offset 4.
 * Only the brain-based constructor registers the wrapper in the static s_actions table. It stamps
 * the native action with that table key and a set flag, so native code can find the managed object
 * again. Each attribute property asks Kyap.CAction_GetAttribute for the slot of one
 * MActionAttribute kind and returns a fresh wrapper over it.
 */
using System.Collections;

namespace ScriptingSystem
{
    public unsafe class MKynapseAction
    {
        /// <summary>
        /// Borrowed pointer: nothing in this class frees it.
        /// </summary>
        internal unsafe Kaim.CAction* m_action;
        /// <summary>
        /// Next free key for s_actions; it only grows, so keys are never reused.
        /// </summary>
        internal static int s_actionsKey = 0;
        internal static Hashtable s_actions = new Hashtable();

        static MKynapseAction()
    
        {
        }

        public unsafe MKynapseAction(Kaim.CAction* action)
        {
            this.m_action = action;
        }

        /// <summary>
        /// The int is taken as the action's address.
        /// </summary>
        internal unsafe MKynapseAction(int action) : this((Kaim.CAction*)action)
        {
        }

        public MKynapseAction(MKynapseBrain brain)
        {
            // The brain keeps its action pointer at offset 24; MKynapseEntity reaches the same
            // slot through the brain it holds.
            KynapseAction* action = (KynapseAction*)*(int*)((byte*)brain.GetUnmanagedBrain() + 24);
            this.m_action = (Kaim.CAction*) action;
            // The key is stored in the native action at offset 12 and the byte at 16 is set to 1
            // before registering, so native lookups by key find this wrapper.
            int key = s_actionsKey;
            *(int*)((byte*)action + 12) = key;
            *(sbyte*)((byte*)action + 16) = 1;
            // Hashtable.Add throws on a duplicate key, so the counter must only be advanced by the
            // matching write below.
            s_actions.Add(s_actionsKey, this);
            s_actionsKey = key + 1;
        }

        public unsafe MKynapseAction(MKynapseAgent agent)
        {
            // This path neither registers nor stamps the action: native code cannot map it back to
            // this wrapper.
            this.m_action = *(Kaim.CAction**)((byte*)agent.m_kyAgent + 4);
        }

        // the attributes the native action holds, by MActionAttribute kind
        public MKynapseActionRotate Rotate { get { return new MKynapseActionRotate(Kyap.CAction_GetAttribute(this.m_action, (int)MActionAttribute.Rotate)); } }
        /// <summary>
        /// Every read builds a new wrapper over the same native slot, so two reads give different
        /// objects that share state.
        /// </summary>
        public MKynapseActionSpeed Speed { get { return new MKynapseActionSpeed(Kyap.CAction_GetAttribute(this.m_action, (int)MActionAttribute.Speed)); } }
        public MKynapseActionShoot Shoot { get { return new MKynapseActionShoot(Kyap.CAction_GetAttribute(this.m_action, (int)MActionAttribute.Shoot)); } }
        public MKynapseActionTorsoRotate TorsoRotate { get { return new MKynapseActionTorsoRotate(Kyap.CAction_GetAttribute(this.m_action, (int)MActionAttribute.TorsoRotate)); } }
        public MKynapseActionAcceleration Acceleration { get { return new MKynapseActionAcceleration(Kyap.CAction_GetAttribute(this.m_action, (int)MActionAttribute.Acceleration)); } }
        public MKynapseActionActive Active { get { return new MKynapseActionActive(Kyap.CAction_GetAttribute(this.m_action, (int)MActionAttribute.Active)); } }
        public MKynapseActionCrouch Crouch { get { return new MKynapseActionCrouch(Kyap.CAction_GetAttribute(this.m_action, (int)MActionAttribute.Crouch)); } }
        public MKynapseActionHeadRotate HeadRotate { get { return new MKynapseActionHeadRotate(Kyap.CAction_GetAttribute(this.m_action, (int)MActionAttribute.HeadRotate)); } }
        public MKynapseActionJump Jump { get { return new MKynapseActionJump(Kyap.CAction_GetAttribute(this.m_action, (int)MActionAttribute.Jump)); } }
        public MKynapseActionSteering Steering { get { return new MKynapseActionSteering(Kyap.CAction_GetAttribute(this.m_action, (int)MActionAttribute.Steering)); } }
        public MKynapseActionVerticalSpeed VerticalSpeed { get { return new MKynapseActionVerticalSpeed(Kyap.CAction_GetAttribute(this.m_action, (int)MActionAttribute.VerticalSpeed)); } }

        /// <summary>
        /// Empty hook for subclasses; the base class applies nothing to the actor.
        /// </summary>
        public virtual void ApplyEntityAction(MActor actor)
        {
        }

        public unsafe void Reset()
        {
            // Clearing the action's attributes is left entirely to native code.
            Module1.ActionReset(this.m_action);
        }
    }
}
