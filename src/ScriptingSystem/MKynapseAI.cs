using System.Windows.Forms;

namespace ScriptingSystem
{
/// <summary>
/// Basic Kynapse interface to control an instance of engine.
/// </summary>
public partial class MKynapseAI
{
	#region Static Interface

	/// <summary>
	/// World update.
	/// </summary>
	/// <param name="deltaTime">Duration time in seconds from the last call</param>
	public static unsafe void Update(float deltaTime)
	{
        // Every static call here passes the handle from IA() to CAi, so the native world has to
        // exist before any of them is used.
        CAi.Update(IA(), deltaTime);
    }

	/// <summary>
	/// It flushes all the SDK outputs.
	/// </summary>
	public static unsafe void ResetWorld()
	{
        CAi.Reset(IA());
    }

	/// <summary>
	/// Free the entire AI world, all entities, grids, and entries in the
	/// management accessors.
	/// </summary>
	public static unsafe void DestroyWorld()
	{
        CAi.Delete(IA());
    }
	
	/// <summary>
	/// Check to see that the Kynapse is loaded
	/// </summary>
	public static unsafe bool IsWorldLoaded()
	{
		// This only tests the stored pointer for null and does not query the SDK.
		return (gptheKynapseAI != null);
	}

	/// <summary>
	/// Add an entity to the plugin
	/// </summary>
	/// <param name="entity">Entity to add</param>
	public static unsafe void AddEntity(MKynapseEntity entity)
	{
		KynapseEntity* kyEntity = entity.m_kyEntity;
        // Entities are handed over as their base Kaim.CEntity pointer, so characters and path
        // objects share one registration call.
        CAi.AddEntity(IA(), (Kaim.CEntity*)kyEntity);
	}

	/// <summary>
	/// Add a path object to the plugin
	/// </summary>
	public static unsafe void AddPathObject(MKynapsePathObject pathObject)
	{
        // Path objects go through the same AddEntity call as characters, which is why
        // RemovePathObject uses RemoveEntity.
        CAi.AddEntity(IA(), (Kaim.CEntity*)pathObject.m_PathObject);
	}

	/// <summary>
	/// Remove an entity from the plugin
	/// </summary>
	/// <param name="entity">Entity to remove</param>
	/// <param name="destroy">Do you want to destroy it</param>
	public static unsafe void RemoveEntity(MKynapseEntity entity, bool destroy)
	{
		KynapseEntity* kyEntity = entity.m_kyEntity;
        // The destroy flag is forwarded to CAi.RemoveEntity unchanged.
        CAi.RemoveEntity(IA(), (Kaim.CEntity*)kyEntity, destroy);
	}

	/// <summary>
	/// Remove a path object from the plugin
	/// </summary>
	/// <param name="destroy">Do you want to destroy it</param>
	public static unsafe void RemovePathObject(MKynapsePathObject pathObject, bool destroy)
	{
        CAi.RemoveEntity(IA(), (Kaim.CEntity*)pathObject.m_PathObject, destroy);
	}

	/// <summary>
	/// Get the default collision mask
	/// </summary>
	public static uint GetDefaultCharacterMask()
	{
		return ms_charDefaultMask;
	}

	public static uint GetDefaultMask()
	{
		// This always returns zero, unlike GetDefaultCharacterMask, which returns
		// ms_charDefaultMask.
		return 0;
	}

	/// <summary>
	/// Render all the debug informations on the plugin
	/// </summary>
	public static unsafe void RenderDebugInfo()
	{
        CAi.Display(IA());
	}
	/// <summary>
	/// Both accessors go to the native flag on every use, and nothing is cached on the managed
	/// side.
	/// </summary>
	public static unsafe bool ShowDebugInfo
	{
        get { return CAi.ShowDebugInfo(IA()); }
        set { CAi.SetShowDebugInfo(IA(), value); }
	}

	/// <summary>
	/// Set the default world used
	/// </summary>
	public static unsafe void SetCollisionWorld(MWorld world)
	{
        World* w = world.m_world;
        CAi.SetWorld(IA(), w);
	}

	/// <summary>
	/// Stop the graph display.
	/// </summary>
	public static unsafe void HideGraph()
	{
        CAi.HideGraph(IA());
	}
	#endregion
}
}
