/*
 * Owns a native WaveBank wrapped from a pointer. Dispose and the finalizer both run CleanUp, which
 * destroys the bank only if the handle is not yet disposed and the pointer is not null. It then
 * nulls the pointer, so the native bank is destroyed at most once.
 */
using System;
using System.Runtime.InteropServices;

namespace ScriptingSystem
{
	#region MWaveBank
	public partial class MWaveBank : IDisposable
	{
        internal unsafe MWaveBank(WaveBank* waveBank)
		{
			m_WaveBank = waveBank;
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

		internal unsafe WaveBank* m_WaveBank;

		protected virtual unsafe void CleanUp([MarshalAs(UnmanagedType.U1)] bool disposing)
		{
			if (!disposed && m_WaveBank != null)
			{
				NativeMethods.WaveBank_Destroy(m_WaveBank);
				m_WaveBank = null;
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

		~MWaveBank()
		{
			Dispose(false);
		}
		#endregion
	}
	#endregion
}
