/*
 * Owns a 16-byte native drive block allocated in the constructor, exposes three of its four floats
 * by byte offset, and frees the block through Dispose.
 */
using System.Runtime.InteropServices;

namespace ScriptingSystem
{
    /// <summary>
    ///<b>Platform:<br/></b>
    ///<i>Windows: </i>Yes <i>Linux: </i>Yes <i>Xbox: </i>Yes <i>PlayStation 2: </i>Yes <i>Playstation 3: </i>Yes <i>Mac: </i>No
    ///<hr/>
    /// </summary>
    public class MNxJointDriveDesc
    {
        internal unsafe NxJointDriveDesc* m_driveDesc;
        private unsafe void ReleaseNative()
        {
            Module1.delete(m_driveDesc);
        }
        /// <summary>
        /// Default Constructor
        /// </summary>
        public unsafe MNxJointDriveDesc()
        {
            // The float at offset 0 is zeroed but has no property, spring and damping start at 0,
            // and ForceLimit starts at float.MaxValue, so by default the force is unbounded.
            m_driveDesc = (NxJointDriveDesc*)Module1.@new(0x10);
            *((float*)((byte*)m_driveDesc + 4)) = 0f;
            *((float*)((byte*)m_driveDesc + 8)) = 0f;
            *((float*)((byte*)m_driveDesc + 12)) = float.MaxValue;
            *((float*)(m_driveDesc)) = 0f;
        }
        public unsafe float Spring
        {
            get { return *((float*)((byte*)m_driveDesc + 4)); }
            set { *((float*)((byte*)m_driveDesc + 4)) = value; }
        }
        public unsafe float Damping
        {
            get { return *((float*)((byte*)m_driveDesc + 8)); }
            set { *((float*)((byte*)m_driveDesc + 8)) = value; }
        }
        public unsafe float ForceLimit
        {
            get { return *((float*)((byte*)m_driveDesc + 12)); }
            set { *((float*)((byte*)m_driveDesc + 12)) = value; }
        }
        /// <summary>
        /// Frees the block only when disposing is false; a call with true releases nothing.
        /// </summary>
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing == false)
            {
                ReleaseNative();
            }
        }
    }
}
