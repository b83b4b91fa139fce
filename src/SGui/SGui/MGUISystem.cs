namespace ScriptingSystem
{
    public class MGUISystem
    {
		#region Properties and Functions
        public static unsafe void SetMessageBoxWindow(MGUIWindow window)
        {
            Module1.guh(Module1.gvp(), window.m_guiWindow);
        }
		#endregion
    }
}
