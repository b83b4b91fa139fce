/*
 * Holds a borrowed native scene pointer for internal use by other wrappers.
 */
namespace ScriptingSystem
{
    public class MNxScene
    {
        internal unsafe NxScene* m_scene;
        internal unsafe MNxScene(NxScene* scene)
        {
            this.m_scene = scene;
        }
    }
}
