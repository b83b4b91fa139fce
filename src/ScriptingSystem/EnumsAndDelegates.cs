/*
 * Shared enums of the scripting layer, plus delegates for collision and GUI events and a marker
 * attribute.
 */
using System;
namespace ScriptingSystem
{
	// ActorDescType
	public enum MActorDescType
	{
		/// <summary>
		/// Explicit values 0 to 4.
		/// </summary>
		NX_ADT_SHAPELESS=0,
		NX_ADT_DEFAULT=1,
		NX_ADT_ALLOCATOR=2,
		NX_ADT_LIST=3,
		NX_ADT_POINTER=4
	}
	// Agent
	public enum MAgent
	{
		/// <summary>
		/// Implicit values count up from 0: ShootAgent 0, WanderAgent 1, GotoAgent 2,
		/// HideShootAgent 3.
		/// </summary>
		ShootAgent=0,
		WanderAgent,
		GotoAgent,
		HideShootAgent
	}

	// Attribute
	public enum MEntityAttribute
	{
		/// <summary>
		/// Implicit numbering from 0, so Length is 13.
		/// </summary>
		MaxSpeed=0,
		TeamSide,
		EyePosition,
		VisualAcuteness,
		Width,
		TorsoOrientation,
		CanFly,
		GunPosition,
		HeadDirection,
		Health,
		HearingAcuteness,
		Height,
		KneePosition,
		Length
	}

	// CellId
	public enum CellType
	{
		Normal=0,
		Blocked=1,
		CheckPos=2,
		Window=3,
		Antique=4,
		FightPos=5,
		HidePos=6,	
		/// <summary>
		/// Members without an initializer continue from HidePos: Blocked2 is 7 and Blocked8 is 13.
		/// </summary>
		Blocked2,
		Blocked3,
		Blocked4,
		Blocked5,	
		Blocked6,
		Blocked7,
		Blocked8
	}

	// EntityInfo
	public enum MEntityInfo
	{
		/// <summary>
		/// Implicit values 0 to 11. Every name but MemorizedEntityDynamicsEntityInfo matches an
		/// entity-info wrapper class once MKynapse is put in front.
		/// </summary>
		NearestSeenEnemyEntityInfo=0,
		SightEntityInfo,
		VisibilityEntityInfo,
		NearestReachableVertexEntityInfo,
		DistanceEntityInfo,
		MemorizedEntityDynamicsEntityInfo,
		HostilityEntityInfo,
		NearestEntityEntityInfo,
		NearestEnemyEntityInfo,
		NearestVisibleEntityEntityInfo,
		NearestVisibleEnemyEntityInfo,
		NearestSeenEntityEntityInfo
	}
	
	// ActionAttribute
	public enum MActionAttribute
	{
		/// <summary>
		/// Implicit values 0 to 10; the trailing comma after VerticalSpeed adds no member.
		/// </summary>
		Rotate = 0,
		Speed,
		Shoot,
		TorsoRotate,
		Acceleration,
		Active,
		Crouch,
		HeadRotate,
		Jump,
		Steering,
		VerticalSpeed,
	}
	
	//PathFinder
	public enum MBrainService
	{
		PathFinder=0
	}

	// CheckType
	public enum MCheckType
	{
		/// <summary>
		/// No initializers, so values run from CHECK_ACTORS at 0 to CHECK_ACTORS_BBOXES at 13.
		/// </summary>
		CHECK_ACTORS,
		CHECK_GEOMETRY,
		CHECK_EVERYTHING,
		CHECK_VISIBLE_GEOMETRY,
		CHECK_VISIBLE_ACTORS,
		CHECK_VISIBLE_ACTORS_UNFROZEN,
		CHECK_VISIBLE_EVERYTHING,
		CHECK_UNHIDDEN_EVERYTHING,
		CHECK_PASSABLE_EVERYTHING,
		CHECK_MATCHING_USER_COLLISIONFLAGS,
		CHECK_SELECTABLE_ACTORS,
		CHECK_PREFABS,
		CHECK_VISIBLE_PREFABS,
		CHECK_ACTORS_BBOXES,
	} 
	
	// NxCollisionFlag
	[Flags] 
	public enum COLLISION_FLAGS
	{
		/// <summary>
		/// Each flag is a distinct power of two so they combine under [Flags]: CF_MESH | CF_BBOX is
		/// 3.
		/// </summary>
		CF_MESH								 = 1,
		CF_BBOX								 = 2,
		CF_PASSABLE_BBOX				     = 4,
		CF_CORPSE							 = 8,
		CF_PREVENT_STEP_UP					 = 16,
		CF_WANT_WORLD_TOUCHED				 = 32,
		CF_IGNORE_TOUCHED					 = 64,
		CF_IGNORE_MESH_USE_BBOX				 = 128,
		CF_ALLOW_STUCK						 = 256,
		CF_RECEIVE_INCOMING_ACTOR_TOUCH		 = 512,
		CF_INCLUDE_RIGIDBODY_SIMULATION		 = 1024,
		CF_CCD                               = 2048
	} 

	// HorizontalAlignment
	public enum HorizontalAlignment
	{
		TF_LEFT		= 0,
		TF_CENTER	= 1,
		TF_RIGHT	= 2
	} 

	// VerticalAlignment (the text format's vertical flags beside HorizontalAlignment's)
	public enum VerticalAlignment
	{
		/// <summary>
		/// These values do not overlap the horizontal ones 0, 1 and 2, so one of each can be OR-ed:
		/// TF_CENTER | TF_VCENTER is 5.
		/// </summary>
		TF_TOP		= 0,
		TF_VCENTER	= 4,
		TF_BOTTOM	= 8
	} 

	// BlendMode
	public enum MBlendMode
	{
		/// <summary>
		/// With MBLEND_NONE at 0, each later member's implicit value equals the Direct3D 9 blend it
		/// names: MBLEND_ZERO is 1 and MBLEND_SRCALPHA is 5.
		/// </summary>
		MBLEND_NONE,
		MBLEND_ZERO,							/**< D3DBLEND_ZERO */
		MBLEND_ONE,							/**< D3DBLEND_ONE */
		MBLEND_SRCCOLOR,					/**< D3DBLEND_SRCCOLOR */
		MBLEND_INVSRCCOLOR,					/**< D3DBLEND_INVSRCCOLOR */
		MBLEND_SRCALPHA,					/**< D3DBLEND_SRCALPHA */
		MBLEND_INVSRCALPHA,					/**< D3DBLEND_INVSRCALPHA */
		MBLEND_DESTALPHA,					/**< D3DBLEND_DESTALPHA */
		MBLEND_INVDESTALPHA,				/**< D3DBLEND_INVDESTALPHA */
		MBLEND_DESTCOLOR,					/**< D3DBLEND_DESTCOLOR */
		MBLEND_INVDESTCOLOR,				/**< D3DBLEND_INVDESTCOLOR */
		MBLEND_SRCALPHASAT,					/**< D3DBLEND_SRCALPHASAT */
		MBLEND_BOTHSRCALPHA,				/**< D3DBLEND_BOTHSRCALPHA */
		MBLEND_BOTHINVSRCALPHA				/**< D3DBLEND_BOTHINVSRCALPHA */
	}

	// The kinds of volume a map marks out
	public enum MVolumeType
	{
		/// <summary>
		/// Explicit values 0 to 2.
		/// </summary>
		Indoors = 0,
		Water = 1,
		Trigger = 2
	}

	// Delegates
    public delegate void CollisionNotify(int pairIndex,MNxActor other,MVector normalForce);
    /// <summary>
    /// Handler that receives the GUI control raising the event.
    /// </summary>
    public delegate void SSystem_ControlEvent(MGUIControl control);
    /// <summary>
    /// Dialog handler that receives the event code, the control id and the control.
    /// </summary>
    public delegate void SSystem_DialogEvent(uint nEvent, int nControlID, MGUIControl control);

    // Marks members that the actor serializer skips
    [AttributeUsage(AttributeTargets.All)]
    public class UnSerializableAttribute : Attribute
    {
    }
}
