/*
 * Wraps native action attributes, which share a layout: a byte at offset 4 marks the attribute as
 * up to date, and each kind keeps its values after it. The base class holds the pointer and offers
 * As* casts that reinterpret it as a specific attribute type. Each subclass reads its value
 * straight from native memory, and each setter writes the value and then sets the flag to 1. As a
 * result, any value assigned from script is marked fresh without a separate Update call. The casts
 * do no checking: a wrapper is valid only over an attribute of its own kind, as MKynapseAction's
 * properties fetch them.
 */
using System.Runtime.InteropServices;
using Kaim;

namespace ScriptingSystem
{
    public class MKynapseActionAttribute
    {
        /// <summary>
        /// Borrowed pointer into native memory; the wrapper never frees it.
        /// </summary>
        private unsafe CActionAttribute* m_attr;

        internal unsafe MKynapseActionAttribute(CActionAttribute* attr)
        {
            this.m_attr = attr;
        }

        public unsafe bool IsUpToDate
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                // Any nonzero byte counts as up to date, not only 1.
                return *(byte*)((byte*)this.m_attr + 4) != 0;
            }
        }

        /// <summary>
        /// Marks the current value as fresh without changing it, like a setter that writes the same
        /// value back.
        /// </summary>
        public unsafe void Update()
        {
            *(sbyte*)((byte*)this.m_attr + 4) = 1;
        }

        /// <summary>
        /// Pointer reinterpretation only; the address is unchanged and no conversion takes place.
        /// </summary>
        protected unsafe CActionRotate* AsRotate()
        {
            return (CActionRotate*) this.m_attr;
        }

        protected unsafe CActionSpeed* AsSpeed()
        {
            return (CActionSpeed*) this.m_attr;
        }

        protected unsafe CActionShoot* AsShoot()
        {
            return (CActionShoot*) this.m_attr;
        }

        protected unsafe CActionTorsoRotate* AsTorsoRotate()
        {
            return (CActionTorsoRotate*) this.m_attr;
        }

        protected unsafe CActionAcceleration* AsAcceleration()
        {
            return (CActionAcceleration*) this.m_attr;
        }

        protected unsafe CActionActivate* AsActivate()
        {
            return (CActionActivate*) this.m_attr;
        }

        protected unsafe CActionCrouch* AsCrouch()
        {
            return (CActionCrouch*) this.m_attr;
        }

        protected unsafe CActionHeadRotate* AsHeadRotate()
        {
            return (CActionHeadRotate*) this.m_attr;
        }

        protected unsafe CActionJump* AsJump()
        {
            return (CActionJump*) this.m_attr;
        }

        protected unsafe CActionSteering* AsSteering()
        {
            return (CActionSteering*) this.m_attr;
        }

        protected unsafe CActionVerticalSpeed* AsVerticalSpeed()
        {
            return (CActionVerticalSpeed*) this.m_attr;
        }
    }

    public class MKynapseActionRotate : MKynapseActionAttribute
    {
        internal unsafe MKynapseActionRotate(CActionAttribute* attr):base(attr)
        {
        }

        /// <summary>
        /// Rotate keeps its yaw at offset 8, right after the flag word.
        /// </summary>
        public unsafe float Yaw
        {
            get
            {
                return *(float*)((byte*)this.AsRotate() + 8);
            }
            set
            {
                // One local pointer makes both writes hit the same attribute; the value is written
                // before the flag is raised.
                CActionRotate* rotatePtr1 = this.AsRotate();
                *(float*)((byte*)rotatePtr1 + 8) = value;
                *(sbyte*)((byte*)rotatePtr1 + 4) = 1;
            }
        }
    }

    public class MKynapseActionSpeed : MKynapseActionAttribute
    {
        internal unsafe MKynapseActionSpeed(CActionAttribute* attr):base(attr)
        {
        }

        /// <summary>
        /// Speed is a float at offset 8; its range is not checked here.
        /// </summary>
        public unsafe float Speed
        {
            get
            {
                return *(float*)((byte*)this.AsSpeed() + 8);

            }
            set
            {
                CActionSpeed* speedPtr1 = this.AsSpeed();
                *(float*)((byte*)speedPtr1 + 8) = value;
                *(sbyte*)((byte*)speedPtr1 + 4) = 1;
            }
        }
    }

    public class MKynapseActionShoot:MKynapseActionAttribute

    {
        internal unsafe MKynapseActionShoot(CActionAttribute* attr):base(attr)
        {
        }

        /// <summary>
        /// Shoot keeps its flag at offset 32, further out than the other attributes.
        /// </summary>
        public unsafe bool IsShooting
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                return *(byte*)((byte*)this.AsShoot() + 32) != 0;
            }
            [param: MarshalAs(UnmanagedType.U1)]
            set
            {
                // The bool is stored as one byte; on read, any nonzero byte is treated as true.
                CActionShoot* shootPtr1 = this.AsShoot();
                *(bool*)((byte*)shootPtr1 + 32) = value;
                *(sbyte*)((byte*)shootPtr1 + 4) = 1;
            }
        }
    }

    public class MKynapseActionTorsoRotate : MKynapseActionAttribute
    {
        internal unsafe MKynapseActionTorsoRotate(CActionAttribute* attr):base(attr)
        {
        }

        /// <summary>
        /// TorsoRotate keeps its yaw at offset 12, not at 8 as Rotate does.
        /// </summary>
        public unsafe float Yaw
        {
            get
            {
                return *(float*)((byte*)this.AsTorsoRotate() + 12);
            }
            set
            {
                CActionTorsoRotate* torsoRotatePtr1 = this.AsTorsoRotate();
                *(float*)((byte*)torsoRotatePtr1 + 12) = value;
                *(sbyte*)((byte*)torsoRotatePtr1 + 4) = 1;
            }
        }
    }

    public class MKynapseActionAcceleration:MKynapseActionAttribute

    {
        internal unsafe MKynapseActionAcceleration(CActionAttribute* attr):base(attr)
        {
        }

        /// <summary>
        /// Acceleration is a float at offset 8, written as given.
        /// </summary>
        public unsafe float Acceleration
        {
            get
            {
                return *(float*)((byte*)this.AsAcceleration() + 8);
            }
            set
            {
                CActionAcceleration* accelerationPtr1 = this.AsAcceleration();
                *(float*)((byte*)accelerationPtr1 + 8) = value;
                *(sbyte*)((byte*)accelerationPtr1 + 4) = 1;
            }
        }
    }

    public class MKynapseActionActive : MKynapseActionAttribute
    {
        internal unsafe MKynapseActionActive(CActionAttribute* attr):base(attr)
        {
        }

        /// <summary>
        /// The activation flag is a byte at offset 8.
        /// </summary>
        public unsafe bool IsActivating
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                return *(byte*)((byte*)this.AsActivate() + 8) != 0;
            }
            [param: MarshalAs(UnmanagedType.U1)]
            set
            {
                CActionActivate* activatePtr1 = this.AsActivate();
                *(bool*)((byte*)activatePtr1 + 8) = value;
                *(sbyte*)((byte*)activatePtr1 + 4) = 1;
            }
        }
    }

    public class MKynapseActionCrouch : MKynapseActionAttribute
    {
        internal unsafe MKynapseActionCrouch(CActionAttribute* attr):base(attr)
        {
        }
        /// <summary>
        /// Crouch exposes its flag under the name IsActivating, stored as a byte at offset 8.
        /// </summary>
        public unsafe bool IsActivating
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                return *(byte*)((byte*)this.AsCrouch() + 8) != 0;
            }
            [param: MarshalAs(UnmanagedType.U1)]
            set
            {
                CActionCrouch* crouchPtr1 = this.AsCrouch();
                *(bool*)((byte*)crouchPtr1 + 8) = value;
                *(sbyte*)((byte*)crouchPtr1 + 4) = 1;
            }
        }
    }

    public class MKynapseActionHeadRotate : MKynapseActionAttribute
    {

        internal unsafe MKynapseActionHeadRotate(CActionAttribute* attr):base(attr)
        {
        }

        /// <summary>
        /// HeadRotate holds two floats: pitch at offset 8 and yaw at offset 12.
        /// </summary>
        public unsafe float Yaw
        {
            get
            {
                return *(float*)((byte*)this.AsHeadRotate() + 12);
            }
            set
            {
                CActionHeadRotate* headRotatePtr1 = this.AsHeadRotate();
                *(float*)((byte*)headRotatePtr1 + 12) = value;
                *(sbyte*)((byte*)headRotatePtr1 + 4) = 1;
            }
        }
        /// <summary>
        /// Setting pitch raises the same shared flag as yaw, so either setter marks the whole head
        /// rotation fresh.
        /// </summary>
        public unsafe float Pitch
        {
            get
            {
                return *(float*)((byte*)this.AsHeadRotate() + 8);
            }
            set
            {
                CActionHeadRotate* headRotatePtr1 = this.AsHeadRotate();
                *(float*)((byte*)headRotatePtr1 + 8) = value;
                *(sbyte*)((byte*)headRotatePtr1 + 4) = 1;
            }
        }
    }

    public class MKynapseActionJump : MKynapseActionAttribute
    {
        internal unsafe MKynapseActionJump(CActionAttribute* attr):base(attr)
        {

        }
        /// <summary>
        /// Jump's flag is a byte at offset 8; set true, the attribute is also marked up to date.
        /// </summary>
        public unsafe bool IsJumping
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                return *(byte*)((byte*)this.AsJump() + 8) != 0;
            }
            [param: MarshalAs(UnmanagedType.U1)]
            set
            {
                CActionJump* jumpPtr1 = this.AsJump();
                *(bool*)((byte*)jumpPtr1 + 8) = value;
                *(sbyte*)((byte*)jumpPtr1 + 4) = 1;
            }
        }
    }

    public class MKynapseActionSteering : MKynapseActionAttribute
    {
        internal unsafe MKynapseActionSteering(CActionAttribute* attr):base(attr)
        {
        }
        /// <summary>
        /// Steering is a float at offset 8, written as given.
        /// </summary>
        public unsafe float Steering
        {
            get
            {
                return *(float*)((byte*)this.AsSteering() + 8);
            }
            set
            {
                CActionSteering* steeringPtr1 = this.AsSteering();
                *(float*)((byte*)steeringPtr1 + 8) = value;
                *(sbyte*)((byte*)steeringPtr1 + 4) = 1;
            }
        }
    }

    public class MKynapseActionVerticalSpeed : MKynapseActionAttribute
    {
        internal unsafe MKynapseActionVerticalSpeed(CActionAttribute* attr):base(attr)
        {
        }
        /// <summary>
        /// VerticalSpeed is a float at offset 8; negative values are written as is.
        /// </summary>
        public unsafe float VerticalSpeed
        {
            get
            {
                return *(float*)((byte*)this.AsVerticalSpeed() + 8);
            }
            set
            {
                CActionVerticalSpeed* verticalSpeedPtr1 = this.AsVerticalSpeed();
                *(float*)((byte*)verticalSpeedPtr1 + 8) = value;
                *(sbyte*)((byte*)verticalSpeedPtr1 + 4) = 1;
            }
        }
    }
}
