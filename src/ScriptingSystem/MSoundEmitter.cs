/*
 * Allocates and constructs a native SoundEmitter for each instance and marks it owned. The
 * finalizer calls Dispose(false), which runs CleanUp. CleanUp calls the native destructor first
 * and then releases the memory.
 */
using System.Runtime.InteropServices;
using static ScriptingSystem.NativeMethods;

namespace ScriptingSystem
{
    public class MSoundEmitter
    {
        internal unsafe SoundEmitter* m_soundemitter;
        internal bool needToDelete;

        public unsafe MSoundEmitter()
        {
            SoundEmitter* memory = (SoundEmitter*)@new(48u);
            bool constructed = false;
            SoundEmitter* emitter;
            // If SoundEmitter_Constructor throws, constructed stays false and the finally block
            // deletes the raw block. If @new returns null, the emitter pointer is simply null and
            // CleanUp skips it.
            try
            {
                if (memory != null)
                {
                    emitter = SoundEmitter_Constructor(memory);
                    constructed = true;
                }
                else
                {
                    emitter = null;
                    constructed = true;
                }
            }
            finally
            {
                if (!constructed)
                {
                    delete(memory);
                }
            }
            m_soundemitter = emitter;
            needToDelete = true;
        }

        private unsafe void CleanUp()
        {
            if (needToDelete)
            {
                SoundEmitter* emitter = m_soundemitter;
                if (emitter != null)
                {
                    SoundEmitter_Destructor(emitter);
                    delete(emitter);
                }
            }
        }

        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (!disposing)
            {
                this.CleanUp();
            }
        }

        ~MSoundEmitter()
        {
            Dispose(false);
        }
    }
}
