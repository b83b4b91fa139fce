/*
 * Handles post-processing. The static members query and toggle motion blur and render all effects
 * through the native post-process manager. Each instance holds a shader file name and a technique
 * name and releases them through the standard dispose pattern. The disposed flag lets the names be
 * cleared at most once, and the unmanaged-side path only marks the object disposed.
 */
using System;
using System.Runtime.InteropServices;
using static ScriptingSystem.NativeMethods;

namespace ScriptingSystem
{
    public partial class MPostProcessEffect : IDisposable
    {
        internal string ShaderFile;
        internal string TechniqueName;
        internal bool disposed;

        #region static methods

        /// <summary>
        /// The answer comes from a native query, unlike EnableMotionBlur, which reads a byte
        /// directly.
        /// </summary>
        unsafe public static bool MotionBlurUsed
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                return PostProcessManager_MotionBlurUsed(GetPostProcessManager());
            }
        }

        /// <summary>
        /// Reads and writes byte 1 of the native manager. A bool pointer step is one byte, so the
        /// getter and setter use the same byte.
        /// </summary>
        unsafe public static bool EnableMotionBlur
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                return *((byte*)GetPostProcessManager() + 1) != 0;
            }
            [param: MarshalAs(UnmanagedType.U1)]
            set
            {
                *((bool*)GetPostProcessManager() + 1) = value;
            }
        }

        unsafe public static void RenderEffects()
        {
            PostProcessManager_RenderEffects(GetPostProcessManager());
        }

        #endregion

        #region Dispose
        // The effect holds only its shader file and technique names
        private void CleanUp([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            // The names are cleared only when disposing is true and disposed is still false. A
            // later call, or any call with disposing false, leaves them as they are.
            if (!disposed && disposing)
            {
                ShaderFile = null;
                TechniqueName = null;
            }
        }

        /// <summary>
        /// Marks the object disposed without clearing the names, because CleanUp(false) does
        /// nothing.
        /// </summary>
        private void InternalDisposeUnmanaged()
        {
            CleanUp(false);
            disposed = true;
        }

        /// <summary>
        /// This has the same effect as the disposing branch of Dispose(bool).
        /// </summary>
        private void Dispose_NonImmediateMode()
        {
            CleanUp(true);
            disposed = true;
        }


        /// <summary>
        /// When disposing is true, CleanUp runs before disposed is set, and when it is false the
        /// call goes to InternalDisposeUnmanaged. Either way disposed ends up true.
        /// </summary>
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                CleanUp(true);
                disposed = true;
            }
            else
            {
                InternalDisposeUnmanaged();
            }
        }

        public void Dispose()
        {
            // Call our helper method.
            // Specifying "true" signifies that the object user triggered the cleanup.
            Dispose(true);
            // Now suppress finalization...

            GC.SuppressFinalize(this);
        }
        #endregion
    }
}
