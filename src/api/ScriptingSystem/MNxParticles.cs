using System.Runtime.InteropServices;

namespace ScriptingSystem
{
    /// <summary>
    ///<b>Platform:<br/></b>
    ///<i>Windows: </i>Yes <i>Linux: </i>Yes <i>Xbox: </i>Yes <i>PlayStation 2: </i>Yes <i>Playstation 3: </i>Yes <i>Mac: </i>No<br/><br/> <p>@ref SMain "Back to Contents"</p>
    /// <hr/><br/>
    /// </summary>
    public partial class MNxParticles
    {
        internal unsafe NovodexParticles* m_particles;
        internal MVector ParticlePos;
        public unsafe uint MaxParticles
        {
            get { return *((uint*)((byte*)m_particles + 8)); }
        }
        public unsafe uint NumParticlesWritten
        {
            get { return *((uint*)((byte*)m_particles + 12)); }
        }
        public unsafe MVector GetParticlePos(int i)
        {
            ParticlePos.m_vector = i * 12 + *((int*)((byte*)m_particles + 4));
            return ParticlePos;
        }
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing == false)
            {
                ibr();
            }
        }
    }
}
