namespace ScriptingSystem
{
    /// <summary>
    ///<b>Platform:<br/></b>
    ///<i>Windows: </i>Yes <i>Linux: </i>Yes <i>Xbox: </i>Yes <i>PlayStation 2: </i>Yes <i>Playstation 3: </i>Yes <i>Mac: </i>Yes
    ///<hr/>
    /// </summary>
    public class MNxJoint
    {
        /// <summary>
        /// This is the native joint being wrapped. It stays null when the parameterless constructor
        /// is used.
        /// </summary>
        internal unsafe NxJoint* m_joint;
        /// <summary>
        /// DO NOT USE, FOR INTERNAL USE ONLY.
        /// </summary>
        internal MNxJoint() { }
        /// <summary>
        /// DO NOT USE, FOR INTERNAL USE ONLY.
        /// </summary>
        internal unsafe MNxJoint(NxJoint* joint)
        {
            m_joint = joint;
        }
    }
}
