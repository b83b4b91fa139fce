using System;

namespace ScriptingSystem
{
/// <summary>
/// CLASS: MKynapseEdge
/// </summary>
public class MKynapseEdge
{
	internal bool bDelete = false;
	internal unsafe Kaim.CEdge* m_Edge;

	#region Constructor / Destructor

	////////////////////////////////////////////////////////////////////////////////
	// Name   : MKynapseEdge
	// Purpose: Construct a Kynapse Edge class
	// Input  :
	//		edge: Unmanaged Kynapse Edge pointer
	// Output : ¯
	internal unsafe MKynapseEdge(Kaim.CEdge* edge)
	{
		m_Edge = edge;
		bDelete = false;
	}

	#endregion

	#region Interface

	////////////////////////////////////////////////////////////////////////////////
	// Name   : GetId
	// Purpose: Get edge id
	// Input  : ¯
	// Output : id
	public unsafe UInt32 GetId()
	{
		// The id is the first 32-bit field of the native edge. It is read as a signed int and
		// reinterpreted as unsigned.
		return (UInt32)(*(int*)m_Edge);
	}

	////////////////////////////////////////////////////////////////////////////////
	// Name   : GetGraph
	// Purpose: Get Graph which the edge is related to
	// Input  : ¯
	// Output : SpatialGraph
	public unsafe MKynapseSpatialGraph GetGraph()
	{
        // The owning graph pointer sits 4 bytes into the edge, and a null pointer gives null. Each
        // call builds a new wrapper, so compare graphs by m_SpatialGraph, not by reference.
        Kaim.CSpatialGraph* graph = (Kaim.CSpatialGraph*)(*(int*)((IntPtr)m_Edge + 4));
		if (graph != null)
			return new MKynapseSpatialGraph(graph);
		else
			return null;
	}

	////////////////////////////////////////////////////////////////////////////////
	// Name   : GetLength
	// Purpose: Get edge length
	// Input  : ¯
	// Output : Length
	public unsafe float GetLength()
	{
        return Module1.GetEdgeLength(m_Edge);
	}

	#endregion

}
}
