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

        /// <summary>A particle buffer of maxParticles positions, for a fluid's initial or write data.</summary>
        public unsafe MNxParticles(uint maxParticles)
        {
            // The 16-byte header holds the positions pointer at +4, the capacity at +8 and the
            // written count at +12. Each position takes 12 bytes, so 100 particles need a
            // 1200-byte buffer.
            m_particles = (NovodexParticles*)Module1.@new(16);
            *((int*)((byte*)m_particles + 4)) = (int)Module1.@new(maxParticles * 12);
            *((uint*)((byte*)m_particles + 8)) = maxParticles;
            *((uint*)((byte*)m_particles + 12)) = maxParticles; // as initial data, the buffer seeds all its positions
            // ParticlePos starts out viewing particle 0.
            ParticlePos = new MVector((Vector*)*((int*)((byte*)m_particles + 4)));
        }
        private unsafe void FreeParticles()
        {
            if (m_particles != null)
            {
                // The positions buffer is freed before the header because its pointer is read from
                // the header.
                Module1.delete((void*)*((int*)((byte*)m_particles + 4)));
                Module1.delete(m_particles);
                // Setting the pointer to null makes a second call do nothing.
                m_particles = null;
            }
        }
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
            // Every call moves and returns the same MVector, so a reference from an earlier call
            // then points at particle i. The index is not checked, so callers must keep 0 <= i <
            // MaxParticles.
            ParticlePos.m_vector = (Vector*)(i * 12 + *((int*)((byte*)m_particles + 4)));
            return ParticlePos;
        }
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing == false)
            {
                FreeParticles();
            }
        }
    }
}
