using System.Runtime.InteropServices;
using Kaim;

namespace ScriptingSystem
{
    /// <summary>
    /// Wraps native entity attributes, each reached through a borrowed pointer. A subclass reads
    /// and writes its values in place: most keep one value at offset 4, while Health and
    /// VisualAcuteness keep a second at offset 8. Unlike action attributes, the setters write no
    /// up-to-date flag. VisibilityDistance and HearingAcuteness turn negative input into 0: -3 is
    /// stored as 0, and since NaN &gt;= 0f is false, NaN is stored as 0 too. VisibilityAngle is set
    /// through a native function rather than a direct write.
    /// </summary>
    public class MKynapseEntityAttribute
    {
        /// <summary>
        /// Protected so subclasses can reach their own offsets; the pointer comes from
        /// Kyap.CEntity_GetAttribute in MKynapseEntity.
        /// </summary>
        protected unsafe CEntityAttribute* m_attribute;

        internal unsafe MKynapseEntityAttribute(CEntityAttribute* attr)
        {
            this.m_attribute = attr;
        }
    }

    public class MKynapseEntityMaxSpeed:MKynapseEntityAttribute

    {
        internal unsafe MKynapseEntityMaxSpeed(CEntityAttribute* attr):base(attr)
        {
        }

        public unsafe float MaxSpeed
        {
            get
            {
                // A float at offset 4, written without bounds.
                return *(float*)((byte*)this.m_attribute + 4);
            }
            set
            {
                *(float*)((byte*)this.m_attribute + 4) = value;
            }
        }
    }

    public class MKynapseEntityTeamSide : MKynapseEntityAttribute

    {
        internal unsafe MKynapseEntityTeamSide(CEntityAttribute* attr):base(attr)
        {
        }

        public unsafe int TeamSide
        {
            get
            {
                // The team side is a raw int; any value, including a negative one, is stored.
                return *(int*)((byte*)this.m_attribute + 4);
            }
            set
            {
                *(int*)((byte*)this.m_attribute + 4) = value;
            }
        }
    }

    public class MKynapseEntityVisualAcuteness:MKynapseEntityAttribute

    {
        internal unsafe MKynapseEntityVisualAcuteness(CEntityAttribute* attr):base(attr)
        {
        }

        public unsafe float VisibilityDistance
        {
            get
            {
                return *(float*)((byte*)this.m_attribute + 4);
            }
            // Negative input is clamped to 0; 0 and positive values are kept.
            set
            {
                *(float*)((byte*)this.m_attribute + 4) = ((value >= 0f) ? value : 0f);
            }
        }

        public unsafe float VisibilityAngle
        {
            get
            {
                return *(float*)((byte*)this.m_attribute + 8);
            }
            set
            {
                // The angle goes through Module1 rather than a direct write, while the getter
                // reads the raw float at offset 8.
                Module1.EntityVisualAcutenessSetAngle((CEntityVisualAcuteness*)this.m_attribute, value);
            }
        }
    }

    public class MKynapseEntityWidth : MKynapseEntityAttribute
    {
        internal unsafe MKynapseEntityWidth(CEntityAttribute* attr):base(attr)
        {
        }

        public unsafe float Width
        {
            get
            {
                return *(float*)((byte*)this.m_attribute + 4);
            }
            set
            {
                *(float*)((byte*)this.m_attribute + 4) = value;
            }
        }
    }

    public class MKynapseEntityCanFly:MKynapseEntityAttribute

    {
        internal unsafe MKynapseEntityCanFly(CEntityAttribute* attr):base(attr)
        {
        }

        public unsafe bool CanFly
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                // Stored as one byte; any nonzero byte reads as true.
                return *(byte*)((byte*)this.m_attribute + 4) != 0;
            }
            [param: MarshalAs(UnmanagedType.U1)]
            set
            {
                *(bool*)((byte*)this.m_attribute + 4) = value;
            }
        }
    }

    public class MKynapseEntityHealth:MKynapseEntityAttribute

    {
        internal unsafe MKynapseEntityHealth(CEntityAttribute* attr):base(attr)
        {
        }

        public unsafe int Health
        {
            get
            {
                return *(int*)((byte*)this.m_attribute + 4);
            }
            set
            {
                *(int*)((byte*)this.m_attribute + 4) = value;
            }
        }
        /// <summary>
        /// MaxHealth sits at offset 8 next to Health at 4; neither setter compares the two.
        /// </summary>
        public unsafe int MaxHealth
        {
            get
            {
                return *(int*)((byte*)this.m_attribute + 8);
            }
            set
            {
                *(int*)((byte*)this.m_attribute + 8) = value;
            }
        }
    }

    public class MKynapseEntityHearingAcuteness : MKynapseEntityAttribute
    {
        internal unsafe MKynapseEntityHearingAcuteness(CEntityAttribute* attr):base(attr)
        {
        }

        public unsafe float HearingAcuteness
        {
            get
            {
                return *(float*)((byte*)this.m_attribute + 4);
            }
            // Same clamp as VisibilityDistance: -0.5 is stored as 0.
            set
            {
                *(float*)((byte*)this.m_attribute + 4) = ((value >= 0f) ? value : 0f);
            }
        }
    }

    public class MKynapseEntityHeight : MKynapseEntityAttribute
    {
        internal unsafe MKynapseEntityHeight(CEntityAttribute* attr):base(attr)
        {
        }

        public unsafe float Height
        {
            get
            {
                return *(float*)((byte*)this.m_attribute + 4);
            }
            set
            {
                *(float*)((byte*)this.m_attribute + 4) = value;
            }
        }
    }

    public class MKynapseEntityLength : MKynapseEntityAttribute
    {
        internal unsafe MKynapseEntityLength(CEntityAttribute* attr):base(attr)
        {
        }

        public unsafe float Length
        {
            get
            {
                return *(float*)((byte*)this.m_attribute + 4);
            }
            set
            {
                *(float*)((byte*)this.m_attribute + 4) = value;
            }
        }
    }
}
