/*
 * Extends the path object wrapper by casting its native path object to a simple-block path object.
 * It exposes input polling, debug drawing, change feedback and the new-edge counter.
 */
using Kaim;
namespace ScriptingSystem
{
	public class MKynapseMyGraphPathObject : MKynapsePathObject
	{
		public MKynapseMyGraphPathObject(MKynapseEntityDefinition entityDef,MActor actor,uint mask)
			:base(entityDef,actor,mask)
		{
		}

		public virtual unsafe bool CanGetInput()
		{
			return Kyap.CSimpleBlockPathObject_CanGetInput((CSimpleBlockPathObject*)m_PathObject)!=0;
		}
		public unsafe void DrawDebugInfo()
		{
			Kyap.CSimpleBlockPathObject_DrawDebugInfo((CSimpleBlockPathObject*)m_PathObject);
		}
		public virtual unsafe void FeedbackChanges()
		{
			Kyap.CPathObject_FeedbackChanges((CPathObject*)m_PathObject,0);
		}
		/// <summary>
		/// Clears the native m_nbNewEdges counter directly; GetNbNewEdges reads the same field.
		/// </summary>
		public virtual unsafe void ResetNbNewEdges()
		{
			((CSimpleBlockPathObject*)m_PathObject)->m_nbNewEdges=0;
		}
		public virtual unsafe int GetNbNewEdges()
		{
			return ((CSimpleBlockPathObject*)m_PathObject)->m_nbNewEdges;
		}
	}
}
