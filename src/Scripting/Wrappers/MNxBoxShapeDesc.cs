/*
 * Builds a 116-byte box shape description. Dimensions copies the first three floats of an MVector
 * into bytes 104 to 115, after the common part that MNxShapeDesc sets up.
 */
namespace ScriptingSystem
{
    /// <summary>Wraps around native NxBoxShapeDesc</summary>
	public class MNxBoxShapeDesc : MNxShapeDesc
    {
        public MNxBoxShapeDesc() : base(MNxShapeType.NX_SHAPE_BOX, 116)
        {
        }
        public unsafe MVector Dimensions
        {
            set
            {
                float* vector = (float*)value.m_vector;
                NxVec3* dimensions;

                dimensions = (NxVec3*)(((byte*)m_shapeDesc) + 104);
                *((float*)dimensions) = *(vector);
                *((float*)dimensions + 1) = *(vector + 1);
                *((float*)dimensions + 2) = *(vector + 2);
            }
        }
    }
}
