/*
 * Builds a 108-byte sphere shape description whose only extra field is the radius float at byte
 * 104, which defaults to 1.
 */
namespace ScriptingSystem
{
    /// <summary>Wraps around native NxSphereShapeDesc</summary>
	public class MNxSphereShapeDesc : MNxShapeDesc
	{
		public unsafe MNxSphereShapeDesc() : base(MNxShapeType.NX_SHAPE_SPHERE, 108)
		{
			*((float*)(((byte*)this.m_shapeDesc) + 104)) = 1f;
		}
		public unsafe float Radius
        {
	        get { return *((float*)(((byte*)this.m_shapeDesc) + 104)); } 
            set { *((float*)(((byte*)this.m_shapeDesc) + 104)) = value; }
        }
    }
}
