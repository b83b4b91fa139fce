/*
 * Exposes a native D6 joint descriptor block through typed properties, each reading or writing a
 * 4-byte field at a fixed byte offset from m_jointDesc, which the base constructor is relied on to
 * set before any of them run. The limit properties have no setter and build a new wrapper on every
 * get from a pointer to the limit field at its offset.
 */
namespace ScriptingSystem
{
    /// <summary>
    ///<b>Platform:<br/></b>
    ///<i>Windows: </i>Yes <i>Linux: </i>Yes <i>Xbox: </i>Yes <i>PlayStation 2: </i>Yes <i>Playstation 3: </i>Yes <i>Mac: </i>No<br/><br/> <p>@ref SMain "Back to Contents"</p><p><b>See Also: </b>NxJoint</p>
    /// <hr/><br/><see cref="MNxD6JointDesc">D6 Joint Descriptor</see>.<br/><br/>
    /// </summary>
    public class MNxD6JointDesc : MNxJointDesc
    {
        // NX_JOINT_D6: all six degrees of freedom free by default
        public MNxD6JointDesc() : base(9, 212)
        {
            // Runs after the base constructor, so a new descriptor starts with all six axes free
            // until a caller locks or limits them.
            xMotion = yMotion = zMotion = MNxD6JointMotion.NX_D6JOINT_MOTION_FREE;
            twistMotion = swing1Motion = swing2Motion = MNxD6JointMotion.NX_D6JOINT_MOTION_FREE;
        }
        public unsafe MNxD6JointMotion xMotion
        {
            get { return (MNxD6JointMotion)(*((int*)((byte*)m_jointDesc + 0x6c))); }
            set { *((int*)((byte*)m_jointDesc + 0x6c)) = (int)value; }
        }
        public unsafe MNxD6JointMotion yMotion
        {
            get { return (MNxD6JointMotion)(*((int*)((byte*)m_jointDesc + 0x70))); }
            set { *((int*)((byte*)m_jointDesc + 0x70)) = (int)value; }
        }
        public unsafe MNxD6JointMotion zMotion
        {
            get { return (MNxD6JointMotion)(*((int*)((byte*)m_jointDesc + 0x74))); }
            set { *((int*)((byte*)m_jointDesc + 0x74)) = (int)value; }
        }
        public unsafe MNxD6JointMotion twistMotion
        {
            get { return (MNxD6JointMotion)(*((int*)((byte*)m_jointDesc + 0x80))); }
            set { *((int*)((byte*)m_jointDesc + 0x80)) = (int)value; }
        }
        public unsafe MNxD6JointMotion swing1Motion
        {
            // Offset 120 is 0x78, so the memory order is swing1 (0x78), swing2 (0x7c), twist
            // (0x80), not the order of the properties.
            get { return (MNxD6JointMotion)(*((int*)((byte*)m_jointDesc + 120))); }
            set { *((int*)((byte*)m_jointDesc + 120)) = (int)value; }
        }
        public unsafe MNxD6JointMotion swing2Motion
        {
            get { return (MNxD6JointMotion)(*((int*)((byte*)m_jointDesc + 0x7c))); }
            set { *((int*)((byte*)m_jointDesc + 0x7c)) = (int)value; }
        }
        public unsafe MNxJointLimitSoftDesc LinearLimit
        {
            // The linear limit sits at 0x84, right after the twist motion field, and each get
            // builds a fresh wrapper on that address.
            get { return new MNxJointLimitSoftDesc(((NxJointLimitSoftDesc*)((byte*)m_jointDesc + 0x84))); }
        }
        public unsafe MNxJointLimitSoftPairDesc TwistLimit
        {
            // Offset 180 is 0xb4, placing the twist limit after both swing limits at 0x94 and
            // 0xa4.
            get { return new MNxJointLimitSoftPairDesc(((NxJointLimitSoftPairDesc*)((byte*)m_jointDesc + 180))); }
        }
        public unsafe MNxJointLimitSoftDesc Swing1Limit
        {
            get { return new MNxJointLimitSoftDesc(((NxJointLimitSoftDesc*)((byte*)m_jointDesc + 0x94))); }
        }
        public unsafe MNxJointLimitSoftDesc Swing2Limit
        {
            get { return new MNxJointLimitSoftDesc(((NxJointLimitSoftDesc*)((byte*)m_jointDesc + 0xa4))); }
        }
    }
}
