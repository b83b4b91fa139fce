using System;

namespace ScriptingSystem
{
#region Volume

/// <summary>
/// CLASS: MKynapseVolume
/// </summary>
public class MKynapseVolume
{
	/// <summary>
	/// The base constructor clears this flag, and each shape constructor below sets it after
	/// allocating the native memory itself.
	/// </summary>
	internal bool bDeletePointer = false;
	internal unsafe Kaim.CVolume* m_Volume;

	/// <summary>
	/// This wraps an existing native volume and leaves the flag false.
	/// </summary>
	internal unsafe MKynapseVolume(Kaim.CVolume* volume)
	{
		m_Volume = volume;
		bDeletePointer = false;
	}
}
#endregion

#region Volume

/// <summary>
/// CLASS: MKynapseCylinder
/// </summary>
public class MKynapseCylinder : MKynapseVolume
{
	/// <summary>
	/// It allocates 32 raw bytes and runs the native cylinder constructor on them. The setters
	/// write V1 at 4, V2 at 16 and the radius at 28, so 28 + 4 = 32 fills the block exactly. Any
	/// change to an offset must keep the allocation size in step.
	/// </summary>
	public unsafe MKynapseCylinder() : base(Kyap.CCylinder_Constructor((Kaim.CVolume*)Module1.@new(32)))
	{
		// This must come after the base constructor, because that constructor resets the flag to
		// false.
		bDeletePointer = true;
	}

	public unsafe MVector V1
	{
		set
		{
            // Three floats are copied at +0, +4 and +8 from the vector's native storage, so later
            // changes to value do not reach the volume. V1 has no getter.
            Kaim.CVector* dest = (Kaim.CVector*)((IntPtr)m_Volume + 4);
			Vector* src = value.m_vector;

			*(float*)dest = *(float*)src;
			*(float*)((IntPtr)dest + 4) = *(float*)((IntPtr)src + 4);
			*(float*)((IntPtr)dest + 8) = *(float*)((IntPtr)src + 8);
		}
	}

	public unsafe MVector V2
	{
		set
		{
            // The second endpoint follows the first: 4 + 12 = 16.
            Kaim.CVector* dest = (Kaim.CVector*)((IntPtr)m_Volume + 16);
			Vector* src = value.m_vector;

			*(float*)dest = *(float*)src;
			*(float*)((IntPtr)dest + 4) = *(float*)((IntPtr)src + 4);
			*(float*)((IntPtr)dest + 8) = *(float*)((IntPtr)src + 8);
		}
	}

	public unsafe float Radius
	{
		get
		{
			// The radius lies right after V2: 16 + 12 = 28.
			return *(float*)((IntPtr)m_Volume + 28);
		}
		set
		{
			*(float*)((IntPtr)m_Volume + 28) = value;
		}
	}
}
#endregion

#region Volume

/// <summary>
/// CLASS: MKynapseSphere
/// </summary>
public class MKynapseSphere : MKynapseVolume
{
	/// <summary>
	/// It allocates 20 bytes: the center at offsets 4 to 15 and the radius at 16 to 19. Offsets and
	/// allocation size must stay in step.
	/// </summary>
	public unsafe MKynapseSphere() : base(Kyap.CSphere_Constructor((Kaim.CVolume*)Module1.@new(20)))
	{
		// The base constructor has already cleared the flag, so it is set here afterwards.
		bDeletePointer = true;
	}

	public unsafe MVector Center
	{
		set
		{
            // Three floats are copied, so the sphere keeps no link to the managed vector. This
            // setter is write-only.
            Kaim.CVector* dest = (Kaim.CVector*)((IntPtr)m_Volume + 4);
			Vector* src = value.m_vector;

			*(float*)dest = *(float*)src;
			*(float*)((IntPtr)dest + 4) = *(float*)((IntPtr)src + 4);
			*(float*)((IntPtr)dest + 8) = *(float*)((IntPtr)src + 8);
		}
	}

	public unsafe float Radius
	{
		get
		{
			return *(float*)((IntPtr)m_Volume + 16);
		}
		set
		{
			*(float*)((IntPtr)m_Volume + 16) = value;
		}
	}
}
#endregion

#region Volume

/// <summary>
/// CLASS: MKynapseBox
/// </summary>
public class MKynapseBox : MKynapseVolume
{
	/// <summary>
	/// It allocates 100 bytes: eight 12-byte vectors starting at offset 4 (X, Y, Z, Center, I, J,
	/// K, O), so 4 + 8 × 12 = 100. Adding a field means growing this size.
	/// </summary>
	public unsafe MKynapseBox() : base(Kyap.CBox_Constructor((Kaim.CVolume*)Module1.@new(100)))
	{
		// The base constructor has already cleared the flag, so it is set here afterwards.
		bDeletePointer = true;
	}

	/// <summary>
	/// Each box setter copies three floats into its 12-byte slot. None of them has a getter, and
	/// nothing here checks that the vectors agree with each other.
	/// </summary>
	public unsafe MVector X
	{
		set
		{
            Kaim.CVector* dest = (Kaim.CVector*)((IntPtr)m_Volume + 4);
			Vector* src = value.m_vector;

			*(float*)dest = *(float*)src;
			*(float*)((IntPtr)dest + 4) = *(float*)((IntPtr)src + 4);
			*(float*)((IntPtr)dest + 8) = *(float*)((IntPtr)src + 8);
		}
	}

	public unsafe MVector Y
	{
		set
		{
            Kaim.CVector* dest = (Kaim.CVector*)((IntPtr)m_Volume + 16);
			Vector* src = value.m_vector;

			*(float*)dest = *(float*)src;
			*(float*)((IntPtr)dest + 4) = *(float*)((IntPtr)src + 4);
			*(float*)((IntPtr)dest + 8) = *(float*)((IntPtr)src + 8);
		}
	}

	public unsafe MVector Z
	{
		set
		{
            Kaim.CVector* dest = (Kaim.CVector*)((IntPtr)m_Volume + 28);
			Vector* src = value.m_vector;

			*(float*)dest = *(float*)src;
			*(float*)((IntPtr)dest + 4) = *(float*)((IntPtr)src + 4);
			*(float*)((IntPtr)dest + 8) = *(float*)((IntPtr)src + 8);
		}
	}

	public unsafe MVector Center
	{
		set
		{
            // The center lies at 40, after X, Y and Z at 4, 16 and 28.
            Kaim.CVector* dest = (Kaim.CVector*)((IntPtr)m_Volume + 40);
			Vector* src = value.m_vector;

			*(float*)dest = *(float*)src;
			*(float*)((IntPtr)dest + 4) = *(float*)((IntPtr)src + 4);
			*(float*)((IntPtr)dest + 8) = *(float*)((IntPtr)src + 8);
		}
	}

	public unsafe MVector I
	{
		set
		{
            Kaim.CVector* dest = (Kaim.CVector*)((IntPtr)m_Volume + 52);
			Vector* src = value.m_vector;

			*(float*)dest = *(float*)src;
			*(float*)((IntPtr)dest + 4) = *(float*)((IntPtr)src + 4);
			*(float*)((IntPtr)dest + 8) = *(float*)((IntPtr)src + 8);
		}
	}

	public unsafe MVector J
	{
		set
		{
            Kaim.CVector* dest = (Kaim.CVector*)((IntPtr)m_Volume + 64);
			Vector* src = value.m_vector;

			*(float*)dest = *(float*)src;
			*(float*)((IntPtr)dest + 4) = *(float*)((IntPtr)src + 4);
			*(float*)((IntPtr)dest + 8) = *(float*)((IntPtr)src + 8);
		}
	}

	public unsafe MVector K
	{
		set
		{
            Kaim.CVector* dest = (Kaim.CVector*)((IntPtr)m_Volume + 76);
			Vector* src = value.m_vector;

			*(float*)dest = *(float*)src;
			*(float*)((IntPtr)dest + 4) = *(float*)((IntPtr)src + 4);
			*(float*)((IntPtr)dest + 8) = *(float*)((IntPtr)src + 8);
		}
	}

	public unsafe MVector O
	{
		set
		{
            // O is the last slot, 88 + 12 = 100, which ends the allocation exactly.
            Kaim.CVector* dest = (Kaim.CVector*)((IntPtr)m_Volume + 88);
			Vector* src = value.m_vector;

			*(float*)dest = *(float*)src;
			*(float*)((IntPtr)dest + 4) = *(float*)((IntPtr)src + 4);
			*(float*)((IntPtr)dest + 8) = *(float*)((IntPtr)src + 8);
		}
	}
}
#endregion

#region Volume

/// <summary>
/// CLASS: MKynapseAABox
/// </summary>
public class MKynapseAABox : MKynapseVolume
{
	/// <summary>
	/// It allocates 28 bytes: Min at 4 and Max at 16, and 16 + 12 = 28.
	/// </summary>
	public unsafe MKynapseAABox() : base(Kyap.CAABox_Constructor((Kaim.CVolume*)Module1.@new(28)))
	{
		bDeletePointer = true;
	}

	/// <summary>
	/// Min and Max are copied independently, and this code does not check that Min is below Max.
	/// </summary>
	public unsafe MVector Min
	{
		set
		{
            Kaim.CVector* dest = (Kaim.CVector*)((IntPtr)m_Volume + 4);
			Vector* src = value.m_vector;

			*(float*)dest = *(float*)src;
			*(float*)((IntPtr)dest + 4) = *(float*)((IntPtr)src + 4);
			*(float*)((IntPtr)dest + 8) = *(float*)((IntPtr)src + 8);
		}
	}

	public unsafe MVector Max
	{
		set
		{
            Kaim.CVector* dest = (Kaim.CVector*)((IntPtr)m_Volume + 16);
			Vector* src = value.m_vector;

			*(float*)dest = *(float*)src;
			*(float*)((IntPtr)dest + 4) = *(float*)((IntPtr)src + 4);
			*(float*)((IntPtr)dest + 8) = *(float*)((IntPtr)src + 8);
		}
	}
}
#endregion

#region MapMeshBuilder

/// <summary>
/// Every member reads or writes the native builder at fixed byte offsets. Status flags are single
/// bytes where nonzero means true, and progress and area values are floats.
/// </summary>
public class MKynapseMapBuilder : MKynapseWorldService
{
	#region Constructor
	////////////////////////////////////////////////////////////////////////////////
	// Name   : MKynapseMapBuilder
	// Purpose: Construct a Kynapse Map builder class
	// Input  :
	//		service: Unmanaged Kynapse Map builder service pointer
	// Output : ¯
	internal unsafe MKynapseMapBuilder(Kaim.CWorldService* service)
	{
		m_kyService = service;
	}
	#endregion

	#region Retrieving Map Datas
	////////////////////////////////////////////////////////////////////////////////
	// Name   : IsExplorationCompleted
	// Purpose: Retrieve information about exploration progress
	// Input  :
	// Output : bool
	public unsafe bool IsExplorationCompleted()
	{
		// Flags and their progress values are not laid out in matching pairs. Painting's flag at
		// 1837 comes before its progress at 1840, while the collision flag at 1880 comes after its
		// progress at 1876.
		byte cRet = *(byte*)((IntPtr)m_kyService + 1836);
		return (cRet != 0);
	}

	////////////////////////////////////////////////////////////////////////////////
	// Name   : GetCoveredArea
	// Purpose: Get covered area
	// Input  :
	// Output : float
	public unsafe float GetCoveredArea()
	{
		return *(float*)((IntPtr)m_kyService + 1856);
	}

	////////////////////////////////////////////////////////////////////////////////
	// Name   : IsCollisionWorldPreProcessingCompleted
	// Purpose: Is collision world pre-processing completed
	// Input  : 
	// Output : bool
	public unsafe bool IsCollisionWorldPreProcessingCompleted()
	{
		byte cRet = *(byte*)((IntPtr)m_kyService + 1880);
		return (cRet != 0);
	}

	////////////////////////////////////////////////////////////////////////////////
	// Name   : GetPreProcessCollisionWorldProgress 
	// Purpose: Get collision world pre-processing progress
	// Input  : 
	// Output : float
	public unsafe float GetPreProcessCollisionWorldProgress()
	{
		return *(float*)((IntPtr)m_kyService + 1876);
	}

	////////////////////////////////////////////////////////////////////////////////
	// Name   : IsPaintingCompleted
	// Purpose: Is painting completed
	// Input  : 
	// Output : bool
	public unsafe bool IsPaintingCompleted()
	{
		byte cRet = *(byte*)((IntPtr)m_kyService + 1837);
		return (cRet != 0);
	}

	////////////////////////////////////////////////////////////////////////////////
	// Name   : GetPaintingProgress 
	// Purpose: Get painting progress
	// Input  : 
	// Output : float
	public unsafe float GetPaintingProgress()
	{
		return *(float*)((IntPtr)m_kyService + 1840);
	}

	////////////////////////////////////////////////////////////////////////////////
	// Name   : IsObstaclesCompleted
	// Purpose: Is obstacles processing completed
	// Input  : 
	// Output : bool
	public unsafe bool IsObstaclesCompleted()
	{
		byte cRet = *(byte*)((IntPtr)m_kyService + 1844);
		return (cRet != 0);
	}

	////////////////////////////////////////////////////////////////////////////////
	// Name   : GetObstaclesProgress 
	// Purpose: Get obstacles progress
	// Input  : 
	// Output : float
	public unsafe float GetObstaclesProgress()
	{
		return *(float*)((IntPtr)m_kyService + 1848);
	}

	////////////////////////////////////////////////////////////////////////////////
	// Name   : IsGraphGenCompleted
	// Purpose: Is graph generation completed
	// Input  : 
	// Output : bool
	public unsafe bool IsGraphGenCompleted()
	{
		byte cRet = *(byte*)((IntPtr)m_kyService + 1852);
		return (cRet != 0);
	}

	////////////////////////////////////////////////////////////////////////////////
	// Name   : GetGraphArea
	// Purpose: Get graph area
	// Input  : 
	// Output : float
	public unsafe float GetGraphArea()
	{
		return *(float*)((IntPtr)m_kyService + 1860);
	}

	////////////////////////////////////////////////////////////////////////////////
	// Name   : GetGraphConnectionRate
	// Purpose: Get graph connection rate
	// Input  : 
	// Output : float
	public unsafe float GetGraphConnectionRate()
	{
		return *(float*)((IntPtr)m_kyService + 1872);
	}

	////////////////////////////////////////////////////////////////////////////////
	// Name   : GetVertexCompression
	// Purpose: Get vertex compression
	// Input  : 
	// Output : float
	public unsafe float GetVertexCompression()
	{
		return *(float*)((IntPtr)m_kyService + 1864);
	}

	////////////////////////////////////////////////////////////////////////////////
	// Name   : GetEdgeCompression
	// Purpose: Get edge compression
	// Input  : 
	// Output : float
	public unsafe float GetEdgeCompression()
	{
		return *(float*)((IntPtr)m_kyService + 1868);
	}

	////////////////////////////////////////////////////////////////////////////////
	// Name   : GetVertexCount
	// Purpose: Retrieve number of vertex create by the builder
	// Input  :
	// Output : uint
	public unsafe uint GetVertexCount()
	{
		// The vertex count at 1544 and the value at 1572 returned by GetVertexEdge are signed ints
		// read as uint.
		return (uint)(*(int*)((IntPtr)m_kyService + 1544));
	}

	////////////////////////////////////////////////////////////////////////////////
	// Name   : GetVertexEdge
	// Purpose: Retrieve number of edge create by the builder
	// Input  :
	// Output : uint
	public unsafe uint GetVertexEdge()
	{
		return (uint)(*(int*)((IntPtr)m_kyService + 1572));
	}

	////////////////////////////////////////////////////////////////////////////////
	// Name   : GetError
	// Purpose: Get error
	// Input  :
	// Output : bool
	public unsafe bool GetError()
	{
		byte cRet = *(byte*)((IntPtr)m_kyService + 1936);
		return (cRet != 0);
	}

	////////////////////////////////////////////////////////////////////////////////
	// Name   : GetLicenseStatus
	// Purpose: Get LicenseStatus
	// Input  :
	// Output : bool
	public unsafe bool GetLicenseStatus()
	{
		byte cRet = *(byte*)((IntPtr)m_kyService + 2100);
		return (cRet != 0);
	}

	////////////////////////////////////////////////////////////////////////////////
	// Name   : GetWorkingGraph
	// Purpose: Retreive working graph
	// Input  :
	// Output : SpatialGraph
	public unsafe MKynapseSpatialGraph GetWorkingGraph()
	{
		// The working graph is embedded in the service at offset 1524 rather than pointed to, so
		// this wraps the address itself without a dereference. The result is never null and is
		// only valid while the service exists.
		return new MKynapseSpatialGraph((Kaim.CSpatialGraph*)((IntPtr)m_kyService + 1524));
	}
	#endregion

	#region Feedbacks Management

	////////////////////////////////////////////////////////////////////////////////
	// Name   : SetDoExploration
	// Purpose: Set do exploration
	// Input  : doExploration
	// Output : ¯
	public unsafe void SetDoExploration(bool doExploration)
	{
		*(bool*)((IntPtr)m_kyService + 2080) = doExploration;
	}

	////////////////////////////////////////////////////////////////////////////////
	// Name   : GetDoExploration
	// Purpose: Get do exploration
	// Input  :
	// Output : bool
	public unsafe bool GetDoExploration()
	{
		// The feedback switches occupy consecutive bytes 2080 to 2086: exploration, analysis,
		// graph gen, render graph, render obstacles, points mode and render locally. Setters write
		// one byte, and getters treat nonzero as true.
		byte cRet = *(byte*)((IntPtr)m_kyService + 2080);
		return (cRet != 0);
	}

	////////////////////////////////////////////////////////////////////////////////
	// Name   : SetDoAnalysis
	// Purpose: Set do analysis
	// Input  : doAnalysis
	// Output : ¯
	public unsafe void SetDoAnalysis(bool doAnalysis)
	{
		*(bool*)((IntPtr)m_kyService + 2081) = doAnalysis;
	}

	////////////////////////////////////////////////////////////////////////////////
	// Name   : GetDoAnalysis
	// Purpose: Get do analysis
	// Input  :
	// Output : bool
	public unsafe bool GetDoAnalysis()
	{
		byte cRet = *(byte*)((IntPtr)m_kyService + 2081);
		return (cRet != 0);
	}

	////////////////////////////////////////////////////////////////////////////////
	// Name   : SetDoGraphGen
	// Purpose: Set do graph gen
	// Input  : doGraphGen
	// Output : ¯
	public unsafe void SetDoGraphGen(bool doGraphGen)
	{
		*(bool*)((IntPtr)m_kyService + 2082) = doGraphGen;
	}

	////////////////////////////////////////////////////////////////////////////////
	// Name   : GetDoGraphGen
	// Purpose: Get do graph gen
	// Input  :
	// Output : bool
	public unsafe bool GetDoGraphGen()
	{
		byte cRet = *(byte*)((IntPtr)m_kyService + 2082);
		return (cRet != 0);
	}

	////////////////////////////////////////////////////////////////////////////////
	// Name   : SetDoRenderGraph
	// Purpose: Set do render graph
	// Input  : doRenderGraph
	// Output : ¯
	public unsafe void SetDoRenderGraph(bool doRenderGraph)
	{
		*(bool*)((IntPtr)m_kyService + 2083) = doRenderGraph;
	}

	////////////////////////////////////////////////////////////////////////////////
	// Name   : GetDoRenderGraph
	// Purpose: Get do render graph
	// Input  :
	// Output : bool
	public unsafe bool GetDoRenderGraph()
	{
		byte cRet = *(byte*)((IntPtr)m_kyService + 2083);
		return (cRet != 0);
	}

	////////////////////////////////////////////////////////////////////////////////
	// Name   : SetDoRenderObstacles
	// Purpose: Set do render obstacles
	// Input  : doRenderObstacles
	// Output : ¯
	public unsafe void SetDoRenderObstacles(bool doRenderObstacles)
	{
		*(bool*)((IntPtr)m_kyService + 2084) = doRenderObstacles;
	}

	////////////////////////////////////////////////////////////////////////////////
	// Name   : GetDoRenderObstacles
	// Purpose: Get do render Obstacles
	// Input  :
	// Output : bool
	public unsafe bool GetDoRenderObstacles()
	{
		byte cRet = *(byte*)((IntPtr)m_kyService + 2084);
		return (cRet != 0);
	}

	////////////////////////////////////////////////////////////////////////////////
	// Name   : SetDoRenderPointsMode
	// Purpose: Set do render points mode
	// Input  : doRenderPointsMode
	// Output : ¯
	public unsafe void SetDoRenderPointsMode(sbyte doRenderPointsMode)
	{
		*(byte*)((IntPtr)m_kyService + 2085) = (byte)doRenderPointsMode;
	}

	////////////////////////////////////////////////////////////////////////////////
	// Name   : GetDoRenderPointsMode
	// Purpose: Get do render points mode
	// Input  :
	// Output : sbyte
	public unsafe sbyte GetDoRenderPointsMode()
	{
		// Points mode is a raw byte, not a flag. The setter stores the sbyte bit pattern and the
		// getter casts it back, so -1 is stored as 255 and reads back as -1.
		return (sbyte)(*(byte*)((IntPtr)m_kyService + 2085));
	}

	////////////////////////////////////////////////////////////////////////////////
	// Name   : SetDoRenderLocally
	// Purpose: Set do render locally
	// Input  : doRenderLocally
	// Output : ¯
	public unsafe void SetDoRenderLocally(bool doRenderLocally)
	{
		*(bool*)((IntPtr)m_kyService + 2086) = doRenderLocally;
	}

	////////////////////////////////////////////////////////////////////////////////
	// Name   : GetDoRenderLocally
	// Purpose: Get do render locally
	// Input  :
	// Output : bool
	public unsafe bool GetDoRenderLocally()
	{
		byte cRet = *(byte*)((IntPtr)m_kyService + 2086);
		return (cRet != 0);
	}
	#endregion
}
#endregion
}
