/*
 * A managed handle for a native Texture, covering tiling and offset fields, size, flags and video
 * playback control. Handles made from a pointer borrow the texture and never free it. The
 * parameterless constructor allocates and constructs a new native texture that the handle owns.
 * Dispose or the finalizer runs CleanUp once; for owned textures, CleanUp calls the native
 * destructor and then releases the memory. All other members forward to a Texture_ function or a
 * field of m_texture.
 */
using System;
using System.Runtime.InteropServices;
using static ScriptingSystem.NativeMethods;

namespace ScriptingSystem
{
	// What a texture holds: an image, or a video that plays (IsAnimated)
	public enum MTextureType
	{
		/// <summary>
		/// Values match the native type field that textureType casts; any other value comes back as
		/// an unnamed member.
		/// </summary>
		TT_2D = 0,
		TT_VIDEO = 1
	}

	public class MTexture : IDisposable
	{
		internal unsafe Texture* m_texture;
		internal bool needToDelete;
		protected bool disposed;

		public void PreLoad()
		{
			unsafe { Texture_PreLoad(m_texture); }
		}

		public void SetVolume(float fVolume)
		{
			unsafe { Texture_SetVolume(m_texture, fVolume); }
		}

		public float GetVolume()
		{
			unsafe { return Texture_GetVolume(m_texture); }
		}

		public void SetLooping([MarshalAs(UnmanagedType.U1)] bool bLoopVideoTexture)
		{
			unsafe { Texture_SetIsLooping(m_texture, bLoopVideoTexture); }
		}

		[return: MarshalAs(UnmanagedType.U1)]
        public bool IsLooping()
		{
			unsafe {
				return Texture_IsLooping(m_texture);
			}
		}

		[return: MarshalAs(UnmanagedType.U1)]
        public bool HasFinished()
		{
            unsafe
            {
                return Texture_HasFinished(m_texture);
            }
		}

		/// <summary>
		/// PlayVideo, StopVideo, ResetVideo and PauseVideo only forward to native calls. Their
		/// effect is read back through IsPlaying, IsStopped, IsPaused and HasFinished.
		/// </summary>
		public void PlayVideo()
		{
            unsafe
            {
                Texture_PlayVideo(m_texture);
            }
		}

		public void StopVideo()
		{
            unsafe
            {
                Texture_StopVideo(m_texture);
            }
		}

		public void ResetVideo()
		{
            unsafe
            {
                Texture_ResetVideo(m_texture);
            }
		}

		public void PauseVideo()
		{
            unsafe
            {
                Texture_PauseVideo(m_texture);
            }
		}

		[return: MarshalAs(UnmanagedType.U1)]
        public bool IsStopped()
		{
            unsafe
            {
                return Texture_IsStopped(m_texture);
            }
		}

		[return: MarshalAs(UnmanagedType.U1)]
        public bool IsPaused()
		{
            unsafe
            {
                return Texture_IsPaused(m_texture);
            }
		}

		[return: MarshalAs(UnmanagedType.U1)]
        public bool IsPlaying()
		{
            unsafe
            {
                return Texture_IsPlaying(m_texture);
            }
		}

		[return: MarshalAs(UnmanagedType.U1)]
        public bool IsLoaded()
		{
            unsafe
            {
                return Texture_IsLoaded(m_texture);
            }
		}

		[return: MarshalAs(UnmanagedType.U1)]
        public bool IsAnimated()
		{
            unsafe
            {
                return Texture_IsAnimated(m_texture);
            }
		}

        public MTextureType textureType
        {
            get { unsafe { return (MTextureType)m_texture->type; } }
        }

		/// <summary>
		/// Tiling and offset values are read and written straight on the native struct, with no
		/// range check.
		/// </summary>
		public float uTile
		{
			get { unsafe { return m_texture->uTile; } }
			set { unsafe { m_texture->uTile = value; } }
		}
		
		public float vTile
		{
			get { unsafe { return m_texture->vTile; } }
			set { unsafe { m_texture->vTile = value; } }
		}
		
		public float uOff
		{
			get { unsafe { return m_texture->uOff; } }
			set { unsafe { m_texture->uOff = value; } }
		}

		public float vOff
		{
			get { unsafe { return m_texture->vOff; } }
			set { unsafe { m_texture->vOff = value; } }
		}
        
        public int Width
		{
			get { unsafe { return m_texture->width; } }
		}
		
		public int Height
		{
			get { unsafe { return m_texture->height; } }
		}

        public int Depth
		{
			get { unsafe { return m_texture->depth; } }
		}
        
		/// <summary>
		/// The same byte-flag rule applies: nonzero reads as true, and setting writes 1 or 0.
		/// </summary>
		public bool AllowExternalPath
		{
			[return: MarshalAs(UnmanagedType.U1)]
			get { unsafe { return m_texture->bAllowExternalPaths != 0; } }
			[param: MarshalAs(UnmanagedType.U1)]
			set { unsafe { m_texture->bAllowExternalPaths = (byte)(value ? 1 : 0); } }
        }

		/// <summary>
		/// This is a float over a byte field: the setter stores 1 for any nonzero value, so setting
		/// 0.5 or -2 both read back as 1.
		/// </summary>
		public float usesLOD
		{
			get { unsafe { return m_texture->usesLOD; } }
			set { unsafe { m_texture->usesLOD = (byte)(value == 0 ? 0 : 1); } }
		}
        
        public void Destroy()
		{
			unsafe
			{
				Texture_Destroy( m_texture );
			}
		}

        #region Internal support methods

     	protected virtual unsafe void CleanUp([MarshalAs(UnmanagedType.U1)]bool disposing)
		{
			// The disposed check makes a second Dispose do nothing, and borrowed textures
			// (needToDelete false) are never destroyed here.
			if (!disposed && needToDelete)
			{
				Texture* texture = m_texture;
				if (texture != null)
				{
					Texture_Destructor(texture);
					delete(texture);
				}
			}
		}
		
        /// <summary>
        /// Both branches do the same work: clean up, then mark the handle disposed.
        /// </summary>
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing == true)
            {
                CleanUp(true);
                disposed = true;
            }
            else
            {
                CleanUp(false);
                disposed = true;
            }
        }

        #endregion

		#region IDisposable Members

		public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
		}
		#endregion

		#region Constructor and support stuff

        /// <summary>
        /// The borrowing constructor, used for textures embedded in other native objects such as a
        /// light's projection map.
        /// </summary>
        internal unsafe MTexture(Texture* texture)
        {
            m_texture = texture;
            needToDelete = false;
        }

        // A texture pointer kept in a 32-bit slot (GUI controls)
        internal unsafe MTexture(int texture) : this((Texture*)texture)
        {
        }

        public unsafe MTexture()
        {
            Texture* memory = (Texture*)@new(156u);
            bool constructed = false;
            Texture* texture;
            // If Texture_Constructor throws, constructed stays false and the finally block deletes
            // the raw block. A null allocation leaves m_texture null while still marking it owned.
            try
            {
                if (memory != null)
                    texture = Texture_Constructor(memory);
                else
                    texture = null;
                constructed = true;
            }
            finally
            {
                if (!constructed)
                {
                    delete(memory);
                }
            }
            m_texture = texture;
            needToDelete = true;
        }

		~MTexture()
		{
			Dispose(false);
        }

        #endregion
	}

}
