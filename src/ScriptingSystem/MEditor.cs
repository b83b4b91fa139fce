/*
 * Exposes the native editor to managed code through static members. Each method or property
 * fetches the editor with Editor_GetEditor on every call. It then either forwards to a native
 * Editor_ function, passing the wrapped world or actor handle, or reads and writes single bytes at
 * fixed offsets inside the editor object. The class also holds shared WinForms references for the
 * toolbars, property grid, status bar, coordinate text boxes and render panel.
 */
using System.Windows.Forms;
using System.Runtime.InteropServices;
using static ScriptingSystem.NativeMethods;

namespace ScriptingSystem
{
    public partial class MEditor
    {
        /// <summary>
        /// This shared static flag is true from type initialization until some code changes it.
        /// </summary>
        static public bool SimulationRunning = true;

        /// <summary>
        /// These controls are static so any code can reach them, and each stays null until
        /// something assigns it.
        /// </summary>
        public static ToolStripContainer ToolBarsContainer;
        public static PropertyGrid GeneralPropertyGrid;
        public static StatusStrip StatusBar;
        public static ToolStripTextBox XTextBox;
        public static ToolStripTextBox YTextBox;
        public static ToolStripTextBox ZTextBox;
        public static Panel RenderPanel;
        

        #region static methods
        /// <summary>
        /// Each call wraps, in a new MCamera, the pointer that lies 260 bytes into the native
        /// editor object.
        /// </summary>
        unsafe public static MCamera GetEditorCamera()
        {
            return new MCamera((Camera*)((byte*)Editor_GetEditor() + 260));
        }

        unsafe public static void UnSelectAll()
        {
            Editor_UnSelectAll(Editor_GetEditor());
        }

        unsafe public static void Render(MWorld world)
        {
            Editor_Render(Editor_GetEditor(), world.m_world);
        }

        unsafe public static void Reset()
        {
            Editor_Reset(Editor_GetEditor());
        }

        unsafe public static void Update(MWorld world)
        {
            Editor_Update(Editor_GetEditor(), world.m_world);
        }

        unsafe public static void SelectActor(MActor actor)
        {
            Editor_SelectActor(Editor_GetEditor(), actor.m_actor);
        }

        unsafe public static void HandleSelections()
        {
            Editor_HandleSelections(Editor_GetEditor());
        }

        /// <summary>
        /// A nonzero byte at offset 2029 of the editor reads as true. The property has no setter.
        /// </summary>
        unsafe public static bool MouseInBounds
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                return *((byte*)Editor_GetEditor() + 2029) != 0;
            }
        }
        /// <summary>
        /// This is true only when Editor_GetVisible reports visible and the signed byte at offset
        /// 2032 is nonzero. The byte is not read when the editor is not visible, because &amp;&amp;
        /// short-circuits.
        /// </summary>
        unsafe public static bool DrawEditorGraphics
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                return Editor_GetVisible(Editor_GetEditor()) && *((sbyte*)Editor_GetEditor() + 2032) != 0;
            }
        }

        /// <summary>
        /// The getter reads offset 2052 as a byte and the setter writes through a bool pointer. A
        /// C# bool is one byte, so the bool pointer step is also a byte step and both touch the
        /// same byte.
        /// </summary>
        unsafe public static bool SelectionEnabled
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                return *((byte*)Editor_GetEditor() + 2052) != 0;
            }
            [param: MarshalAs(UnmanagedType.U1)]
            set
            {
                *((bool*)Editor_GetEditor() + 2052) = value;
            }
        }

        unsafe public static bool HasFocus
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                return *((byte*)Editor_GetEditor() + 2031) != 0;
            }
        }

        /// <summary>
        /// This follows the same byte-read, bool-write pattern as SelectionEnabled, at offset 2076.
        /// </summary>
        unsafe public static bool TextInputEnabled
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                return *((byte*)Editor_GetEditor() + 2076) != 0;
            }
            [param: MarshalAs(UnmanagedType.U1)]
            set
            {
                *((bool*)Editor_GetEditor() + 2076) = value;
            }
        }
        #endregion
    }
}
