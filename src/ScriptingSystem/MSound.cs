/*
 * A managed handle for a native Sound taken from a sound bank. The pointer constructor marks it
 * not owned, so CleanUp frees nothing for such handles and only clears the pointer. Dispose and
 * the finalizer both run CleanUp; afterwards m_Sound is null and disposed is set, so later calls
 * do nothing.
 */
using System;
using System.Runtime.InteropServices;

namespace ScriptingSystem
{
	#region MSound
	public partial class MSound : IDisposable
	{
		internal unsafe MSound(Sound* sound)
		{
			m_Sound = sound;
			needToDelete = false;
		}

		#region IDisposable Members

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}
		#endregion
		
		#region Internal support methods
		internal unsafe Sound* m_Sound;
		internal bool needToDelete;
		internal bool disposed;
		// The bank the sound was taken from: it holds the native sound
		internal MSoundBank m_bank;

		protected virtual unsafe void CleanUp([MarshalAs(UnmanagedType.U1)] bool disposing)
		{
			if (!disposed)
			{
				if (needToDelete && m_Sound != null)
					NativeMethods.delete(m_Sound);
				m_Sound = null;
				// The bank reference is dropped only on the explicit Dispose path.
				if (disposing)
					m_bank = null;
			}
		}

		protected  virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
		{
			if (disposing == true)
			{
				this.CleanUp(true);

				this.disposed = true;
			}
			else
			{
				CleanUp(false);
				this.disposed = true;
			}
		}

		~MSound()
		{
			Dispose(false);
		}
		#endregion
	}
	#endregion
}
