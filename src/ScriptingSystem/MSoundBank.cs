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
