/*
 * Holds one collision result: distance, normal, contact point, and the actor, prefab and material
 * touched, which start out null.
 */
namespace ScriptingSystem
{
    public class MCollisionInfo
    {
        public double actualDistance;
        public MVector normal;
        public MVector point;
        public MActor touched;
        public MPrefab touchedPrefab;
        public MMaterial mat;
        public MCollisionInfo() {
            touched = null;
            touchedPrefab = null;
            mat = null;
        }
    }
}
