/*
 * Exposes a native pulley joint descriptor through fixed byte offsets from m_jointDesc: two
 * write-only pulley points, then distance, stiffness, ratio and flags.
 */
using System;

namespace ScriptingSystem
{
    /// <summary>
    ///<b>Platform:<br/></b>
    ///<i>Windows: </i>Yes <i>Linux: </i>Yes <i>Xbox: </i>Yes <i>PlayStation 2: </i>Yes <i>Playstation 3: </i>Yes <i>Mac: </i>No<br/><br/> <p>@ref SMain "Back to Contents"</p>
    /// <hr/><br/>Descriptor for a <see cref="MNxPulleyJoint">pulley joint</see>.<br/><br/>
    /// </summary>
    public class MNxPulleyJointDesc : MNxJointDesc
    {
        // NX_JOINT_PULLEY
        public MNxPulleyJointDesc() : base(7, 148)
        {
            // Set after the base constructor, so a new descriptor starts with a stiffness and
            // ratio of 1.
            Stiffness = 1f;
            Ratio = 1f;
        }
        public unsafe MVector Pulley1
        {
            set
            {
                float* vector = (float*)value.m_vector;
                // Pulley1 fills 0x6c to 0x77 and Pulley2 starts at 120 (0x78), so the two points
                // sit back to back with Distance at 0x84 right after. Each setter copies the three
                // floats, and there is no getter.
                float* pulley = (float*)((byte*)m_jointDesc + 0x6c);
                *(pulley) = *(vector);
                *(pulley + 1) = *(vector + 1);
                *(pulley + 2) = *(vector + 2);
            }
        }
        public unsafe MVector Pulley2
        {
            set
            {
                float* vector = (float*)value.m_vector;
                float* pulley = (float*)((byte*)m_jointDesc + 120);
                *(pulley) = *(vector);
                *(pulley + 1) = *(vector + 1);
                *(pulley + 2) = *(vector + 2);
            }
        }
        public unsafe float Distance
        {
            get { return *((float*)((byte*)m_jointDesc + 0x84)); }
            set { *((float*)((byte*)m_jointDesc + 0x84)) = value; }
        }
        public unsafe float Stiffness
        {
            get { return *((float*)((byte*)m_jointDesc + 0x88)); }
            set { *((float*)((byte*)m_jointDesc + 0x88)) = value; }
        }
        public unsafe float Ratio
        {
            get { return *((float*)((byte*)m_jointDesc + 0x8c)); }
            set { *((float*)((byte*)m_jointDesc + 0x8c)) = value; }
        }
        public unsafe uint Flags
        {
            get { return *((uint*)((byte*)m_jointDesc + 0x90)); }
            set { *((uint*)((byte*)m_jointDesc + 0x90)) = value; }
        }
    }
}
