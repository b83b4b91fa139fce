/*
 * Wraps a native brain service and registers it under a key. The public constructor has
 * Kyap.CBrain_AddService create the service on the brain, then the internal one stores it, passes
 * the key to native code and adds the wrapper to s_services. Update is an empty hook for
 * subclasses.
 */
using System.Collections;


namespace ScriptingSystem
{
    public unsafe class MKynapseBrainService
    {
        internal unsafe Kaim.CBrainService* m_kyService;
        public MKynapseBrain m_Brain;
        internal static int s_servicesKey = 0;
        internal static Hashtable s_services = new Hashtable();

        internal unsafe Kaim.CBrainService* GetUnmanagedService()
        {
            return this.m_kyService;
        }

        /// <summary>
        /// Leaves m_kyService null and registers nothing.
        /// </summary>
        public MKynapseBrainService()
        {
        }

        // a script brain service: the brain gets a native service that calls it back
        public unsafe MKynapseBrainService(MKynapseBrain brain) : this((Kaim.CBrainService*)Kyap.CBrain_AddService(brain.GetUnmanagedBrain()), brain)
        {
        }

        internal unsafe MKynapseBrainService(Kaim.CBrainService* service, MKynapseBrain brain)
        {
            this.m_Brain = brain;
            this.m_kyService = service;
            // The native service receives the same key used in s_services, so a callback can find
            // this wrapper.
            Module1.KynapseBrainServiceSetManagedIndex((KynapseBrainService*)this.m_kyService, s_servicesKey);
            s_services.Add(s_servicesKey, this);
            s_servicesKey = s_servicesKey + 1;
        }

        static MKynapseBrainService()
        {
            
        }

        public virtual void Update()
        {
        }
    }
}
