/*
 * Builds a 120-byte plane shape description with a three-float normal at bytes 104 to 115 and D at
 * byte 116.
 */
namespace ScriptingSystem
{
    /// <summary>Wraps around native NxPlaneShapeDesc</summary>
	public class MNxPlaneShapeDesc : MNxShapeDesc
	{
        /// <summary>
        /// Byte 108 is the normal's second float, so the default normal is (0, 1, 0), with the
        /// other parts zero from the base memset and D starting at 0.
        /// </summary>
        public unsafe MNxPlaneShapeDesc() : base(MNxShapeType.NX_SHAPE_PLANE, 120)
        {
            *((float*)(((byte*)this.m_shapeDesc) + 108)) = 1f;
        }
        public unsafe float D 
        {
	        get { return *((float*)(((byte*)this.m_shapeDesc) + 116)); } 
            set { *((float*)(((byte*)this.m_shapeDesc) + 116)) = value;} 
        }
        public unsafe MVector Normal
        {
            set
            {
                float* vector = (float*)value.m_vector;
                NxVec3* normal;

                normal = (NxVec3*)(((byte*)m_shapeDesc) + 104);
                *((float*)normal) = *(vector);
                *((float*)normal + 1) = *(vector + 1);
                *((float*)normal + 2) = *(vector + 2);
            }
        }
    }
}
