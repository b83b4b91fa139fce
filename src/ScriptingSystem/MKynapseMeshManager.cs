namespace ScriptingSystem
{
#region LocalMap

////////////////////////////////////////////////////////////////////////////////
// MKynapseLocalMap
////////////////////////////////////////////////////////////////////////////////
public class MKynapseLocalMap
{
    /// <summary>
    /// This class only holds the native pointer and exposes no members. Nothing in it frees the
    /// map.
    /// </summary>
    internal unsafe Kaim.CAiMesh.CLocalMap* m_LocalMap;

    #region Constructor
    ////////////////////////////////////////////////////////////////////////////////
    // Name   : MKynapseLocalMap
    // Purpose: Construct a Kynapse LocalMap class
    // Input  :
    //		map: Unmanaged Kynapse LocalMap pointer
    // Output : ¯
    internal unsafe MKynapseLocalMap(Kaim.CAiMesh.CLocalMap* map)
    {
        m_LocalMap = map;
    }
    #endregion
}
#endregion

#region AiMesh
////////////////////////////////////////////////////////////////////////////////
// MKynapseAIMesh
////////////////////////////////////////////////////////////////////////////////
public class MKynapseAIMesh
{
	/// <summary>
	/// This is a pointer holder with no operations, and nothing in this class frees the mesh.
	/// </summary>
	internal unsafe Kaim.CAiMesh* m_AiMesh;
	#region Constructor
	////////////////////////////////////////////////////////////////////////////////
	// Name   : MKynapseAIMesh
	// Purpose: Construct a Kynapse AIMesh class
	// Input  :
	//		mesh: Unmanaged Kynapse AIMesh pointer
	// Output : ¯
	internal unsafe MKynapseAIMesh(Kaim.CAiMesh* mesh)
	{
		m_AiMesh = mesh;
	}
	#endregion
}
#endregion

#region MeshManager
////////////////////////////////////////////////////////////////////////////////
// MKynapseMeshManager :
// World service for building and exploiting local and dynamic maps
////////////////////////////////////////////////////////////////////////////////
public class MKynapseMeshManager : MKynapseWorldService
{
	#region Constructor
	////////////////////////////////////////////////////////////////////////////////
	// Name   : MKynapseMeshManager
	// Purpose: Construct a Kynapse Mesh manager class
	// Input  :
	//		service: Unmanaged Kynapse Mesh Manager service pointer
	// Output : ¯
	internal unsafe MKynapseMeshManager(Kaim.CWorldService* service)
	{
		// The pointer is kept in the inherited m_kyService, and this class adds no members beyond
		// those of MKynapseWorldService.
		m_kyService = service;
	}
	#endregion
}
#endregion
}
