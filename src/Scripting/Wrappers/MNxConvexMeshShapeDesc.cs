/*
 * Builds a 112-byte convex shape description; SetMesh stores at byte 104 the int returned for the
 * model by the native physics call.
 */
namespace ScriptingSystem
{
    /// <summary>Wraps around native NxConvexMeshShapeDesc</summary>
	public class MNxConvexMeshShapeDesc : MNxShapeDesc
	{
        public MNxConvexMeshShapeDesc() : base(MNxShapeType.NX_SHAPE_CONVEX, 112)
        {
        }
        public unsafe void SetMesh(MModel model)
        {
            *((int*)(((byte*)this.m_shapeDesc) + 104)) = InternalUtilityMethods.NativePhysics_GetConvexMesh(InternalUtilityMethods.NativePhysicsPointer(), model.m_model);
        }
	}
}
