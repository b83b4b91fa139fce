/*
 * Static helper that hands an MGUIWindow's native window to the global GUI manager as its message
 * box window.
 */
namespace ScriptingSystem
{
    public class MGUISystem
    {
		#region Properties and Functions
        public static unsafe void SetMessageBoxWindow(MGUIWindow window)
        {
            Module1.GUIManagerSetMessageBoxWindow(Module1.GetGUIManager(), window.m_guiWindow);
        }
		#endregion
    }
}
