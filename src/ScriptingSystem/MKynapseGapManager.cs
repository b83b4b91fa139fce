using System;

namespace ScriptingSystem
{
#region Gap
////////////////////////////////////////////////////////////////////////////////
// MKynapseGap
////////////////////////////////////////////////////////////////////////////////
public class MKynapseGap
{
	/// <summary>
	/// This class only reads the native gap at fixed byte offsets: begin at 4, end at 8, TTI at 12
	/// and the inner flag at 20.
	/// </summary>
	internal unsafe Kaim.CGap* m_Gap;

	#region Constructor
	////////////////////////////////////////////////////////////////////////////////
	// Name   : MKynapseGap
	// Purpose: Construct a Kynapse Gap class
	// Input  :
	//		gap: Unmanaged Kynapse Gap pointer
	// Output : ¯
	internal unsafe MKynapseGap(Kaim.CGap* gap)
	{
		m_Gap = gap;
	}
	#endregion

	#region Interface
	////////////////////////////////////////////////////////////////////////////////
	// Name   : GetBegin
	// Purpose: Get Gap begin
	// Input  :
	// Output : float
	public unsafe float GetBegin()
	{
		return *(float*)((IntPtr)m_Gap + 4);
	}

	////////////////////////////////////////////////////////////////////////////////
	// Name   : GetEnd
	// Purpose: Get Gap end
	// Input  :
	// Output : float
	public unsafe float GetEnd()
	{
		return *(float*)((IntPtr)m_Gap + 8);
	}

	////////////////////////////////////////////////////////////////////////////////
	// Name   : GetTTI
	// Purpose: TTI of this gap
	// Input  :
	// Output : float
	public unsafe float GetTTI()
	{
		return *(float*)((IntPtr)m_Gap + 12);
	}

	////////////////////////////////////////////////////////////////////////////////
	// Name   : IsInnerGap
	// Purpose: Is inner gap
	// Input  :
	// Output : bool
	public unsafe bool IsInnerGap()
	{
		byte _cret = *(byte*)((IntPtr)m_Gap + 20);
		// Any nonzero byte counts as true.
		return (_cret != 0);
	}
	#endregion

}
#endregion

#region GapManager
////////////////////////////////////////////////////////////////////////////////
// MKynapseGapManager :
////////////////////////////////////////////////////////////////////////////////
public class MKynapseGapManager : MKynapseWorldService
{
	#region Constructor
	////////////////////////////////////////////////////////////////////////////////
	// Name   : MKynapseGapManager
	// Purpose: Construct a Kynapse Gap manager class
	// Input  :
	//		service: Unmanaged Kynapse Gap Manager service pointer
	// Output : ¯
	internal unsafe MKynapseGapManager(Kaim.CWorldService* service)
	{
		// The pointer is stored as given. Every method below reinterprets it as a CGapManager, so
		// it must point at one.
		m_kyService = service;
	}
	#endregion

	#region Gap Update
	////////////////////////////////////////////////////////////////////////////////
	// Name   : Reset
	// Purpose: Reset the list of available gaps
	// Input  :
	//		a: 
	//      b:
	//		tti: 
	// Output : ¯
	public unsafe void Reset(float a, float b, float tti)
	{
		// The arguments are forwarded unchanged, and this wrapper does no range check on a, b or
		// tti.
		Module1.Reset((Kaim.CGapManager*)m_kyService, a, b, tti);
	}

	////////////////////////////////////////////////////////////////////////////////
	// Name   : AddGap
	// Purpose: Add a new gap to the list
	// Input  : gap
	// Output : bool
	public unsafe bool AddGap(MKynapseGap gap)
	{
		// The native call returns a byte, and any nonzero value maps to true. The gap wrapper must
		// not be null, since m_Gap is read before the call.
		byte cRet = Module1.AddGap((Kaim.CGapManager*)m_kyService, gap.m_Gap);
		return (cRet != 0);
	}
	#endregion

	#region Retrieving Gap Data
	////////////////////////////////////////////////////////////////////////////////
	// Name   : GetMinTTI
	// Purpose: Get mini TTI
	// Input  :
	// Output : float
	public unsafe float GetMinTTI()
	{
		// Min and max TTI are adjacent floats at offsets 16 and 20 of the manager, read fresh on
		// each call.
		return *(float*)((IntPtr)m_kyService + 16);
	}

	////////////////////////////////////////////////////////////////////////////////
	// Name   : GetMaxTTI
	// Purpose: Get max TTI
	// Input  :
	// Output : float
	public unsafe float GetMaxTTI()
	{
		return *(float*)((IntPtr)m_kyService + 20);
	}
	#endregion
}
#endregion
}
