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
                float* A = (float*)value.m_vector;
                NxVec3* C;

                C = (NxVec3*)(((byte*)m_shapeDesc) + 104);
                *((float*)C) = *(A);
                *((float*)C + 1) = *(A + 1);
                *((float*)C + 2) = *(A + 2);
            }
        }
    }
}
