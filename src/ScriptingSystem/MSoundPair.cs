/*
 * Pairs a 2D and a 3D version of one sound and tracks which one is current, along with flags,
 * volume, range and a playing flag. The class holds only state and calls no native code.
 */
namespace ScriptingSystem
{
    /// <summary>
    /// Marked as flags so values combine with |; SOUND_NONE means no bits are set.
    /// </summary>
    [System.Flags]
    public enum MSoundFlags
    {
        SOUND_NONE = 0,
        SOUND_LOOP = 1
    }

    public class MSoundPair
    {

        public MSound m_CurrentSound;

        public MSound m_Sound2D;
        public MSound m_Sound3D;

        public MSoundFlags m_Flags;

        public float m_Range;
        public float m_Volume;

        public bool m_bIsPlaying;
        public bool m_bCurrentSoundIs2D;

        public virtual void SetSounds(MSound Sound3D, MSound Sound2D, MSoundFlags flags, float volume)
        {
            this.m_Sound3D = Sound3D;
            this.m_Sound2D = Sound2D;

            // The 2D sound starts as current whatever is passed for the 3D one, and the playing
            // flag resets to false.
            this.m_CurrentSound = Sound2D;

            this.m_Flags = flags;
            this.m_Volume = volume;

            this.m_bCurrentSoundIs2D = true;
            this.m_bIsPlaying = false;
        }

        public virtual void Set3DSound(MSound Sound3D)
        {
            unsafe
            {
                // A sound whose native pointer is null, as after MSound disposal, is ignored and
                // leaves the pair unchanged. A null MSound argument throws NullReferenceException
                // here.
                if (Sound3D.m_Sound != null)
                {
                    this.m_Sound3D = Sound3D;
                    this.m_CurrentSound = Sound3D;

                    this.m_bCurrentSoundIs2D = false;
                    this.m_bIsPlaying = false;
                }
            }
        }

        public virtual void Set2DSound(MSound Sound2D)
        {
            unsafe
            {
                if (Sound2D.m_Sound != null)
                {
                    this.m_Sound2D = Sound2D;
                    this.m_CurrentSound = Sound2D;

                    this.m_bCurrentSoundIs2D = true;
                    this.m_bIsPlaying = false;
                }
            }
        }

        public virtual void SetSoundFlags(MSoundFlags flags)
        {
            this.m_Flags = flags;
        }

        public virtual MSound GetCurrentSound()
        {
            return m_CurrentSound;
        }
    }
}
