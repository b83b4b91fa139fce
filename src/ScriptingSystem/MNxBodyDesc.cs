/*
 * Describes a rigid body for actor creation as a 124-byte native block, with each value at a fixed
 * offset: pose, mass-space inertia, mass, velocities, wake and damping values, flags, sleep
 * thresholds and solver iteration count. A wrapper either allocates and owns the block (public
 * constructor) or borrows one from an actor descriptor (internal constructor), and only an owned
 * block is deleted on release. Properties read and write the block in place, Valid checks it, and
 * SetToDefault restores the constructor's values.
 */
using Math = System.Math;
using Microsoft.VisualC;
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.Versioning;

namespace ScriptingSystem
{
    public class MNxBodyDesc
    {
        internal unsafe NxBodyDesc* m_bodyDesc;
        /// <summary>
        /// True only for blocks this wrapper allocated; blocks borrowed through
        /// MNxActorDescBase.Body are left to their owner.
        /// </summary>
        internal bool needToDelete;
        public unsafe MNxBodyDesc()
        {
            // As in the actor descriptor, the finally block deletes only if something throws
            // before flag1 is set.
            NxBodyDesc* ptr1 = (NxBodyDesc *) Module1.@new(124);
            bool flag1 = false;
            NxBodyDesc* result;
            try
            {
                if (ptr1 != null)
                {
                    byte* raw = (byte*) ptr1;
                    byte* translation = raw + 36;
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
                    *(((float*)(translation + 8))) = (float) 0;
                    *(((float*)(translation + 4))) = (float) 0;
                    *((float*) translation) = (float) 0;
                    // The three zero floats at 0x30 hold MassSpaceInertia, and the single float at
                    // 60 is Mass.
                    byte* inertia = raw + 0x30;
                    *(((float*)(inertia + 8))) = (float) 0;
                    *(((float*)(inertia + 4))) = (float) 0;
                    *((float*) inertia) = (float) 0;
                    *(((float*)(raw + 60))) = (float) 0;
                    byte* linearVelocity = raw + 0x40;
                    *(((float*)(linearVelocity + 8))) = (float) 0;
                    *(((float*)(linearVelocity + 4))) = (float) 0;
                    *((float*) linearVelocity) = (float) 0;
                    byte* angularVelocity = raw + 0x4c;
                    *(((float*)(angularVelocity + 8))) = (float) 0;
                    *(((float*)(angularVelocity + 4))) = (float) 0;
                    *((float*) angularVelocity) = (float) 0;
                    *(((float*)(raw + 0x58))) = 0.39999998f;
                    *(((float*)(raw + 0x5c))) = (float) 0;
                    *(((float*)(raw + 0x60))) = 0.05f;
                    *(((float*)(raw + 100))) = -1f;
                    *((int*)(raw + 0x6c)) = 0x100;
                    *(((float*)(raw + 0x70))) = -1f;
                    *(((float*)(raw + 0x74))) = -1f;
                    *(((float*)(raw + 0x68))) = (float) 0;
                    *((int*)(raw + 0x78)) = 4;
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
            m_bodyDesc = result;
            // Set even when the allocation came back null; FreeBodyDesc skips a null pointer.
            needToDelete = true;
        }
        internal unsafe MNxBodyDesc(NxBodyDesc* bodyDesc)
        {
            m_bodyDesc = bodyDesc;
            // The pointer belongs to an actor descriptor and must not be deleted here.
            needToDelete = false;
        }
        private unsafe void FreeBodyDesc()
        {
            if (needToDelete)
            {
                NxBodyDesc* d_bodyDesc = m_bodyDesc;
                if (d_bodyDesc != null)
                {
                    Module1.delete(d_bodyDesc);
                }
            }
        }
        /// <summary>
        /// Uses the same conversion as MNxActorDescBase.GlobalPose: elements 0, 4 and 8 of the
        /// 16-float source fill the first three stored floats, and elements 12, 13 and 14 fill the
        /// translation.
        /// </summary>
        public unsafe MMatrix MassLocalPose
        {
            set
            {
                float* matrix = (float*) value.m_matrix;
                float* pose = (float*) m_bodyDesc;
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
        /// <summary>
        /// Copies exactly three floats from the vector; there is no getter, so the inertia cannot
        /// be read back through this wrapper.
        /// </summary>
        public unsafe MVector MassSpaceInertia
        {
            set
            {
                float* vector = (float*) value.m_vector;
                float* inertia = (float*)((byte*) m_bodyDesc + 0x30);
                inertia[0] = vector[0];
                inertia[1] = vector[1];
                inertia[2] = vector[2];
            }
        }
        public unsafe float Mass
        {
            get
            {
                return *((float*)((byte*) m_bodyDesc + 60));
            }
            set
            {
                *((float*)((byte*) m_bodyDesc + 60)) = value;
            }
        }
        public unsafe MVector LinearVelocity
        {
            set
            {
                // Three floats are copied into the slots at 0x40; the angular setter below does
                // the same at 0x4c.
                float* vector = (float*) value.m_vector;
                float* velocity = (float*)((byte*) m_bodyDesc + 0x40);
                velocity[0] = vector[0];
                velocity[1] = vector[1];
                velocity[2] = vector[2];
            }
        }
        public unsafe MVector AngularVelocity
        {
            set
            {
                float* vector = (float*) value.m_vector;
                float* velocity = (float*)((byte*) m_bodyDesc + 0x4c);
                velocity[0] = vector[0];
                velocity[1] = vector[1];
                velocity[2] = vector[2];
            }
        }
        /// <summary>
        /// The constructor and SetToDefault store 0.39999998 here, and Valid rejects negative
        /// values.
        /// </summary>
        public unsafe float WakeUpCounter
        {
            get
            {
                return *((float*)((byte*) m_bodyDesc + 0x58));
            }
            set
            {
                *((float*)((byte*) m_bodyDesc + 0x58)) = value;
            }
        }
        public unsafe float LinearDamping
        {
            get
            {
                return *((float*)((byte*) m_bodyDesc + 0x5c));
            }
            set
            {
                *((float*)((byte*) m_bodyDesc + 0x5c)) = value;
            }
        }
        public unsafe float AngularDamping
        {
            get
            {
                return *((float*)((byte*) m_bodyDesc + 0x60));
            }
            set
            {
                *((float*)((byte*) m_bodyDesc + 0x60)) = value;
            }
        }
        public unsafe float MaxAngularVelocity
        {
            get
            {
                return *((float*)((byte*) m_bodyDesc + 100));
            }
            set
            {
                *((float*)((byte*) m_bodyDesc + 100)) = value;
            }
        }
        /// <summary>
        /// The raw 32-bit flag word; the constructor puts 0x100 here, and this class interprets
        /// none of its bits.
        /// </summary>
        public unsafe uint Flags
        {
            get
            {
                return (uint) (*((int*)((byte*) m_bodyDesc + 0x6c)));
            }
            set
            {
                *((int*)((byte*) m_bodyDesc + 0x6c)) = (int) value;
            }
        }
        public unsafe float SleepLinearVelocity
        {
            get
            {
                return *((float*)((byte*) m_bodyDesc + 0x70));
            }
            set
            {
                *((float*)((byte*) m_bodyDesc + 0x70)) = value;
            }
        }
        public unsafe float SleepAngularVelocity
        {
            get
            {
                return *((float*)((byte*) m_bodyDesc + 0x74));
            }
            set
            {
                *((float*)((byte*) m_bodyDesc + 0x74)) = value;
            }
        }
        /// <summary>
        /// Stored as a signed int and read back as uint, so a value above int.MaxValue round-trips
        /// bit for bit.
        /// </summary>
        public unsafe uint SolverIterationCount
        {
            get
            {
                return (uint) (*((int*)((byte*) m_bodyDesc + 120)));
            }
            set
            {
                *((int*)((byte*) m_bodyDesc + 120)) = (int) value;
            }
        }
        /// <summary>
        /// Rejects a negative mass, WakeUpCounter, damping value or float at 0x68, and any
        /// non-finite float among the 12 pose floats. NaN in those scalar slots passes because it
        /// compares false with zero, and velocities and inertia are not checked.
        /// </summary>
        public unsafe bool Valid
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                byte* desc = (byte*) m_bodyDesc;
                if (*((float*)(desc + 60)) < 0f
                    || *((float*)(desc + 0x58)) < 0f
                    || *((float*)(desc + 0x5c)) < 0f
                    || *((float*)(desc + 0x60)) < 0f
                    || *((float*)(desc + 0x68)) < 0f)
                {
                    return false;
                }
                for (int offset = 0; offset < 0x30; offset += 4)
                {
                    // The 0x207 mask picks the NaN and infinity classes of _fpclass, matching the
                    // actor descriptor's check.
                    if (0 != (Module1._fpclass(*((float*)(desc + offset))) & 0x207))
                    {
                        return false;
                    }
                }
                return true;
            }
        }
        /// <summary>
        /// Writes every 4-byte slot of the 124-byte block, 31 in all, with the constructor's
        /// values, so it also resets a block reached through a borrowed wrapper.
        /// </summary>
        public unsafe void SetToDefault()
        {
            byte* desc = (byte*) m_bodyDesc;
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
            *((float*)(desc + 0x30 + 8)) = 0f;
            *((float*)(desc + 0x30 + 4)) = 0f;
            *((float*)(desc + 0x30)) = 0f;
            *((float*)(desc + 0x40 + 8)) = 0f;
            *((float*)(desc + 0x40 + 4)) = 0f;
            *((float*)(desc + 0x40)) = 0f;
            *((float*)(desc + 0x4c + 8)) = 0f;
            *((float*)(desc + 0x4c + 4)) = 0f;
            *((float*)(desc + 0x4c)) = 0f;
            *((float*)(desc + 0x58)) = 0.39999998f;
            *((float*)(desc + 0x3c)) = 0f;
            *((float*)(desc + 0x5c)) = 0f;
            *((float*)(desc + 0x60)) = 0.05f;
            *((float*)(desc + 100)) = -1f;
            *((int*)(desc + 0x6c)) = 0x100;
            *((float*)(desc + 0x70)) = -1f;
            *((float*)(desc + 0x74)) = -1f;
            *((float*)(desc + 0x68)) = 0f;
            *((int*)(desc + 0x78)) = 4;
        }
        /// <summary>
        /// Deletes the block only when disposing is false, and then only if this wrapper owns it.
        /// </summary>
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (!disposing)
            {
                FreeBodyDesc();
            }
        }
    }
}
