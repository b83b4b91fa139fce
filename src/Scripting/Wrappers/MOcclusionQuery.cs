/*
 * Wraps a native occlusion query pointer handed in from elsewhere and deletes it on cleanup only
 * when needToDelete is set, which this constructor leaves false. Dispose runs the cleanup once and
 * suppresses finalization.
 */
using System;
using System.Runtime.InteropServices;

namespace ScriptingSystem
{
    /// <summary>Wraps around native OcclusionQuery</summary>
	public partial class MOcclusionQuery : IDisposable
	{
		internal unsafe OcclusionQuery* m_occlusionquery;
        internal bool needToDelete;
        protected bool disposed = false;

        internal unsafe MOcclusionQuery( OcclusionQuery* occlusionquery )
		{
			// The wrapper does not take ownership here; needToDelete must be set elsewhere for
			// cleanup to free the query.
			m_occlusionquery = occlusionquery;
            needToDelete = false;
        }

        private unsafe void CleanUp([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (!disposed)
            {
                // Whether or not it deletes, the pointer is nulled on the first cleanup; the
                // disposed flag, which each caller sets after CleanUp, makes later calls do
                // nothing.
                if (needToDelete && m_occlusionquery != null)
                    NativeMethods.delete(m_occlusionquery);
                m_occlusionquery = null;
            }
        }

        private unsafe void InternalDisposeManaged()
        {
            CleanUp(true);
            disposed = true;
        }

        private unsafe void InternalDisposeUnmanaged()
        {
            CleanUp(false);
            disposed = true;
        }

        protected unsafe virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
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
            Dispose(true);

            System.GC.SuppressFinalize(this);
        }
    }
}
