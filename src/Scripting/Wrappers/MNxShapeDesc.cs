/*
 * Owns the native memory of one shape description and gives typed access to its common fields. The
 * base constructor allocates the size the subclass asks for, zeroes it and writes defaults. The
 * subclasses here then place their own fields from byte 104 on. All properties read or write raw
 * offsets in that block until InternalDisposeUnmanaged frees it and nulls the pointer.
 */
using System.Runtime.InteropServices;

namespace ScriptingSystem
{
    /// <summary>Wraps around native NxShapeDesc</summary>
	public partial class MNxShapeDesc
	{
		internal unsafe NxShapeDesc* m_shapeDesc;

        /// <summary>Allocates the native description of a shape kind (size bytes) and sets the NxShapeDesc defaults.</summary>
        internal unsafe MNxShapeDesc(MNxShapeType type, uint size)
        {
            byte* d = (byte*)Module1.@new(size);
            // Zeroing first makes every field not set below start at 0. The 1f writes at offsets
            // 8, 24 and 40 then land on pose floats 0, 4 and 8, the diagonal of the 3x3 block that
            // LocalPose fills, giving an identity block with zero trailing floats.
            Module1.memset(d, 0, size);
            *((int*)(d + 4)) = (int)type;
            *((float*)(d + 8)) = 1f;
            *((float*)(d + 8 + 16)) = 1f;
            *((float*)(d + 8 + 32)) = 1f;
            *((int*)(d + 56)) = (int)MNxShapeFlag.NX_SF_VISUALIZATION;
            *((float*)(d + 68)) = 1f;
            *((float*)(d + 72)) = -1f;
            *((float*)(d + 76)) = -1f;
            m_shapeDesc = (NxShapeDesc*)d;
        }
        private unsafe void InternalDisposeUnmanaged()
        {
            // The null check and reset make a second call a no-op instead of a second delete.
            if (m_shapeDesc != null)
            {
                Module1.delete(m_shapeDesc);
                m_shapeDesc = null;
            }
        }

        public unsafe MNxShapeType ShapeType { get { return (MNxShapeType)(*((int*)(((byte*)m_shapeDesc) + 4))); } }
        /// <summary>Sets the local pose of the shape.</summary>
        public unsafe MMatrix LocalPose
        {
            set
            {
                float* matrix = (float*)value.m_matrix;
                NxMat34* pose;

                // The 3x3 block is copied transposed: pose float 1 takes matrix element 4 and
                // float 3 takes element 1, while floats 9 to 11 take elements 12 to 14.
                pose = (NxMat34*)(((byte*)m_shapeDesc) + 8);
                *((float*)pose) = *(matrix);
                *((float*)pose + 1) = *(matrix + 4);
                *((float*)pose + 2) = *(matrix + 8);
                *((float*)pose + 3) = *(matrix + 1);
                *((float*)pose + 4) = *(matrix + 5);
                *((float*)pose + 5) = *(matrix + 9);
                *((float*)pose + 6) = *(matrix + 2);
                *((float*)pose + 7) = *(matrix + 6);
                *((float*)pose + 8) = *(matrix + 10);
                *((float*)pose + 9) = *(matrix + 12);
                *((float*)pose + 10) = *(matrix + 13);
                *((float*)pose + 11) = *(matrix + 14);
            }
        }
        public unsafe ushort ShapeFlags
        {
            // Stored as an int but exposed as ushort: the getter drops the upper 16 bits, so
            // 0x10004 reads back as 4, and the setter clears them.
            get { return (ushort)(*((int*)(((byte*)m_shapeDesc) + 56))); }
            set { *((int*)(((byte*)m_shapeDesc) + 56)) = value; }
        }
        public unsafe ushort Group
        {
            get { return *((ushort*)(((byte*)m_shapeDesc) + 60)); }
            set { *((ushort*)(((byte*)m_shapeDesc) + 60)) = value; }
        }
        public unsafe MNxGroupsMask GroupsMask
        {
            // Builds a new wrapper on each get from a pointer to byte 88 of this block.
            get { return new MNxGroupsMask((NxGroupsMask*)(((byte*)m_shapeDesc) + 88)); }
        }
        public unsafe ushort MaterialIndex
        {
            get { return *((ushort*)(((byte*)m_shapeDesc) + 62)); }
            set { *((ushort*)(((byte*)m_shapeDesc) + 62)) = value; }
        }
        public unsafe int UserData
        {
            get { return *((int*)(((byte*)m_shapeDesc) + 80)); }
            set { *((int*)(((byte*)m_shapeDesc) + 80)) = value; }
        }
        protected unsafe virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (!disposing)
            {
                InternalDisposeUnmanaged();
            }
        }
    }
}
