/*
 * Wraps a native gizmo in two ways. Static members reach the gizmo found at byte 1072 of the
 * pointer from REGetModelModeHandler, plus mode and flag fields at fixed offsets there. Instances
 * own a separately allocated 944-byte native gizmo built by RECreateGizmo. Instance properties
 * read and write fields inside that block, and OnRender and DrawAxisIcon hand it to native drawing
 * calls.
 */
using System.Runtime.InteropServices;

namespace ScriptingSystem
{
    public enum MGizmoMode
    {
        Translate = 0,
        Rotate = 1,
        Scale = 2
    }

    public class MGizmo
	{		
		internal unsafe Gizmo* m_gizmo;

        private unsafe void InternalDisposeUnmanaged()
        {
            Module1.delete(m_gizmo);
        }
        public static unsafe MGizmoMode CurrentMode
        {
            // Any stored int converts to MGizmoMode, so values outside 0 to 2 come back as unnamed
            // enum values.
            get { return (MGizmoMode)(*((int*)((byte*)Module1.REGetModelModeHandler() + 2008))); }
        }
        public static unsafe bool EGizmoHasFocus 
        { 
            [return: MarshalAs(UnmanagedType.U1)]
            get { return Module1.REGizmoHasFocus((Gizmo*)((byte*)Module1.REGetModelModeHandler() + 1072));} 
        }
        /// <summary>
        /// Updatable at byte 2074 and Renderable at byte 2075 are adjacent one-byte flags in the
        /// handler.
        /// </summary>
        public static unsafe bool EGizmoUpdatable
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get { return *((bool*)((byte*)Module1.REGetModelModeHandler() + 2074)); }
            [param: MarshalAs(UnmanagedType.U1)]
            set { *((bool*)((byte*)Module1.REGetModelModeHandler() + 2074)) = value; }
        }
        public static unsafe bool EGizmoRenderable
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get { return *((bool*)((byte*)Module1.REGetModelModeHandler() + 2075)); }
            [param: MarshalAs(UnmanagedType.U1)]
            set { *((bool*)((byte*)Module1.REGetModelModeHandler() + 2075)) = value; }
        }

        public static unsafe void EGizmoKillFocus()
        {
            Module1.REGizmoKillFocus((Gizmo*)((byte*)Module1.REGetModelModeHandler() + 1072));
        }

        public unsafe MGizmo() 
        {
		    // If RECreateGizmo throws, constructed stays false and the finally block frees the 944
		    // bytes before the exception propagates; a null allocation leaves m_gizmo null.
		    Gizmo* memory = (Gizmo*)(Module1.@new(944u));
		    bool constructed = false;
		    Gizmo* gizmo;
		    try
		    {
			    if (memory != null)
			    {
				    gizmo = Module1.RECreateGizmo(memory);
				    constructed = true;
			    }
			    else
			    {
				    constructed = true;
				    gizmo = null;
			    }
		    }
		    finally
		    {
			    if (!constructed)
			    {
				    Module1.delete(memory);
			    }
		    }
		    m_gizmo = gizmo;
        }
        /// <summary>
        /// Mode occupies bytes 936 to 939, the end of the 944-byte block; all instance members need
        /// a non-null m_gizmo.
        /// </summary>
        public unsafe MGizmoMode Mode
        {
            get { return (MGizmoMode)(*((int*)(((byte*)this.m_gizmo) + 936))); }
            set { *((int*)(((byte*)this.m_gizmo) + 936)) = (int)value; }
        }
        public unsafe float ObjectSize 
	    { 
		    get { return *((float*)(((byte*)this.m_gizmo) + 860)); }
		    set { *((float*)(((byte*)this.m_gizmo) + 860)) = value;}
        }
        public unsafe bool HasFocus
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get { return Module1.REGizmoHasFocus(this.m_gizmo); }
	    }
	    public unsafe bool UseArcBall
	    {
            [return: MarshalAs(UnmanagedType.U1)]
            get { return *((bool*)(((byte*)this.m_gizmo) + 864)); }
            [param: MarshalAs(UnmanagedType.U1)]
            set { *((bool*)(((byte*)this.m_gizmo) + 864)) = value; }
	    }
	    public unsafe void OnRender()
	    {
		    Module1.RERender(m_gizmo);
	    }
	    public unsafe void DrawAxisIcon(MCamera camera)
	    {
		    // camera must be non-null, since its m_camera field is read before the native call.
		    Module1.REDrawAxisIcon(m_gizmo, camera.m_camera);
	    }
        protected unsafe virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (!disposing)
            {
                InternalDisposeUnmanaged();
            }
        }
    }
}
