using System;

namespace ScriptingSystem
{
////////////////////////////////////////////////////////////////////////////////
// MKynapseGraphManager :
// World service for building and exploiting graph maps
////////////////////////////////////////////////////////////////////////////////
public class MKynapseGraphManager : MKynapseWorldService
{
	#region Constructor
	////////////////////////////////////////////////////////////////////////////////
	// Name   : MKynapseGraphManager
	// Purpose: Construct a Kynapse Graph manager class
	// Input  :
	//		service: Unmanaged Kynapse Graph Manager service pointer
	// Output : ¯
	internal unsafe MKynapseGraphManager(Kaim.CWorldService* service)
	{
		// The service pointer is stored as given, and every member below reinterprets it as a
		// CGraphManager.
		m_kyService = service;
	}
	#endregion

	#region Retrieving Map Datas
	////////////////////////////////////////////////////////////////////////////////
	// Name   : GraphCount
	// Purpose: Get number of graph
	// Input  :
	// Output : uint
	public unsafe uint GraphCount
	{
		get
		{
			// The count is a signed 32-bit int cast to uint, so a negative native value would read
			// back as a very large number.
			return (uint)(*(int*)((IntPtr)m_kyService + 8));
		}
	}

	////////////////////////////////////////////////////////////////////////////////
	// Name   : IsGraphValid
	// Purpose: Query validity of graph
	// Input  :
	//		graph: The graph
	// Output : bool
	public unsafe bool IsGraphValid(MKynapseSpatialGraph graph)
	{
		// The graph wrapper must not be null, because its m_SpatialGraph is read before the native
		// call.
		byte cRet = Module1.IsGraphValid((Kaim.CGraphManager*)m_kyService, graph.m_SpatialGraph);
		return (cRet != 0);
	}

	////////////////////////////////////////////////////////////////////////////////
	// Name   : GetTraversal
	// Purpose: Create a CSmartGraphTraversal object with thebuilt-in provided traversal configuration.
	// Input  :
	//		traversalConfigId: The traversal configuration
	// Output : SmartGraphTraversal
	public unsafe MKynapseSmartGraphTraversal GetTraversal(uint traversalConfigId)
	{
		// A null native traversal gives null here, so callers must check the result before use.
		Kaim.CSmartGraphTraversal* _ret = Module1.GetTraversal((Kaim.CGraphManager*)m_kyService, traversalConfigId);
		if (_ret != null)
			return new MKynapseSmartGraphTraversal(_ret);
		return null;
	}

	////////////////////////////////////////////////////////////////////////////////
	// Name   : ReleaseTraversal
	// Purpose: Release a CSmartGraphTraversal object.
	// Input  :
	//		traversal: The traversal
	// Output : ¯
	public unsafe void ReleaseTraversal(MKynapseSmartGraphTraversal traversal)
	{
		// Pass the wrapper that GetTraversal returned. The wrapper still holds the pointer after
		// release and must not be used again.
		Module1.ReleaseTraversal((Kaim.CGraphManager*)m_kyService, traversal.m_SmartGraph);
	}
	#endregion
}
}
