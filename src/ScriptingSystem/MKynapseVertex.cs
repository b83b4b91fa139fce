using System;

namespace ScriptingSystem
{
/// <summary>
/// CLASS: MKynapseVertex
/// </summary>
public class MKynapseVertex
{
	internal bool bDelete = false;
	internal unsafe Kaim.CVertex* m_Vertex;
	#region Constructor / Destructor

	////////////////////////////////////////////////////////////////////////////////
	// Name   : MKynapseVertex
	// Purpose: Construct a Kynapse Vertex class
	// Input  :
	//		vertex: Unmanaged Kynapse Vertex pointer
	// Output : ¯
	internal unsafe MKynapseVertex(Kaim.CVertex* vertex)
	{
		m_Vertex = vertex;
		bDelete = false;
	}

	#endregion

	#region Interface

	////////////////////////////////////////////////////////////////////////////////
	// Name   : GetId
	// Purpose: Get vertex id
	// Input  : ¯
	// Output : id
	public unsafe UInt32 GetId()
	{
		// The id is the first 32-bit field of the native vertex, read the same way as an edge id.
		return (UInt32)(*(int*)m_Vertex);
	}

	////////////////////////////////////////////////////////////////////////////////
	// Name   : GetGraph
	// Purpose: Get Graph which the vertex is related to
	// Input  : ¯
	// Output : SpatialGraph
	public unsafe MKynapseSpatialGraph GetGraph()
	{
        // The owning graph pointer of a vertex is at offset 16, not at 4 as for edges and paths. A
        // null pointer gives null.
        Kaim.CSpatialGraph* graph = (Kaim.CSpatialGraph*)(*(int*)((IntPtr)m_Vertex + 16));
		if (graph != null)
			return new MKynapseSpatialGraph(graph);
		else
			return null;
	}

	////////////////////////////////////////////////////////////////////////////////
	// Name   : GetOutEdgeCount
	// Purpose: Get Out Edge count, for this vertex
	// Input  : ¯
	// Output : OutEdgeCount
	public unsafe UInt32 GetOutEdgeCount()
	{
        return Module1.GetOutEdgeCount(m_Vertex);
	}

	////////////////////////////////////////////////////////////////////////////////
	// Name   : GetNthOutEdge
	// Purpose: Get the n th Out edge
	// Input  : n
	// Output : Edge
	public unsafe MKynapseEdge GetNthOutEdge(UInt32 n)
	{
        // Pair this with GetOutEdgeCount when iterating. A null native edge gives null.
        Kaim.CEdge* edge = Module1.GetNthOutEdge(m_Vertex, n);
		if (edge != null)
			return new MKynapseEdge(edge);
		else
			return null;
	}

	////////////////////////////////////////////////////////////////////////////////
	// Name   : GetInEdgeCount
	// Purpose: Get In Edge count, for this vertex
	// Input  : ¯
	// Output : In Edge Count
	public unsafe UInt32 GetInEdgeCount()
	{
        return Module1.GetInEdgeCount(m_Vertex);
	}

	////////////////////////////////////////////////////////////////////////////////
	// Name   : GetNthInEdge
	// Purpose: Get the n th In edge
	// Input  : n
	// Output : Edge
	public unsafe MKynapseEdge GetNthInEdge(UInt32 n)
	{
        // Pair this with GetInEdgeCount when iterating. A null native edge gives null.
        Kaim.CEdge* edge = Module1.GetNthInEdge(m_Vertex, n);
		if (edge != null)
			return new MKynapseEdge(edge);
		else
			return null;
	}

	#endregion
}
}
