using System;

namespace ScriptingSystem
{
    /// <summary>
    ///<b>Platform:<br/></b>
    ///<i>Windows: </i>Yes <i>Linux: </i>Yes <i>Xbox: </i>Yes <i>PlayStation 2: </i>Yes <i>Playstation 3: </i>Yes <i>Mac: </i>No<br/><br/> <p>@ref SMain "Back to Contents"</p> <p><b>See Also: </b>NxDistanceJoint</p>
    /// <hr/><br/>Descriptor for a <see cref="MNxDistanceJoint">distance joint</see>, which keeps the anchor points separated by a certain distance.<br/><br/>
    ///Minimum distance: @ref NxDistanceJointDesc::minDistance <br/><br/>
    ///Maximum distance: @ref NxDistanceJointDesc::maxDistance <br/><br/>
    /// <br/><br/><table align="left" border="1" cellpadding="3" cellspacing="0" width="99%"> 
    ///<tr height="20">
    ///<td width="40">MIN: </td><td width="95">MinDistance</td><td width="25">float</td><td>Distance to stay above.</td>
    ///</tr> 
    ///<tr height="20">
    ///<td width="40">MAX: </td><td width="95">MaxDistance</td><td width="25">float</td><td>Distance to stay below.</td>
    ///</tr> 
    ///<tr height="20">
    ///<td width="40">: </td><td width="95">Spring</td><td width="25"></td><td>The spring to apply to keep the distance.</td>
    ///</tr> 
    ///<tr height="39">
    ///<td width="40">: </td><td width="95">Flags</td><td width="25">uint</td><td>Distance joint flags.</td>
    ///</tr> 
    ///</table>
    /// </summary>
    public class MNxDistanceJointDesc : MNxJointDesc
    {
        // NX_JOINT_DISTANCE
        public MNxDistanceJointDesc() : base(6, 132)
        {
        }
        /// <summary>
        /// MaxDistance at 0x6c comes before MinDistance at 0x70, the reverse of the summary table's
        /// order. Swapping the offsets swaps the two limits.
        /// </summary>
        public unsafe float MaxDistance
        {
            get { return *((float*)((byte*)m_jointDesc + 0x6c)); }
            set { *((float*)((byte*)m_jointDesc + 0x6c)) = value; }
        }
        public unsafe float MinDistance
        {
            get { return *((float*)((byte*)m_jointDesc + 0x70)); }
            set { *((float*)((byte*)m_jointDesc + 0x70)) = value; }
        }
        /// <summary>
        /// The spring takes the 12 bytes from 0x74 up to Flags at 0x80. Flags ends at 0x84, which
        /// is 132, the size passed to the base constructor.
        /// </summary>
        public unsafe MNxSpringDesc Spring
        {
            get { return new MNxSpringDesc(((NxSpringDesc*)((byte*)m_jointDesc + 0x74))); }
        }
        public unsafe uint Flags
        {
            get { return *((uint*)((byte*)m_jointDesc + 0x80)); }
            set { *((uint*)((byte*)m_jointDesc + 0x80)) = value; }
        }
    }
}
