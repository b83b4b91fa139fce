/*
 * Holds a native data pointer and never frees it.
 */
using Kaim;
namespace ScriptingSystem
{
	public class MKynapseData
	{
		internal unsafe CData *m_Data;

		internal unsafe MKynapseData(CData *data)
		{
			m_Data=data;
		}
	}
}
