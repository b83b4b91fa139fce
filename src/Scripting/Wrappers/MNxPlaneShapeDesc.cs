namespace ScriptingSystem
{
    /// <summary>Wraps around native NxPlaneShapeDesc</summary>
	public class MNxPlaneShapeDesc : MNxShapeDesc
	{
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
