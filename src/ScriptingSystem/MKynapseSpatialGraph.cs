using System;

namespace ScriptingSystem
{
#region Class

//////////////////////////////////////////////
// MKynapseSpatialGraph
//////////////////////////////////////////////
public class MKynapseSpatialGraph
{
    internal bool bDelete = false;
    /// <summary>
    /// Many getters build fresh wrappers, so several instances can point at one native graph, and
    /// none of them frees it.
    /// </summary>
    internal unsafe Kaim.CSpatialGraph* m_SpatialGraph;

    #region Constructor
    ////////////////////////////////////////////////////////////////////////////////
    // Name   : MKynapseSpatialGraph
    // Purpose: Construct a Kynapse SpatialGraph class
    // Input  :
    //		graph: Unmanaged Kynapse SpatialGraph pointer
    // Output : ¯
    internal unsafe MKynapseSpatialGraph(Kaim.CSpatialGraph* graph)
    {
        m_SpatialGraph = graph;
        bDelete = false;
    }
    #endregion

    #region Management of items

    ////////////////////////////////////////////////////////////////////////////////
    // Name   : AddEdge
    // Purpose: Add an edge in the graph
    // Input  :
    //		start: Start vertex
    //		end  : End vertex
    // Output : Managed pointer on edge
    public unsafe MKynapseEdge AddEdge(MKynapseVertex start, MKynapseVertex end)
    {
        // Both vertex wrappers are dereferenced, so neither may be null. A null native edge gives
        // null.
        Kaim.CEdge* cptrEdge = Module1.AddEdge(m_SpatialGraph, start.m_Vertex, end.m_Vertex);
        if (cptrEdge != null)
            return new MKynapseEdge(cptrEdge);
        return null;
    }

    ////////////////////////////////////////////////////////////////////////////////
    // Name   : DeleteVertex
    // Purpose: Delete a vertex in the graph
    // Input  :
    //		vertexId : Id of the vertex to delete
    // Output : /
    public unsafe bool DeleteVertex(uint vertexId)
    {
        // DeleteVertex and DeleteEdge both call DeleteObjectId, so only the id decides what is
        // deleted. The method name does not restrict the id to a vertex.
        byte cRet = Module1.DeleteObjectId(m_SpatialGraph, vertexId);
        return (cRet != 0);
    }

    ////////////////////////////////////////////////////////////////////////////////
    // Name   : DeleteEdge
    // Purpose: Delete an edge in the graph
    // Input  :
    //		edgeId : Id of the edge to delete
    // Output : /
    public unsafe bool DeleteEdge(uint edgeId)
    {
        // This is the same native call as DeleteVertex, and nonzero means success.
        byte cRet = Module1.DeleteObjectId(m_SpatialGraph, edgeId);
        return (cRet != 0);
    }

    ////////////////////////////////////////////////////////////////////////////////
    // Name   : RemoveHoles
    // Purpose: Remove holes in the graph
    // Input  : /
    // Output : /
    public unsafe void RemoveHoles()
    {
        Module1.RemoveHoles(m_SpatialGraph);
    }

    ////////////////////////////////////////////////////////////////////////////////
    // Name   : GetVertexCount
    // Purpose: Return number of vertex in the graph
    // Input  : /
    // Output : /
    public unsafe uint GetVertexCount()
    {
        // The vertex count is at offset 20 and the edge count at 48. Both are signed ints returned
        // as uint.
        return (uint)(*(int*)((IntPtr)m_SpatialGraph + 20));
    }

    ////////////////////////////////////////////////////////////////////////////////
    // Name   : GetEdgeCount
    // Purpose: Return number of edge in the graph
    // Input  : /
    // Output : /
    public unsafe uint GetEdgeCount()
    {
        return (uint)(*(int*)((IntPtr)m_SpatialGraph + 48));
    }

    ////////////////////////////////////////////////////////////////////////////////
    // Name   : GetEdge
    // Purpose: Get Edge by his start and end vertex
    // Input  :
    //		start: Start vertex of the edge
    //		end  : End vertex of the edge
    // Output : Edge
    public unsafe MKynapseEdge GetEdge(MKynapseVertex start, MKynapseVertex end)
    {
        // A null native result, meaning no edge was found between the two vertices, gives null.
        Kaim.CEdge* cptrEdge = Module1.GetEdge(m_SpatialGraph, start.m_Vertex, end.m_Vertex);
        if (cptrEdge != null)
            return new MKynapseEdge(cptrEdge);
        return null;
    }
    #endregion

    #region Set/Get Parameters, for managment a4 test
    ////////////////////////////////////////////////////////////////////////////////
    // Name   : InitAstarMemory
    // Purpose: Allocate the Multi query Astar buffer
    // Input  : 
    //		size: Size to allocate need to be superior or equal to number of vertices in graph
    // Output : True if the buffer was allocated
    public bool InitAstarMemory(uint size)
    {
        // The graph is not passed to this call, so the buffer is not tied to this instance. Per
        // the header, size must be at least the vertex count: a graph with 500 vertices needs
        // InitAstarMemory(500) or more.
        byte cRet = Module1.InitAstarMemory(size);
        return (cRet != 0);
    }

    ////////////////////////////////////////////////////////////////////////////////
    // Name   : FreeAstarMemory
    // Purpose: Free the Multi query Astar buffer
    // Input  : /
    // Output : /
    public void FreeAstarMemory()
    {
        // Like InitAstarMemory, this takes no graph argument.
        Module1.FreeAstarMemory();
    }

    ////////////////////////////////////////////////////////////////////////////////
    // Name   : SetConstraint
    // Purpose: Set constraint on the graph
    // Input  :
    //		constraint: Constraint
    // Output : /
    public unsafe void SetConstraint(MKynapseConstraint constraint)
    {
        *(int*)((IntPtr)m_SpatialGraph + 84) = (int)constraint.m_Constraint;
    }

    ////////////////////////////////////////////////////////////////////////////////
    // Name   : SetHeuristic
    // Purpose: Set Heuristic on the graph
    // Input  :
    //		heuristic: Heuristic function
    // Output : /
    public unsafe void SetHeuristic(MKynapseHeuristic heuristic)
    {
        *(int*)((IntPtr)m_SpatialGraph + 88) = (int)heuristic.m_Heuristic;
    }

    ////////////////////////////////////////////////////////////////////////////////
    // Name   : GetConstraint
    // Purpose: Get constraint on the graph
    // Input  : /
    // Output : Contraint
    public unsafe MKynapseConstraint GetConstraint()
    {
        // Constraint and heuristic pointers occupy the slots at 84 and 88 that SetConstraint and
        // SetHeuristic write. An empty slot gives null, and each call builds a new wrapper.
        Kaim.CConstraint* _ret = (Kaim.CConstraint*)(*(int*)((IntPtr)m_SpatialGraph + 84));
        if (_ret != null)
            return new MKynapseConstraint(_ret);
        else
            return null;
    }

    ////////////////////////////////////////////////////////////////////////////////
    // Name   : GetHeuristic
    // Purpose: Get Heuristic function on the graph
    // Input  : /
    // Output : Heuristic
    public unsafe MKynapseHeuristic GetHeuristic()
    {
        Kaim.CHeuristic* _ret = (Kaim.CHeuristic*)(*(int*)((IntPtr)m_SpatialGraph + 88));
        if (_ret != null)
            return new MKynapseHeuristic(_ret);
        else
            return null;
    }
    #endregion

    #region Graph Query

    ////////////////////////////////////////////////////////////////////////////////
    // Name   : Astar
    // Purpose: Apply a single query astar on the graph
    // Input  :
    //		path : Path computed
    //      start: Start vertex
    //		dest : End vertex
    //		bot: the character 
    // Output : True if path founded
    public unsafe bool Astar(MKynapsePath path, MKynapseVertex start, MKynapseVertex dest, MKynapseEntity bot)
    {
        Kaim.CPath* cptrPath = path.m_Path;

        // All four wrappers are dereferenced before the call, so none may be null. The bot is
        // passed as its base Kaim.CEntity pointer, and the computed path is returned through
        // path's native object.
        byte cRet = Module1.Astar(
            m_SpatialGraph,
            cptrPath,
            start.m_Vertex,
            dest.m_Vertex,
            (Kaim.CEntity*)bot.m_kyEntity);

        // Per the header, a nonzero byte means a path was found.
        return (cRet != 0);
    }
    #endregion

}
#endregion
}
