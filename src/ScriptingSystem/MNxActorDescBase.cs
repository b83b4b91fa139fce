/*
 * Owns a native 76-byte actor descriptor and exposes its fields at fixed byte offsets: a 3x3
 * rotation in the first nine floats, a translation at 0x24, then body pointer, density, flags and
 * group. The constructor allocates and fills the block, and property setters write into it
 * directly. Valid checks it, and any linked body descriptor, before use, and SetToDefault rewrites
 * the same fields. Dispose with disposing false releases the block.
 */
using Math = System.Math;
using Microsoft.VisualC;
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.Versioning;

namespace ScriptingSystem
{
    public class MNxActorDescBase
    {
        internal unsafe NxActorDescBase* m_actorDesc;
        private unsafe void FreeActorDesc()
        {
            NxActorDescBase* d_actorDesc = m_actorDesc;
            if (d_actorDesc != null)
            {
                Module1.delete(d_actorDesc);
            }
        }
        public unsafe MNxActorDescBase()
        {
            // The finally block deletes the allocation only if an exception escapes before flag1
            // is set; both normal branches set it, so a successful or null allocation is kept.
            NxActorDescBase* ptr1 = (NxActorDescBase *) Module1.@new(76);
            bool flag1 = false;
            NxActorDescBase* result;
            try
            {
                if (ptr1 != null)
                {
                    byte* raw = (byte*) ptr1;
                    // Zeroes everything from 0x30 to the end, including body pointer, density,
                    // flags, group and type. It then writes an identity rotation and a zero
                    // translation into the first 48 bytes.
                    Module1.memset(raw + 0x30, 0, 76 - 0x30);
                    byte* translation = raw + 0x24;
                    *(((float*)(translation + 8))) = (float) 0;
                    *(((float*)(translation + 4))) = (float) 0;
                    *((float*) translation) = (float) 0;
                    *((float*) raw) = (float) 1;
                    *(((float*)(raw + 4))) = (float) 0;
                    *(((float*)(raw + 8))) = (float) 0;
                    *(((float*)(raw + 12))) = (float) 0;
                    *(((float*)(raw + 16))) = (float) 1;
                    *(((float*)(raw + 20))) = (float) 0;
                    *(((float*)(raw + 24))) = (float) 0;
                    *(((float*)(raw + 28))) = (float) 0;
                    *(((float*)(raw + 32))) = (float) 1;
                    result = ptr1;
                    flag1 = true;
                }
                else
                {
                    result = null;
                    flag1 = true;
                }
            }
            finally
            {
                if (!flag1)
                {
                    Module1.delete(ptr1);
                }
            }
            m_actorDesc = result;
        }
        /// <summary>
        /// The source is a 16-float array read as row + 4 * column: elements 0, 4 and 8 become the
        /// first stored row, so matrix[4] lands in pose[1], and elements 12, 13 and 14 become the
        /// translation.
        /// </summary>
        public unsafe MMatrix GlobalPose
        {
            set
            {
                float* matrix = (float*) value.m_matrix;
                float* pose = (float*) m_actorDesc;
                pose[0] = matrix[0];
                pose[1] = matrix[4];
                pose[2] = matrix[8];
                pose[3] = matrix[1];
                pose[4] = matrix[5];
                pose[5] = matrix[9];
                pose[6] = matrix[2];
                pose[7] = matrix[6];
                pose[8] = matrix[10];
                pose[9] = matrix[12];
                pose[10] = matrix[13];
                pose[11] = matrix[14];
            }
        }
        public unsafe MNxBodyDesc Body
        {
            get
            {
                // Returns a new non-owning wrapper on each call (needToDelete false), so disposing
                // it never frees the body; returns null when no body is linked.
                uint bodyAddress = (uint) (*((int*)((byte*) m_actorDesc + 0x30)));
                if (bodyAddress != 0)
                {
                    return new MNxBodyDesc((NxBodyDesc*) bodyAddress);
                }
                return null;
            }
            // Stores only the pointer: the MNxBodyDesc passed in keeps ownership, and its block
            // must outlive this descriptor's use. Passing null unlinks the body.
            set
            {
                *((int*)((byte*) m_actorDesc + 0x30)) = value != null ? (int) value.m_bodyDesc : 0;
            }
        }
        public unsafe float Density
        {
            get
            {
                return *((float*)((byte*) m_actorDesc + 0x34));
            }
            set
            {
                *((float*)((byte*) m_actorDesc + 0x34)) = value;
            }
        }
        public unsafe uint Flags
        {
            get
            {
                return (uint) (*((int*)((byte*) m_actorDesc + 0x38)));
            }
            set
            {
                *((int*)((byte*) m_actorDesc + 0x38)) = (int) value;
            }
        }
        /// <summary>
        /// Only 16 bits are kept: setting 0x10005 stores 5, and the getter zero-extends, so values
        /// up to 65535 round-trip.
        /// </summary>
        public unsafe uint Group
        {
            get
            {
                return (ushort) (*((short*) ((byte*) m_actorDesc + 60)));
            }
            set
            {
                *((short*) ((byte*) m_actorDesc + 60)) = (short) value;
            }
        }
        public unsafe MActorDescType GetType
        {
            get
            {
                // The base constructor zeroes this slot, so a plain base descriptor reports 0;
                // MNxActorDesc writes its own type here.
                return (MActorDescType) (*((int*)((byte*) m_actorDesc + 0x48)));
            }
        }
        /// <summary>
        /// Fails on a negative density, on a negative value in five of the linked body's slots, or
        /// on any non-finite float in the 12-float pose of the body or the actor.
        /// </summary>
        public unsafe bool Valid
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                byte* desc = (byte*) m_actorDesc;
                // A NaN density compares false here and so passes this test.
                if (*((float*)(desc + 0x34)) < 0f)
                {
                    return false;
                }
                uint bodyAddress = (uint) (*((int*)(desc + 0x30)));
                if (bodyAddress != 0)
                {
                    byte* body = (byte*) bodyAddress;
                    if (*((float*)(body + 60)) < 0f
                        || *((float*)(body + 0x58)) < 0f
                        || *((float*)(body + 0x5c)) < 0f
                        || *((float*)(body + 0x60)) < 0f
                        || *((float*)(body + 0x68)) < 0f)
                    {
                        return false;
                    }
                    for (int offset = 0; offset < 0x30; offset += 4)
                    {
                        // _fpclass from the C runtime returns a single class bit, and the 0x207
                        // mask covers its NaN and infinity classes, so only finite values pass.
                        if (0 != (Module1._fpclass(*((float*)(body + offset))) & 0x207))
                        {
                            return false;
                        }
                    }
                }
                for (int offset = 0; offset < 0x30; offset += 4)
                {
                    if (0 != (Module1._fpclass(*((float*)(desc + offset))) & 0x207))
                    {
                        return false;
                    }
                }
                return true;
            }
        }
        /// <summary>
        /// Unlinks the body without freeing it and leaves the type slot at 0x48 as it is, unlike
        /// the constructor, which zeroes it.
        /// </summary>
        public unsafe void SetToDefault()
        {
            byte* desc = (byte*) m_actorDesc;
            *((int*)(desc + 0x30)) = 0;
            *((float*)(desc + 0x34)) = 0f;
            *((float*) desc) = 1f;
            *((float*)(desc + 4)) = 0f;
            *((float*)(desc + 8)) = 0f;
            *((float*)(desc + 12)) = 0f;
            *((float*)(desc + 16)) = 1f;
            *((float*)(desc + 20)) = 0f;
            *((float*)(desc + 24)) = 0f;
            *((float*)(desc + 28)) = 0f;
            *((float*)(desc + 32)) = 1f;
            *((float*)(desc + 36 + 8)) = 0f;
            *((float*)(desc + 36 + 4)) = 0f;
            *((float*)(desc + 36)) = 0f;
            *((int*)(desc + 0x38)) = 0;
            *((int*)(desc + 0x40)) = 0;
            *((int*)(desc + 0x44)) = 0;
            *((short*) (desc + 60)) = 0;
        }
        /// <summary>
        /// Frees the native block only when called with disposing false; a true argument leaves it
        /// allocated.
        /// </summary>
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (!disposing)
            {
                FreeActorDesc();
            }
        }
    }
}
