/*
 * Wraps a native CGUIWindow pointer and forwards Enabled, Visible and Focusable to Module1 window
 * calls on each access. Its one constructor records the pointer with needToDelete false, so
 * ReleaseNativeWindow leaves the native window alone unless that flag is later set true.
 */
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace ScriptingSystem
{
    public  class MGUIWindow : Component
    {
		#region Declarations and Constructors

        internal unsafe CGUIWindow* m_guiWindow;
        internal bool needToDelete;
        /// <summary>
        /// The finally disposes the Component base only when the assignments above did not
        /// complete.
        /// </summary>
        internal unsafe MGUIWindow(CGUIWindow* guiWindow)
        {
            bool constructed = false;
            try
            {
                m_guiWindow = guiWindow;
                needToDelete = false;
                constructed = true;
            }
            finally
            {
                if (!constructed)
                {
                    base.Dispose(true);
                }
            }
        }
		#endregion

        /// <summary>
        /// Deletes the native window only when needToDelete is set and the pointer is non-null,
        /// then nulls the pointer so a repeat call does nothing.
        /// </summary>
        private unsafe void ReleaseNativeWindow()
        {
            if (needToDelete)
            {
                CGUIWindow* window = m_guiWindow;
                if (window != null)
                {
                    Module1.delete(window);
                    m_guiWindow = null;
                }
            }
        }

        public unsafe bool Enabled
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                return Module1.WindowGetEnabled(m_guiWindow);
            }
            [param: MarshalAs(UnmanagedType.U1)]
            set
            {
                Module1.WindowSetEnabled(m_guiWindow, value);
            }
        }

        public unsafe bool Visible
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                return Module1.WindowGetVisible(m_guiWindow);
            }
            [param: MarshalAs(UnmanagedType.U1)]
            set
            {
                Module1.WindowSetVisible(m_guiWindow, value);
            }
        }

        public unsafe bool Focusable
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                return Module1.WindowGetFocusable(m_guiWindow);
            }
            [param: MarshalAs(UnmanagedType.U1)]
            set
            {
                Module1.WindowSetFocusable(m_guiWindow, value);
            }
        }

        /// <summary>
        /// Explicit Dispose only disposes the Component base; the native window is considered for
        /// release only on the finalizer path, and even then only when needToDelete is true.
        /// </summary>
        protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                base.Dispose(true);
            }
            else
            {
                try
                {
                    this.ReleaseNativeWindow();
                }
                finally
                {
                    base.Dispose(false);
                }
            }
        }
    }
}
