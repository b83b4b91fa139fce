namespace ScriptingSystem
{
    public class MGUITab
    {
        internal unsafe CREab* m_tab;

        internal unsafe MGUITab(CREab* tab)
        {
            m_tab = tab;
        }
    }
}
