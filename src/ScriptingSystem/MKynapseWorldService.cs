/*
 * Wraps a world service, registers it under a key in s_services and passes that key to native
 * code. The public constructor passes the name through NativeHeap.NewString to
 * Kyap.CWorld_AddService, which creates the native service. Update is an empty hook for
 * subclasses.
 */
using System.Collections;

namespace ScriptingSystem
{
    public unsafe class MKynapseWorldService
    {
        internal unsafe Kaim.CWorldService* m_kyService;
        internal static int s_servicesKey = 0;
        internal static Hashtable s_services = new Hashtable();

        internal unsafe Kaim.CWorldService* GetUnmanagedService()
        {
            return this.m_kyService;
        }

        /// <summary>
        /// Leaves m_kyService null and registers nothing.
        /// </summary>
        public MKynapseWorldService()
        {
        }

        // a script world service, registered in the AI world under its name
        public unsafe MKynapseWorldService(string name) : this((Kaim.CWorldService*)Kyap.CWorld_AddService(NativeHeap.NewString(name)))
        {
        }

        internal unsafe MKynapseWorldService(Kaim.CWorldService* service)
        {
            this.m_kyService = service;
            // Native code receives the same key used in s_services, so callbacks can find this
            // wrapper.
            Module1.KynapseWorldServiceSetManagedIndex((KynapseWorldService*)this.m_kyService, s_servicesKey);
            s_services.Add(s_servicesKey, this);
            s_servicesKey = s_servicesKey + 1;
        }

        static MKynapseWorldService()
        {
            
        }

        public virtual void Update()
        {
        }
    }
}
