using System;

namespace ScriptingSystem
{
/// <summary>
/// CLASS: MKynapsePath
/// </summary>
public class MKynapsePath
{
	internal bool bDelete = false;
	internal unsafe Kaim.CPath* m_Path = null;

	#region Constructor / Destructor

	////////////////////////////////////////////////////////////////////////////////
	// Name   : MKynapsePath
	// Purpose: Construct a Kynapse Path class
	// Input  :
	//		path: Unmanaged Kynapse Path pointer
	// Output : ¯
	internal unsafe MKynapsePath(Kaim.CPath* path)
	{
		m_Path = path;
		bDelete = false;
	}
	#endregion

	#region Interface

	////////////////////////////////////////////////////////////////////////////////
	// Name   : SetSize
	// Purpose: Construct and alloc the path
	// Input  : size
	// Output : ¯
	public unsafe void SetSize(UInt32 size)
	{
        // Allocation happens natively. Afterwards GetSize reads the capacity at offset 28, while
        // GetCount reads the points in use at offset 8.
        Module1.SetSize(m_Path, size);
	}

	////////////////////////////////////////////////////////////////////////////////
	// Name   : Clear
	// Purpose: Clear all data from path
	// Input  : ¯
	// Output : ¯
	public unsafe void Clear()
	{
        // Only the point count (offset 8) and the additional distance (offset 36) are zeroed. The
        // buffer from SetSize stays allocated, so GetSize does not change.
        Kaim.CPath* data = m_Path;

		*(int*)((IntPtr)data + 8) = 0;
		*(float*)((IntPtr)data + 36) = 0;
	}

	////////////////////////////////////////////////////////////////////////////////
	// Name   : GetSpatialGraph
	// Purpose: Get spatial graph which the path is consider on
	// Input  : ¯
	// Output : SpatialGraph
	public unsafe MKynapseSpatialGraph GetSpatialGraph()
	{
        // The graph pointer is at offset 4, as for edges, and a null pointer gives null.
        Kaim.CSpatialGraph* graph = (Kaim.CSpatialGraph*)(*(int*)((IntPtr)m_Path + 4));
		if (graph != null)
			return new MKynapseSpatialGraph(graph);
		else
			return null;
	}

	////////////////////////////////////////////////////////////////////////////////
	// Name   : GetCount
	// Purpose: Get number of point the path contain
	// Input  : ¯
	// Output : GetCount
	public unsafe UInt32 GetCount()
	{
		// The count is a signed int read as uint, and Clear sets it to 0.
		return (UInt32)(*(int*)((IntPtr)m_Path + 8));
	}

	////////////////////////////////////////////////////////////////////////////////
	// Name   : GetSize
	// Purpose: Get the size of the path has been allocated
	// Input  : ¯
	// Output : Size
	public unsafe UInt32 GetSize()
	{
		return (UInt32)(*(int*)((IntPtr)m_Path + 28));
	}

	////////////////////////////////////////////////////////////////////////////////
	// Name   : IsTooShort
	// Purpose: Check the path is too short
	// Input  : ¯
	// Output : TooShort
	public unsafe bool IsTooShort()
	{
        // This is a single flag byte at offset 32, where any nonzero value means true.
        byte cRet = *(byte*)((IntPtr)m_Path + 32);
        return (cRet != 0);
	}

	////////////////////////////////////////////////////////////////////////////////
	// Name   : GetAdditionalDistance
	// Purpose: Get the length between the destination start pos was project on the graph and is target
	// Input  : ¯
	// Output : Length
	public unsafe float GetAdditionalDistance()
	{
        // This is the same float that Clear resets to 0.
        return *(float*)((IntPtr)m_Path + 36);
	}

	////////////////////////////////////////////////////////////////////////////////
	// Name   : DrawPath
	// Purpose: Draw path
	// Input  : ¯
	// Output : ¯
	public unsafe void DrawPath()
	{
        Module1.DrawPath(m_Path);
	}
	#endregion


}
}
