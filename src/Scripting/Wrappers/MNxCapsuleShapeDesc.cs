/*
 * Builds a 116-byte capsule shape description whose extra fields follow the common 104 bytes:
 * radius at 104, height at 108 and flags at 112.
 */
using System;

namespace ScriptingSystem
{
    /// <summary>Wraps around native NxCapsuleShapeDesc</summary>
	public class MNxCapsuleShapeDesc : MNxShapeDesc
    {
        /// <summary>
        /// Radius and height default to 1 instead of the zero left by the base constructor's
        /// memset, while the flags stay zero.
        /// </summary>
        public unsafe MNxCapsuleShapeDesc() : base(MNxShapeType.NX_SHAPE_CAPSULE, 116)
        {
            *((float*)(((byte*)this.m_shapeDesc) + 104)) = 1f;
            *((float*)(((byte*)this.m_shapeDesc) + 108)) = 1f;
        }
        public unsafe float Radius
        {
	        get { return *((float*)(((byte*)this.m_shapeDesc) + 104)); } 
            set { *((float*)(((byte*)this.m_shapeDesc) + 104)) = value; }
        }
        public unsafe float Height
        {
	        get { return *((float*)(((byte*)this.m_shapeDesc) + 108)); } 
            set { *((float*)(((byte*)this.m_shapeDesc) + 108)) = value; }
        }
        public unsafe MNxCapsuleShapeFlag Flags 
        { 
            get { return (MNxCapsuleShapeFlag)(*((int*)(((byte*)this.m_shapeDesc) + 112)));} 
            set { *((int*)(((byte*)this.m_shapeDesc) + 112)) = (int)value;} 
        }
    }
}
