/*
 * Holds a native tab pointer so it can be passed back to native calls such as IsSelected.
 */
namespace ScriptingSystem
{
    public class MGUITab
    {
        internal unsafe CRETab* m_tab;

        internal unsafe MGUITab(CRETab* tab)
        {
            m_tab = tab;
        }
    }
}
