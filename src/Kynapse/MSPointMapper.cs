/*
 * Holds a native point wrapper pointer that the finalizer deletes only when bDelete is set; the
 * internal constructor leaves it false. MKynapsePointMapper only stores its native world service.
 */
using Kaim;
namespace ScriptingSystem
{
	public class MKynapsePointWrapper
	{
		internal bool bDelete;
		internal unsafe CPointWrapper *m_PointWrapper=null;

		internal unsafe MKynapsePointWrapper(CPointWrapper *pw)
		{
			m_PointWrapper=pw;
			bDelete=false;
		}

		~MKynapsePointWrapper()
		{
			Dispose(false);
		}
		protected virtual unsafe void Dispose(bool b)
		{
			if(!b)
			{
				if(bDelete && m_PointWrapper!=null)
				   Kyap.DeletePointWrapper(m_PointWrapper);
			}
		}
	}
	
	public class MKynapsePointMapper : MKynapseWorldService
	{
		internal unsafe MKynapsePointMapper(CWorldService* service)
		{
			m_kyService=service;
		}
	}
}
