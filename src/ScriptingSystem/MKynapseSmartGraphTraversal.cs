using System;

namespace ScriptingSystem
{
#region Matching Classes

//////////////////////////////////////////////
// MKynapseSmartGraphTraversal
//////////////////////////////////////////////
public class MKynapseSmartGraphTraversal
{
	/// <summary>
	/// The pointer comes from MKynapseGraphManager.GetTraversal and goes back through
	/// ReleaseTraversal. This class never frees it.
	/// </summary>
	internal unsafe Kaim.CSmartGraphTraversal* m_SmartGraph;

	#region Constructor
	////////////////////////////////////////////////////////////////////////////////
	// Name   : MKynapseSmartGraphTraversal
	// Purpose: Construct a Kynapse smart graph traversal class
	// Input  :
	//		graph: Unmanaged Kynapse CSmartGraphTraversal pointer
	// Output : ¯
	internal unsafe MKynapseSmartGraphTraversal(Kaim.CSmartGraphTraversal* graph)
	{
		m_SmartGraph = graph;
	}
	#endregion

	#region Interface

	////////////////////////////////////////////////////////////////////////////////
	// Name   : SetTimeSlicingConfig
	// Purpose: Set traversal time slincing activity config
	// Input  :
	//		aperiodicTaskId: 
	// Output : ¯
	public unsafe void SetTimeSlicingConfig(uint aperiodicTaskId)
	{
		// The uint id is cast to int, so ids above int.MaxValue reach the native call as negative
		// numbers.
		Module1.SetTimeSlicingConfig(m_SmartGraph, (int)aperiodicTaskId);
	}

	////////////////////////////////////////////////////////////////////////////////
	// Name   : IsProcessOver
	// Purpose: Is user-provider process request over
	// Input  :
	// Output : bool
	public unsafe bool IsProcessOver()
	{
		// The byte at offset 12 is read on every call, so polling this method sees the current
		// native state.
		byte cRet = *(byte*)((IntPtr)m_SmartGraph + 12);
		return (cRet != 0);
	}

	#endregion
}
#endregion
}
