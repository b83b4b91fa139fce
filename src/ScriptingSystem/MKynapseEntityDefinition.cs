using System.Runtime.InteropServices;

namespace ScriptingSystem
{
    public partial class MKynapseEntityDefinition
    {

        internal unsafe Kaim.CEntityDefinition* m_entitydef;

        /// <summary>
        /// Stores the pointer only. The AI world keeps ownership of the definition.
        /// </summary>
        public unsafe MKynapseEntityDefinition(Kaim.CEntityDefinition* definition)
        {
            this.m_entitydef = definition;
        }

        /// <summary>
        /// Only the disposing == false path clears the pointer. Neither path frees native memory.
        /// </summary>
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (!disposing)
            {
                this.ReleaseDefinition();
            }
        }

        // the definition belongs to the AI world: the wrapper only lets go of it
        private unsafe void ReleaseDefinition()
        {
            this.m_entitydef = null;
        }
    }
}
