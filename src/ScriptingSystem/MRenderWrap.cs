/*
 * Exposes renderer settings as static properties over native memory. Most of them read or write a
 * byte or float at a fixed offset inside the object returned by RenderWrap_GetWrap. Two flags use
 * the object returned by CRender_GetCurrent, and VisibleRange and RenderWater go through native
 * pointers. Each access fetches its object or pointer again, and Tick forwards to the renderer
 * from CRender_GetRenderer.
 */
using System.Runtime.InteropServices;
using static ScriptingSystem.NativeMethods;

namespace ScriptingSystem
{
    public partial class MRenderWrap
    {
                          
        #region static methods

        /// <summary>
        /// Ticks the object returned by CRender_GetRenderer, which is a different accessor from the
        /// CRender_GetCurrent used by the instance-drawing flags.
        /// </summary>
        unsafe public static void Tick()
        {
            CRender_Tick(CRender_GetRenderer());
        }

        /// <summary>
        /// This uses byte 1609 of the wrap object: the getter reads a byte, and the setter writes a
        /// one-byte bool at the same address.
        /// </summary>
        unsafe public static bool SupportPS11
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                return *((byte*)RenderWrap_GetWrap() + 1609) != 0;
            }
            [param: MarshalAs(UnmanagedType.U1)]
            set
            {
                *((bool*)RenderWrap_GetWrap() + 1609) = value;
            }
        }

        /// <summary>
        /// This uses byte 1620 of the wrap object, with the same byte-read, bool-write pattern.
        /// </summary>
        unsafe public static bool DisableLODsAndVisibleRange
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                return *((byte*)RenderWrap_GetWrap() + 1620) != 0;
            }
            [param: MarshalAs(UnmanagedType.U1)]
            set
            {
                *((bool*)RenderWrap_GetWrap() + 1620) = value;
            }
        }

        /// <summary>
        /// This flag and the next one live at bytes 10020 and 10021 of the current renderer, not of
        /// the wrap object.
        /// </summary>
        unsafe public static bool EnableInstanceDrawing
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                return *((byte*)CRender_GetCurrent() + 10020) != 0;
            }
            [param: MarshalAs(UnmanagedType.U1)]
            set
            {
                *((bool*)CRender_GetCurrent() + 10020) = value;
            }
        }

        unsafe public static bool EnableDynamicInstanceDrawingData
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                return *((byte*)CRender_GetCurrent() + 10021) != 0;
            }
            [param: MarshalAs(UnmanagedType.U1)]
            set
            {
                *((bool*)CRender_GetCurrent() + 10021) = value;
            }
        }

        /// <summary>
        /// This is a float at byte 1616 of the wrap object, stored and returned without any range
        /// check.
        /// </summary>
        unsafe public static float ShadowmapSizePercent
        {
            set
            {
                *(float*)((byte*)RenderWrap_GetWrap() + 1616) = value;
            }
            get
            {
                return *(float*)((byte*)RenderWrap_GetWrap() + 1616);
            }
        }

        /// <summary>
        /// Reads and writes go through the pointer that CRender_GetVisibleRange returns, fetched
        /// again on each access.
        /// </summary>
        unsafe public static float VisibleRange
        {
            set
            {
                *CRender_GetVisibleRange() = value;
            }
            get
            {
                return *CRender_GetVisibleRange();
            }
        }

        /// <summary>
        /// RenderWrap_bRenderWater is a bool pointer that is dereferenced directly. The getter
        /// reads it as a byte, so any nonzero value counts as true.
        /// </summary>
        unsafe public static bool RenderWater
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                return *(byte*)RenderWrap_bRenderWater != 0;
            }
            [param: MarshalAs(UnmanagedType.U1)]
            set
            {
                *RenderWrap_bRenderWater = value;
            }
        }

        /// <summary>
        /// These two properties are read-only, and the pixel and vertex shader versions are
        /// adjacent floats at bytes 1648 and 1652 of the wrap object.
        /// </summary>
        unsafe public static float PixelShaderVersion
        {
            get
            {
                return *(float*)((byte*)RenderWrap_GetWrap() + 1648);
            }
        }

        unsafe public static float VertexShaderVersion
        {
            get
            {
                return *(float*)((byte*)RenderWrap_GetWrap() + 1652);
            }
        }
        #endregion
    }
}
