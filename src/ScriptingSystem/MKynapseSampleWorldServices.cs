using System;

namespace ScriptingSystem
{
#region Matching Classes

//////////////////////////////////////////////
// MKynapseGraphMap
//////////////////////////////////////////////
public class MKynapseGraphMap
{
    /// <summary>
    /// The graph map is accessed by raw offsets: the graph pointer at 132, the path-object flag at
    /// 136 and the data count at 268.
    /// </summary>
    internal unsafe Kaim.CGraphManager.CGraphMap* m_GraphMap = null;
    #region Constructor
    ////////////////////////////////////////////////////////////////////////////////
    // Name   : MKynapseGraphMap
    // Purpose: Construct a Kynapse graphMap class
    // Input  :
    //		graphMap: Unmanaged Kynapse MKynapseGraphMap pointer
    // Output : ¯
    internal unsafe MKynapseGraphMap(Kaim.CGraphManager.CGraphMap* graphMap)
    {
        m_GraphMap = graphMap;
    }
    #endregion

    #region Interface
    ////////////////////////////////////////////////////////////////////////////////
    // Name   : Graph
    // Purpose:  Set/get the graph of this map
    // Input  :
    //		value: SpatialGraph
    // Output : SpatialGraph
    public unsafe MKynapseSpatialGraph Graph
    {
        get
        {
            // A null graph pointer gives null, and each get builds a new wrapper.
            Kaim.CSpatialGraph* graph = (Kaim.CSpatialGraph*)(*(int*)((IntPtr)m_GraphMap + 132));
            if (graph != null)
                return new MKynapseSpatialGraph(graph);
            return null;
        }
        // The setter needs a non-null value, since value.m_SpatialGraph is read, so this property
        // cannot clear the slot to null.
        set
        {
            *(int*)((IntPtr)m_GraphMap + 132) = (int)value.m_SpatialGraph;
        }
    }

    ////////////////////////////////////////////////////////////////////////////////
    // Name   : UpdtateWithPathObjects
    // Purpose:  Set/get whether the graph update uses path objects
    // Input  :
    //		update: bool
    // Output : bool
    public unsafe bool UpdtateWithPathObjects
    {
        // The setter writes one byte, and the getter treats any nonzero byte as true.
        set
        {
            *(bool*)((IntPtr)m_GraphMap + 136) = value;
        }
        get
        {
            byte cRet = *(byte*)((IntPtr)m_GraphMap + 136);
            return (cRet != 0);
        }
    }

    ////////////////////////////////////////////////////////////////////////////////
    // Name   : GraphDataCount
    // Purpose:  Set/get graph data count
    // Input  :
    //		count: int
    // Output : int
    public unsafe uint GraphDataCount
    {
        // The count is stored as a signed int and read back through a uint cast, so large values
        // survive the round trip. For example, 3000000000 is stored as -1294967296 and reads back
        // as 3000000000.
        set
        {
            *(int*)((IntPtr)m_GraphMap + 268) = (int)value;
        }
        get
        {
            return (uint)(*(int*)((IntPtr)m_GraphMap + 268));
        }
    }
    #endregion
}
#endregion
}
