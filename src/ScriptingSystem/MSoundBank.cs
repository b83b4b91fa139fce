/*
 * Owns a native SoundBank, either wrapped from a pointer or loaded from a file, and hands out
 * MSound handles for its sounds. Each handle keeps a reference to the bank, so the bank cannot be
 * finalized while an undisposed handle is reachable. Dispose or the finalizer destroys the native
 * bank once and nulls the pointer; after that, GetSound returns null.
 */
using System;
using System.Runtime.InteropServices;

namespace ScriptingSystem
{
	#region MSoundBank
	public partial class MSoundBank : IDisposable
	{
        internal unsafe MSoundBank(SoundBank* soundBank)
		{
			m_SoundBank = soundBank;
		}

		// Loads a sound bank file
		public unsafe MSoundBank(string file)
		{
			// The file name is copied to a native string for the load and freed right after it.
			sbyte* name = NativeHeap.NewString(file);
			m_SoundBank = NativeMethods.SoundBank_Load(name);
			NativeMethods.delete(name);
		}

		// The bank's sound of that name, or null once the bank is disposed
		public unsafe MSound GetSound(string name)
		{
			if (m_SoundBank == null)
				return null;
			sbyte* native = NativeHeap.NewString(name);
			Sound* sound = NativeMethods.SoundBank_GetSound(m_SoundBank, native);
			NativeMethods.delete(native);
			if (sound == null)
				return null;
			// Every call makes a new wrapper, so two lookups of one name give two MSound objects
			// over the same native sound.
			MSound managed = new MSound(sound);
			managed.m_bank = this;
			return managed;
		}

		#region IDisposable Members

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}
		#endregion

		#region Internal support methods

		internal bool disposed;

		internal unsafe SoundBank* m_SoundBank;

		protected virtual unsafe void CleanUp([MarshalAs(UnmanagedType.U1)] bool disposing)
		{
			if (!disposed && m_SoundBank != null)
			{
				NativeMethods.SoundBank_Destroy(m_SoundBank);
				m_SoundBank = null;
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

		~MSoundBank()
		{
			Dispose(false);
		}
		#endregion
	}
	#endregion

}
