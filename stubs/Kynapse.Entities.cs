// Stand-in for the Kynapse AI middleware's entity side (Kaim::CEntity, CEntityDefinition, entity and
// action attributes, CBrain, CAction, CAgent and the goto/wander/shoot/hide-shoot agents, CTeam and
// CAttackTeam, CPointLockManager, the entity infos and CEntityInfoManager, IPathFinder, CPathObject) and for
// the glue objects KynapseEntity, KynapseBrain, KynapseAction, KynapseAgent, KynapseBrainService,
// KynapseWorldService, KynapsePathObject that keep their managed index and call the SSystem* callbacks.
// The AI update (CAi.Update, Kynapse.World.cs) calls KynapseEntities.UpdateObject for each object of the world.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using ScriptingSystem;
using Kaim;

// ---- glue objects (entity +108/+112, brain +28/+32, action +12/+16, agent +12/+16, brain service +8/+12,
// ---- world service +4/+8, path object +132/+136). An entity and a path object are one 256-byte CEntity.
// ---- Pointers take 8 bytes; where the code reads or writes a pointer as 32 bits (*(int*)(p + k)) it is kept
// ---- in a 32-bit slot (the arena is below 2 GB) with a typed accessor.
[StructLayout(LayoutKind.Explicit, Size = 256)]
public unsafe partial struct KynapseEntity
{
    /// <summary>
    /// Entities, brains, actions, agents, services and point locks of the AI middleware are laid
    /// out as explicit-offset structs in native memory and driven by one static class,
    /// KynapseEntities, which keeps the agents, brain services, world services and locks in lists
    /// and the info dates in a dictionary keyed by kind and entity pair. Its static constructor
    /// hooks UpdateObject into CAi.ObjectUpdate. When UpdateObject is called for the world's first
    /// object, it refreshes those dates, drops expired locks and updates script world services.
    /// Then, for that entity, it gathers input, runs brain, services and agents, applies the action
    /// and resets it. The Kyap and Module1 calls read and change those same lists. CreateEntity has
    /// to come before any agent or path finder, as they copy the brain's action pointer when they
    /// are made. Destroy walks the lists backwards, so that removing one entry does not skip the
    /// next, and it calls the remove callback of each registered object it drops.
    /// </summary>
    [FieldOffset(0)] public CEntityDefinition* m_definition;
    [FieldOffset(8)] public uint m_mask;
    [FieldOffset(24)] public KynapseBrain* m_brain;
    [FieldOffset(32)] public int m_userData;
    [FieldOffset(48)] public Vector m_position;
    [FieldOffset(60)] public float m_yaw;
    [FieldOffset(64)] public float m_pitch;
    [FieldOffset(84)] public float m_speed;
    [FieldOffset(96)] public int m_eventReactionId;
    [FieldOffset(108)] public int m_entityWorldIndex;
    [FieldOffset(112)] public byte m_managed;
    [FieldOffset(120)] public float m_destroyed;
    [FieldOffset(160)] public fixed int m_attributes[KynapseEntities.AttributeKinds];
}
[StructLayout(LayoutKind.Explicit, Size = 256)]
public unsafe partial struct KynapsePathObject
{
    [FieldOffset(132)] public int m_managedIndex;
    [FieldOffset(136)] public byte m_managed;
}
[StructLayout(LayoutKind.Explicit, Size = 256)]
public unsafe partial struct CSimpleBlockPathObject
{
    [FieldOffset(140)] public int m_nbNewEdges;
    [FieldOffset(144)] public int m_feedbacks;
    [FieldOffset(148)] public int m_debugDraws;
}
[StructLayout(LayoutKind.Explicit, Size = 64)]
public unsafe partial struct KynapseBrain
{
    [FieldOffset(4)] public KynapseEntity* m_entity;
    [FieldOffset(24)] public int m_actionSlot;
    [FieldOffset(28)] public int m_managedIndex;
    [FieldOffset(32)] public byte m_managed;
    public KynapseAction* m_action { get { return (KynapseAction*)m_actionSlot; } set { m_actionSlot = (int)value; } }
}
// action attributes from +24, one per kind in the order of MActionAttribute (rotate, speed, shoot, ..., vertical speed):
// +4 up to date, +8 value (+12 torso/head yaw, +32 shooting)
[StructLayout(LayoutKind.Explicit, Size = 112)]
public unsafe partial struct KynapseAction
{
    [FieldOffset(4)] public KynapseEntity* m_entity;
    [FieldOffset(12)] public int m_managedIndex;
    [FieldOffset(16)] public byte m_managed;
    [FieldOffset(24)] public CActionAttribute* m_rotate;
    [FieldOffset(32)] public CActionAttribute* m_speed;
    [FieldOffset(40)] public CActionAttribute* m_shoot;
    [FieldOffset(104)] public CActionAttribute* m_verticalSpeed;
}
namespace Kaim { [StructLayout(LayoutKind.Explicit, Size = 36)]
public unsafe partial struct CActionAttribute { [FieldOffset(4)] public byte m_upToDate; [FieldOffset(8)] public float m_value; [FieldOffset(32)] public byte m_on; } }
// agents: +0 kind (0 = managed KynapseAgent), +4 action (read as a pointer), +144 brain
[StructLayout(LayoutKind.Explicit, Size = 160)]
public unsafe partial struct KynapseAgent
{
    [FieldOffset(0)] public int m_kind;
    [FieldOffset(4)] public KynapseAction* m_action;
    [FieldOffset(144)] public KynapseBrain* m_brain;
    [FieldOffset(12)] public int m_managedIndex;
    [FieldOffset(16)] public byte m_managed;
}
[StructLayout(LayoutKind.Explicit, Size = 160)]
public unsafe partial struct CShootAgent
{
    public enum ShooterAgentState { Idle = 0, Aiming = 1, Shooting = 2 }
    [FieldOffset(12)] public int m_state;
    [FieldOffset(20)] public float m_speed;
    [FieldOffset(32)] public int m_targetSlot;
    public KynapseEntity* m_targetEntity { get { return (KynapseEntity*)m_targetSlot; } set { m_targetSlot = (int)value; } }
}
[StructLayout(LayoutKind.Explicit, Size = 160)]
public unsafe partial struct CWanderAgent
{
    [FieldOffset(40)] public Vector m_center;
    [FieldOffset(52)] public float m_radius;
    [FieldOffset(56)] public Vector m_goal;
    [FieldOffset(68)] public int m_seed;
    [FieldOffset(132)] public byte m_hasArrived;
    [FieldOffset(136)] public float m_speed;
}
[StructLayout(LayoutKind.Explicit, Size = 160)]
public unsafe partial struct CHideShootAgent
{
    [FieldOffset(16)] public int m_state;          // 0 hide, 1 shoot, 2 reload (SetState)
    [FieldOffset(32)] public int m_targetSlot;
    [FieldOffset(84)] public float m_accuracy;
    [FieldOffset(92)] public int m_teamSlot;
    public KynapseEntity* m_targetEntity { get { return (KynapseEntity*)m_targetSlot; } set { m_targetSlot = (int)value; } }
    public CTeam* m_team { get { return (CTeam*)m_teamSlot; } set { m_teamSlot = (int)value; } }
}
namespace Kaim
{
    [StructLayout(LayoutKind.Explicit, Size = 256)]
    public unsafe partial struct CEntity { [FieldOffset(108)] public int m_entityWorldIndex; }
    [StructLayout(LayoutKind.Explicit, Size = 64)]
    public unsafe partial struct CEntityDefinition { [FieldOffset(0)] public sbyte* m_name; [FieldOffset(8)] public int m_profile; }
    [StructLayout(LayoutKind.Explicit, Size = 160)]
    public unsafe partial struct CGotoAgent
    {
        [FieldOffset(20)] public float m_speed;
        [FieldOffset(40)] public Vector m_destination;
        [FieldOffset(52)] public byte m_hasArrived;
    }
}
[StructLayout(LayoutKind.Explicit, Size = 128)]
public unsafe partial struct CTeam { [FieldOffset(0)] public uint m_index; [FieldOffset(4)] public uint m_maxEntities; [FieldOffset(20)] public byte m_active; }
[StructLayout(LayoutKind.Explicit, Size = 128)]
public unsafe partial struct CAttackTeam
{
    [FieldOffset(88)] public int m_targetSlot;
    public KynapseEntity* m_target { get { return (KynapseEntity*)m_targetSlot; } set { m_targetSlot = (int)value; } }
}
[StructLayout(LayoutKind.Explicit, Size = 20)]
public unsafe partial struct CPointLock
{
    [FieldOffset(0)] public int m_lockingSlot;
    [FieldOffset(4)] public Vector m_position;
    [FieldOffset(16)] public float m_expirationDate;
    public KynapseEntity* m_lockingEntity { get { return (KynapseEntity*)m_lockingSlot; } set { m_lockingSlot = (int)value; } }
}
// brain service +8/+12; path finder +12 constraint, +16 target speed, +20/+24 distances to target, +28 destination;
// a path finder is also the CPathFinder of Kynapse.Misc.cs (radius, way points, sub goal, position, sub goal index)
[StructLayout(LayoutKind.Explicit, Size = 16)]
public unsafe partial struct KynapseBrainService
{
    [FieldOffset(4)] public int m_brainSlot; [FieldOffset(8)] public int m_managedIndex; [FieldOffset(12)] public byte m_managed;
    public KynapseBrain* m_brain { get { return (KynapseBrain*)m_brainSlot; } set { m_brainSlot = (int)value; } }
}
[StructLayout(LayoutKind.Explicit, Size = 1024)]
public unsafe partial struct IPathFinder
{
    [FieldOffset(0)] public int m_kind;
    [FieldOffset(4)] public int m_brainSlot;
    [FieldOffset(16)] public float m_targetSpeed;
    [FieldOffset(20)] public float m_minDistanceToTarget;
    [FieldOffset(24)] public float m_maxDistanceToTarget;
    [FieldOffset(28)] public Vector m_destination;
    [FieldOffset(40)] public KynapseAction* m_action;
    [FieldOffset(64)] public CSpatialGraph* m_graphAndBank;
    [FieldOffset(56)] public byte m_hasPath;
    [FieldOffset(136)] public CConstraint m_constraint;
    [FieldOffset(512)] public CPath m_path;
    public KynapseBrain* m_brain { get { return (KynapseBrain*)m_brainSlot; } set { m_brainSlot = (int)value; } }
}
[StructLayout(LayoutKind.Explicit, Size = 32)]
public unsafe partial struct KynapseWorldService { [FieldOffset(0)] public int m_kind; [FieldOffset(4)] public int m_managedIndex; [FieldOffset(8)] public byte m_managed; [FieldOffset(16)] public sbyte* m_name; [FieldOffset(24)] public CWorld* m_world; }
// entity infos: +0 kind, +8 used list (row width of the 2d cells), +12 profile, +16 max loop count, +24 manager
namespace Kaim { [StructLayout(LayoutKind.Explicit, Size = 32)]
public unsafe partial struct CEntityInfo { [FieldOffset(0)] public int m_kind; [FieldOffset(24)] public CEntityInfoManager* m_owner; [FieldOffset(8)] public int m_usedList; [FieldOffset(12)] public int m_eventReactionId; [FieldOffset(16)] public int m_maxLoopCount; } }
[StructLayout(LayoutKind.Explicit, Size = 32)] public unsafe partial struct CSightEntityInfo { [FieldOffset(24)] public CEntityInfoManager* m_owner; [FieldOffset(8)] public int m_usedList; [FieldOffset(12)] public int m_eventReactionId; }
[StructLayout(LayoutKind.Explicit, Size = 32)] public unsafe partial struct CVisibilityEntityInfo { [FieldOffset(24)] public CEntityInfoManager* m_owner; [FieldOffset(8)] public int m_usedList; [FieldOffset(12)] public int m_eventReactionId; }
[StructLayout(LayoutKind.Explicit, Size = 32)] public unsafe partial struct CDistanceEntityInfo { [FieldOffset(24)] public CEntityInfoManager* m_owner; [FieldOffset(8)] public int m_usedList; [FieldOffset(12)] public int m_eventReactionId; }
[StructLayout(LayoutKind.Explicit, Size = 32)] public unsafe partial struct CHostilityEntityInfo { [FieldOffset(24)] public CEntityInfoManager* m_owner; [FieldOffset(8)] public int m_usedList; [FieldOffset(12)] public int m_eventReactionId; }
[StructLayout(LayoutKind.Explicit, Size = 32)] public unsafe partial struct CNearestReachableVertexEntityInfo { [FieldOffset(12)] public int m_eventReactionId; [FieldOffset(16)] public int m_maxLoopCount; }
namespace Kaim
{
    [StructLayout(LayoutKind.Explicit, Size = 32)] public unsafe partial struct CNearestSeenEnemyEntityInfo { [FieldOffset(12)] public int m_eventReactionId; [FieldOffset(16)] public int m_maxLoopCount; }
    [StructLayout(LayoutKind.Explicit, Size = 32)] public unsafe partial struct CNearestEntityEntityInfo { [FieldOffset(12)] public int m_eventReactionId; [FieldOffset(16)] public int m_maxLoopCount; }
    [StructLayout(LayoutKind.Explicit, Size = 32)] public unsafe partial struct CNearestEnemyEntityInfo { [FieldOffset(12)] public int m_eventReactionId; [FieldOffset(16)] public int m_maxLoopCount; }
    [StructLayout(LayoutKind.Explicit, Size = 32)] public unsafe partial struct CNearestVisibleEntityEntityInfo { [FieldOffset(12)] public int m_eventReactionId; [FieldOffset(16)] public int m_maxLoopCount; }
    [StructLayout(LayoutKind.Explicit, Size = 32)] public unsafe partial struct CNearestVisibleEnemyEntityInfo { [FieldOffset(12)] public int m_eventReactionId; [FieldOffset(16)] public int m_maxLoopCount; }
    [StructLayout(LayoutKind.Explicit, Size = 32)] public unsafe partial struct CNearestSeenEntityEntityInfo { [FieldOffset(12)] public int m_eventReactionId; [FieldOffset(16)] public int m_maxLoopCount; }
}

// The middleware's entity side: definitions by name, entities in the AI world, agents, services, locks, dates.
public static unsafe class KynapseEntities
{
    // entity attributes, in this order: max speed, team side, visual acuteness, width, can fly, health,
    // hearing acuteness, height, length (each 16 bytes: +4 value, +8 second value)
    public const int AttributeKinds = 9, ActionAttributeKinds = 11;
    static readonly Dictionary<string, IntPtr> s_definitions = new Dictionary<string, IntPtr>();
    internal static readonly List<IntPtr> s_agents = new List<IntPtr>();
    internal static readonly List<IntPtr> s_brainServices = new List<IntPtr>();
    internal static readonly List<IntPtr> s_worldServices = new List<IntPtr>();
    internal static readonly List<IntPtr> s_locks = new List<IntPtr>();
    internal static readonly Dictionary<long, float> s_dates = new Dictionary<long, float>();
    internal static int s_teams, s_entityCursor, s_lockCursor;
    static CPointLockManager* s_lockManager;
    static CEntityInfoManager* s_infoManager;
    static KynapseEntities()
    {
        CAi.ObjectUpdate = UpdateObject;
    }

    public static float Time { get { return MKynapseAI.gptheKynapseAI != null ? MKynapseAI.gptheKynapseAI->m_time : 0f; } }

    // the objects of the AI world (entities and path objects), in the order added
    // a path object is the CEntity whose flag at +136 the project sets (Module1.KynapseCallbacks.cs); an entity's is 0
    internal static bool IsPathObject(IntPtr o) { return *((byte*)o + 136) != 0; }

    internal static List<IntPtr> World()
    {
        List<IntPtr> list = new List<IntPtr>();
        CWorld* w = MKynapseAI.gptheKynapseAI != null ? CAi.WorldOf(MKynapseAI.gptheKynapseAI) : null;
        for (int i = 0; w != null && i < w->m_objectCount; i++) list.Add((IntPtr)((int*)w->m_objects)[i]);
        return list;
    }

    // ---- the stand-in engine surface (what the config files and the engine give the scripts) ----
    public static MKynapseEntityDefinition Definition(string name, int profile)
    {
        IntPtr def;
        if (!s_definitions.TryGetValue(name, out def))
        {
            CEntityDefinition* d = (CEntityDefinition*)NativeHeap.New((uint)sizeof(CEntityDefinition));
            d->m_name = NativeHeap.NewString(name);
            d->m_profile = profile;
            s_definitions[name] = def = (IntPtr)d;
        }
        return new MKynapseEntityDefinition((CEntityDefinition*)def);
    }

    public static MKynapseGotoAgent AddGotoAgent(MKynapseBrain brain, MVector destination, float speed)
    {
        CGotoAgent* a = (CGotoAgent*)NewAgent((KynapseBrain*)brain.GetUnmanagedBrain(), 1);
        a->m_destination = *destination.m_vector;
        a->m_speed = speed;
        return new MKynapseGotoAgent((Kaim.CAgent*)a, brain);
    }

    public static MKynapseWanderAgent AddWanderAgent(MKynapseBrain brain, float radius, float speed)
    {
        CWanderAgent* a = (CWanderAgent*)NewAgent((KynapseBrain*)brain.GetUnmanagedBrain(), 2);
        a->m_center = ((KynapseBrain*)brain.GetUnmanagedBrain())->m_entity->m_position;
        a->m_goal = a->m_center;
        a->m_radius = radius;
        a->m_speed = speed;
        a->m_seed = (int)(a->m_radius * 7919f) + s_agents.Count;
        return new MKynapseWanderAgent((Kaim.CAgent*)a, brain);
    }

    public static MKynapseShootAgent AddShootAgent(MKynapseBrain brain)
    {
        return new MKynapseShootAgent((Kaim.CAgent*)NewAgent((KynapseBrain*)brain.GetUnmanagedBrain(), 3), brain);
    }

    public static MKynapseHideShootAgent AddHideShootAgent(MKynapseBrain brain)
    {
        return new MKynapseHideShootAgent((Kaim.CAgent*)NewAgent((KynapseBrain*)brain.GetUnmanagedBrain(), 4), brain);
    }

    // a path finder heading for `goal` along the A* path the AI world finds on `graph`
    public static MKynapsePathFinder AddPathFinder(MKynapseBrain brain, MKynapseSpatialGraph graph, MKynapseVertex start, MKynapseVertex goal, float speed, float arriveDistance)
    {
        IPathFinder* p = (IPathFinder*)NewBrainService((KynapseBrain*)brain.GetUnmanagedBrain(), (uint)sizeof(IPathFinder), 1);
        p->m_action = p->m_brain->m_action;
        p->m_graphAndBank = graph.m_SpatialGraph;
        p->m_targetSpeed = speed;
        p->m_maxDistanceToTarget = arriveDistance;
        p->m_destination = *(Vector*)((byte*)goal.m_Vertex + 4);
        p->m_hasPath = Module1.Astar(graph.m_SpatialGraph, &p->m_path, start.m_Vertex, goal.m_Vertex, (CEntity*)p->m_brain->m_entity);
        // its way points are the path's vertices; one is reached within the arrive distance (as Steer arrives)
        CPathFinder* f = (CPathFinder*)p;
        f->m_radius = arriveDistance + 1e-4f;
        f->m_wayPointCount = p->m_path.m_count;
        f->m_wayPoints = (int)NativeHeap.New((uint)(f->m_wayPointCount * sizeof(Vector)));
        for (int i = 0; i < f->m_wayPointCount; i++) ((Vector*)f->m_wayPoints)[i] = *(Vector*)(((int*)p->m_path.m_vertices)[i] + 4);
        f->m_subGoal = *(Vector*)f->m_wayPoints;
        return new MKynapsePathFinder((CBrainService*)p);
    }

    public static MKynapsePointLockManager PointLockManager
    {
        get
        {
            if (s_lockManager == null) s_lockManager = (CPointLockManager*)NewWorldService(2);
            return new MKynapsePointLockManager((CWorldService*)s_lockManager);
        }
    }

    // what an agent does when it takes a point (a hiding or a shooting spot) for a while
    public static MKynapsePointLock LockPoint(MKynapseEntity entity, MVector point, float duration)
    {
        CPointLock* l = (CPointLock*)NativeHeap.New((uint)sizeof(CPointLock));
        l->m_lockingEntity = entity.m_kyEntity;
        l->m_position = *point.m_vector;
        l->m_expirationDate = Time + duration;
        s_locks.Add((IntPtr)l);
        return new MKynapsePointLock(l);
    }

    public static MKynapseEntityInfoManager EntityInfoManager
    {
        get
        {
            if (s_infoManager == null) s_infoManager = (CEntityInfoManager*)NewWorldService(3);
            return new MKynapseEntityInfoManager((CWorldService*)s_infoManager);
        }
    }

    // the entity info of type T that the config file declares for the entities of a profile
    public static T EntityInfo<T>(int profile) where T : MKynapseEntityInfo
    {
        if (s_infoManager == null) s_infoManager = (CEntityInfoManager*)NewWorldService(3);
        CEntityInfo* i = (CEntityInfo*)NativeHeap.New((uint)sizeof(CEntityInfo));
        i->m_owner = s_infoManager;
        i->m_usedList = 256;
        i->m_eventReactionId = profile;
        Type t = typeof(T);
        i->m_kind = Array.IndexOf(InfoKinds, t) + 1;
        object o = t == typeof(MKynapseSightEntityInfo) ? new MKynapseSightEntityInfo(i)
            : t == typeof(MKynapseVisibilityEntityInfo) ? new MKynapseVisibilityEntityInfo(i)
            : t == typeof(MKynapseDistanceEntityInfo) ? new MKynapseDistanceEntityInfo(i)
            : t == typeof(MKynapseHostilityEntityInfo) ? new MKynapseHostilityEntityInfo(i)
            : t == typeof(MKynapseNearestEnemyEntityInfo) ? new MKynapseNearestEnemyEntityInfo(i)
            : t == typeof(MKynapseNearestEntityEntityInfo) ? new MKynapseNearestEntityEntityInfo(i)
            : t == typeof(MKynapseNearestVisibleEnemyEntityInfo) ? new MKynapseNearestVisibleEnemyEntityInfo(i)
            : t == typeof(MKynapseNearestVisibleEntityEntityInfo) ? new MKynapseNearestVisibleEntityEntityInfo(i)
            : t == typeof(MKynapseNearestSeenEnemyEntityInfo) ? new MKynapseNearestSeenEnemyEntityInfo(i)
            : t == typeof(MKynapseNearestSeenEntityEntityInfo) ? new MKynapseNearestSeenEntityEntityInfo(i)
            : (object)new MKynapseNearestReachableVertexEntityInfo(i);
        return (T)o;
    }
    static readonly Type[] InfoKinds = { typeof(MKynapseSightEntityInfo), typeof(MKynapseVisibilityEntityInfo), typeof(MKynapseDistanceEntityInfo), typeof(MKynapseHostilityEntityInfo) };

    // ---- natives ----
    internal static KynapseAgent* NewAgent(KynapseBrain* b, int kind)
    {
        KynapseAgent* a = (KynapseAgent*)NativeHeap.New((uint)sizeof(CHideShootAgent));
        a->m_kind = kind;
        a->m_brain = b;
        a->m_action = b->m_action;
        s_agents.Add((IntPtr)a);
        return a;
    }

    internal static KynapseBrainService* NewBrainService(KynapseBrain* brain, uint size, int kind)
    {
        KynapseBrainService* s = (KynapseBrainService*)NativeHeap.New(size);
        *(int*)s = kind;
        s->m_brain = brain;
        s_brainServices.Add((IntPtr)s);
        return s;
    }

    internal static KynapseWorldService* NewWorldService(int kind)
    {
        KynapseWorldService* s = (KynapseWorldService*)NativeHeap.New((uint)sizeof(KynapseWorldService));
        s->m_kind = kind;
        s->m_world = CAi.WorldOf(MKynapseAI.IA());
        s_worldServices.Add((IntPtr)s);
        return s;
    }

    internal static CEntityDefinition* FindDefinition(sbyte* name)
    {
        IntPtr def;
        return s_definitions.TryGetValue(new string(name), out def) ? (CEntityDefinition*)def : null;
    }

    // the entity, its brain and the brain's action; the actor is the entity's user data
    internal static CEntity* CreateEntity(CEntityDefinition* def, uint mask, void* userData)
    {
        KynapseEntity* e = (KynapseEntity*)NativeHeap.New((uint)sizeof(KynapseEntity));
        e->m_definition = def;
        e->m_mask = mask;
        e->m_userData = (int)userData;
        e->m_eventReactionId = def != null ? def->m_profile : 0;
        for (int k = 0; k < AttributeKinds; k++)
            e->m_attributes[k] = (int)NativeHeap.New(16);
        e->m_brain = (KynapseBrain*)NativeHeap.New((uint)sizeof(KynapseBrain));
        e->m_brain->m_entity = e;
        KynapseAction* action = (KynapseAction*)NativeHeap.New((uint)sizeof(KynapseAction));
        action->m_entity = e;
        for (int k = 0; k < ActionAttributeKinds; k++)
            (&action->m_rotate)[k] = (CActionAttribute*)NativeHeap.New((uint)sizeof(CActionAttribute));
        e->m_brain->m_action = action;
        return (CEntity*)e;
    }

    internal static float* Attribute(KynapseEntity* e, int kind)
    {
        return (float*)(e->m_attributes[kind] + 4);
    }

    // destroying an entity removes its agents, brain services, brain and action: each remove callback runs
    internal static void Destroy(CEntity* entity)
    {
        KynapseEntity* e = (KynapseEntity*)entity;
        if (MKynapseAI.gptheKynapseAI != null && CAi.WorldOf(MKynapseAI.gptheKynapseAI) != null)
            Module1.AiWorldRemoveEntity((int)CAi.WorldOf(MKynapseAI.gptheKynapseAI), entity);
        KynapseBrain* b = e->m_brain;
        for (int i = s_agents.Count - 1; i >= 0; i--)
        {
            KynapseAgent* a = (KynapseAgent*)s_agents[i];
            if (a->m_brain != b) continue;
            if (a->m_kind == 0 && a->m_managed != 0) Module1.SSystemAgentRemove(a);
            s_agents.RemoveAt(i);
        }
        for (int i = s_brainServices.Count - 1; i >= 0; i--)
        {
            KynapseBrainService* s = (KynapseBrainService*)s_brainServices[i];
            if (s->m_brain != b) continue;
            if (*(int*)s == 0 && s->m_managed != 0) Module1.SSystemBrainServiceRemove(s);
            s_brainServices.RemoveAt(i);
        }
        for (int i = s_locks.Count - 1; i >= 0; i--)
            if (((CPointLock*)s_locks[i])->m_lockingEntity == e) s_locks.RemoveAt(i);
        if (b->m_action->m_managed != 0) Module1.SSystemActionRemove(b->m_action);
        if (b->m_managed != 0) Module1.SSystemBrainRemove(b);
        if (IsPathObject((IntPtr)e) && e->m_managed == 0) Module1.SSystemPathObjectRemove((KynapsePathObject*)e);
        else if (e->m_managed != 0) Module1.SSystemEntityRemove(e);
        e->m_managed = 0;
        e->m_destroyed = 1;
    }

    internal static float Distance(KynapseEntity* a, KynapseEntity* b)
    {
        float dx = b->m_position.x - a->m_position.x, dy = b->m_position.y - a->m_position.y, dz = b->m_position.z - a->m_position.z;
        return (float)Math.Sqrt(dx * dx + dy * dy + dz * dz);
    }

    // sight: within the visual acuteness distance (0: unlimited) and half its angle (0: all around)
    internal static bool Sees(KynapseEntity* w, KynapseEntity* o)
    {
        float range = Attribute(w, 2)[0], angle = Attribute(w, 2)[1];
        float d = Distance(w, o);
        if (range > 0f && d > range) return false;
        if (angle <= 0f || d == 0f) return true;
        double toward = Math.Atan2(o->m_position.x - w->m_position.x, o->m_position.z - w->m_position.z);
        double off = Math.Abs(Math.IEEERemainder(toward - w->m_yaw, 2 * Math.PI));
        return off <= angle * 0.5;
    }

    internal static bool Enemies(KynapseEntity* a, KynapseEntity* b)
    {
        return a != b && *(int*)Attribute(a, 1) != *(int*)Attribute(b, 1);
    }

    // cell of a pair info: kind, working entity, observed entity
    internal static uint PairIndex(CEntityInfo* info, CEntity* working, CEntity* observed)
    {
        return (uint)(((info->m_kind * info->m_usedList) + ((KynapseEntity*)working)->m_entityWorldIndex % info->m_usedList) * info->m_usedList
            + ((KynapseEntity*)observed)->m_entityWorldIndex % info->m_usedList);
    }

    // ---- the AI update, object by object: a new frame (its first object) first updates the entity infos, the point locks and the
    // ---- script world services; then each entity gets its input, its brain thinks, its brain services and
    // ---- agents (script ones: input/think/update; built-in ones: their work) run, and its action is applied
    internal static void UpdateObject(IntPtr obj, float dt)
    {
        List<IntPtr> world = World();
        if (world.Count > 0 && world[0] == obj)
        {
            UpdateInfos(world.FindAll(o => !IsPathObject(o)).ToArray());
            for (int i = 0; i < s_locks.Count; i++)
                if (((CPointLock*)s_locks[i])->m_expirationDate <= Time) s_locks.RemoveAt(i--);
            CWorld* w = CAi.WorldOf(MKynapseAI.gptheKynapseAI);
            foreach (IntPtr s in s_worldServices.ToArray())
            {
                KynapseWorldService* ws = (KynapseWorldService*)s;
                if (ws->m_kind == 0 && ws->m_managed != 0 && ws->m_world == w) Module1.SSystemWorldServiceUpdate(ws);
            }
        }
        KynapseEntity* e = (KynapseEntity*)obj;
        if (e->m_destroyed != 0) return;
        if (IsPathObject((IntPtr)e)) { Module1.SSystemPathObjectGetInput((KynapsePathObject*)e); return; }
        if (e->m_managed != 0) Module1.SSystemEntityGetInput(e);
        KynapseBrain* b = e->m_brain;
        if (b->m_managed != 0) Module1.SSystemBrainThink(b);
        foreach (IntPtr s in s_brainServices.ToArray())
        {
            KynapseBrainService* bs = (KynapseBrainService*)s;
            if (bs->m_brain != b) continue;
            if (*(int*)bs == 1) FollowPath(e, (IPathFinder*)bs, dt);
            else if (bs->m_managed != 0) Module1.SSystemBrainServiceUpdate(bs);
        }
        foreach (IntPtr s in s_agents.ToArray())
        {
            KynapseAgent* a = (KynapseAgent*)s;
            if (a->m_brain != b) continue;
            if (a->m_kind != 0) AgentWork(e, a, dt);
            else if (a->m_managed != 0)
            {
                Module1.SSystemAgentGetInput(a);
                Module1.SSystemAgentThink(a);
                Module1.SSystemAgentUpdate(a);
            }
        }
        Apply(e, b->m_action, dt);
        if (b->m_action->m_managed != 0 && e->m_userData != 0) Module1.SSystemActionApplyEntityAction(b->m_action, (CEntity*)e);
        Module1.ActionReset((CAction*)b->m_action);
    }

    static void UpdateInfos(IntPtr[] world)
    {
        foreach (IntPtr wp in world)
        {
            KynapseEntity* w = (KynapseEntity*)wp;
            bool enemy = false, seenEnemy = false, seen = false, other = false;
            foreach (IntPtr op in world)
            {
                KynapseEntity* o = (KynapseEntity*)op;
                if (o == w) continue;
                long pair = (long)(w->m_entityWorldIndex % 256) * 256 + o->m_entityWorldIndex % 256;
                bool sees = Sees(w, o), hostile = Enemies(w, o);
                other = true; enemy |= hostile; seen |= sees; seenEnemy |= sees && hostile;
                s_dates[(3L * 256 * 256) + pair] = Time;                  // distance
                if (sees) s_dates[(1L * 256 * 256) + pair] = Time;       // sight
                if (sees) s_dates[(2L * 256 * 256) + pair] = Time;       // visibility
                if (hostile) s_dates[(4L * 256 * 256) + pair] = Time;    // hostility
            }
            long self = -1 - (w->m_entityWorldIndex % 256) * 8L;
            if (other) s_dates[self - 0] = Time;
            if (enemy) s_dates[self - 1] = Time;
            if (seen) s_dates[self - 2] = Time;
            if (seenEnemy) s_dates[self - 3] = Time;
        }
    }

    internal static float Date(long key)
    {
        float d;
        return s_dates.TryGetValue(key, out d) ? d : -1f;
    }

    // nearest-kind infos: 0 any entity, 1 enemy, 2 seen/visible entity, 3 seen/visible enemy
    internal static float NearestDate(CEntity* entity, int which)
    {
        return Date(-1 - (((KynapseEntity*)entity)->m_entityWorldIndex % 256) * 8L - which);
    }

    // head for a point: speed and yaw (and vertical speed) go to the action, capped to arrive exactly
    internal static bool Steer(KynapseEntity* e, Vector to, float speed, float arriveDistance, float dt)
    {
        KynapseAction* act = e->m_brain->m_action;
        float dx = to.x - e->m_position.x, dy = to.y - e->m_position.y, dz = to.z - e->m_position.z;
        float len = (float)Math.Sqrt(dx * dx + dy * dy + dz * dz);
        if (len <= arriveDistance + 1e-4f || dt <= 0f)
        {
            act->m_speed->m_value = 0f; act->m_speed->m_upToDate = 1;
            act->m_verticalSpeed->m_value = 0f; act->m_verticalSpeed->m_upToDate = 1;
            return len <= arriveDistance + 1e-4f;
        }
        float k = Math.Min(1f, speed * dt / (len - arriveDistance)) * (len - arriveDistance) / len;
        act->m_rotate->m_value = (float)Math.Atan2(dx, dz); act->m_rotate->m_upToDate = 1;
        act->m_speed->m_value = (float)Math.Sqrt(dx * dx + dz * dz) * k / dt; act->m_speed->m_upToDate = 1;
        act->m_verticalSpeed->m_value = dy * k / dt; act->m_verticalSpeed->m_upToDate = 1;
        return false;
    }

    // a path finder without a path does not move its entity; with one, the sub goal goes on through the project's
    // 2D step as way points are reached, and the entity steers to it (stopping at the distance to target of the last)
    static void FollowPath(KynapseEntity* e, IPathFinder* p, float dt)
    {
        CPathFinder* f = (CPathFinder*)p;
        if (p->m_hasPath == 0) return;
        f->m_position = e->m_position;
        Module1.ComplexCheckForNewSubGoalWith2DTest(f);
        Steer(e, f->m_subGoal, p->m_targetSpeed, f->m_subGoalIndex + 1 < f->m_wayPointCount ? 0f : p->m_maxDistanceToTarget, dt);
    }

    static void Face(KynapseEntity* e, KynapseEntity* target, float spread)
    {
        CActionAttribute* rot = e->m_brain->m_action->m_rotate;
        rot->m_value = (float)Math.Atan2(target->m_position.x - e->m_position.x, target->m_position.z - e->m_position.z) + spread;
        rot->m_upToDate = 1;
    }

    static void AgentWork(KynapseEntity* e, KynapseAgent* a, float dt)
    {
        KynapseAction* act = a->m_action;
        switch (a->m_kind)
        {
            case 1:
                {
                    CGotoAgent* g = (CGotoAgent*)a;
                    g->m_hasArrived = (byte)(Steer(e, g->m_destination, g->m_speed, 0f, dt) ? 1 : 0);
                    break;
                }
            case 2:
                {
                    CWanderAgent* w = (CWanderAgent*)a;
                    if (w->m_hasArrived != 0 || (w->m_goal.x == w->m_center.x && w->m_goal.z == w->m_center.z))
                    {
                        w->m_seed = w->m_seed * 1103515245 + 12345;
                        double angle = ((w->m_seed >> 8) & 0xffff) / 65536.0 * 2 * Math.PI;
                        double r = w->m_radius * (0.5 + ((w->m_seed >> 4) & 0xff) / 512.0);
                        w->m_goal.x = w->m_center.x + (float)(Math.Sin(angle) * r);
                        w->m_goal.y = w->m_center.y;
                        w->m_goal.z = w->m_center.z + (float)(Math.Cos(angle) * r);
                    }
                    w->m_hasArrived = (byte)(Steer(e, w->m_goal, w->m_speed, 0f, dt) ? 1 : 0);
                    break;
                }
            case 3:
                {
                    CShootAgent* s = (CShootAgent*)a;
                    KynapseEntity* t = s->m_targetEntity;
                    act->m_shoot->m_on = 0;
                    if (t == null || t->m_destroyed != 0) { s->m_state = (int)CShootAgent.ShooterAgentState.Idle; break; }
                    Face(e, t, 0f);
                    if (Sees(e, t))
                    {
                        s->m_state = (int)CShootAgent.ShooterAgentState.Shooting;
                        act->m_shoot->m_on = 1; act->m_shoot->m_upToDate = 1;
                    }
                    else
                    {
                        s->m_state = (int)CShootAgent.ShooterAgentState.Aiming;
                        Steer(e, t->m_position, s->m_speed, 0f, dt);
                    }
                    break;
                }
            case 4:
                {
                    CHideShootAgent* h = (CHideShootAgent*)a;
                    h->m_targetEntity = h->m_team != null ? ((CAttackTeam*)h->m_team)->m_target : null;
                    act->m_shoot->m_on = 0;
                    if (h->m_state == 2) { h->m_state = 0; break; }     // reloading: a frame in cover
                    if (h->m_targetEntity == null || h->m_targetEntity->m_destroyed != 0 || !Sees(e, h->m_targetEntity)) { h->m_state = 0; break; }
                    h->m_state = 1;
                    Face(e, h->m_targetEntity, h->m_accuracy * (float)Math.IEEERemainder(Time * 12.9898, 1.0));
                    act->m_shoot->m_on = 1; act->m_shoot->m_upToDate = 1;
                    break;
                }
        }
    }

    // the action applied to the entity: turn to the yaw, move at the speed along it and at the vertical speed
    static void Apply(KynapseEntity* e, KynapseAction* act, float dt)
    {
        if (act->m_rotate->m_upToDate != 0) e->m_yaw = act->m_rotate->m_value;
        if (act->m_speed->m_upToDate != 0)
        {
            e->m_speed = act->m_speed->m_value;
            e->m_position.x += (float)Math.Sin(e->m_yaw) * e->m_speed * dt;
            e->m_position.z += (float)Math.Cos(e->m_yaw) * e->m_speed * dt;
        }
        if (act->m_verticalSpeed->m_upToDate != 0) e->m_position.y += act->m_verticalSpeed->m_value * dt;
    }
}

// Kaim entity-side calls the wrappers make through Kyap
static unsafe partial class Kyap
{
    public static void CAttackTeam_SetTarget(CAttackTeam* team, CEntity* entity) { team->m_target = (KynapseEntity*)entity; }
    public static uint CTeam_GetIndex(CTeam* team) { return team->m_index; }
    public static CTeam* CreateTeam(sbyte* configName, uint maxEntityInTeam, sbyte* teamName)
    {
        CTeam* t = (CTeam*)NativeHeap.New((uint)sizeof(CAttackTeam));
        t->m_index = (uint)KynapseEntities.s_teams++;
        t->m_maxEntities = maxEntityInTeam;
        t->m_active = 1;
        return t;
    }
    public static void CGotoAgent_SetSpeed(CGotoAgent* agent, float speed) { agent->m_speed = speed; }
    public static void CWanderAgent_SetSpeed(CWanderAgent* agent, float speed) { agent->m_speed = speed; }
    public static void CShootAgent_SetSpeed(CShootAgent* agent, float speed) { agent->m_speed = speed; }
    public static void CHideShootAgent_SetTeam(CHideShootAgent* agent, CTeam* team) { agent->m_team = team; }
    public static CTeam* CHideShootAgent_GetTeam(CHideShootAgent* agent) { return agent->m_team; }
    public static void CHideShootAgent_SetState(CHideShootAgent* agent, int state) { Module1.HideShootAgentSetState(agent, state); }

    public static void CPointLockManager_Unlock(CPointLockManager* manager, CEntity* lockingEntity)
    {
        KynapseEntities.s_locks.RemoveAll(l => ((CPointLock*)l)->m_lockingEntity == (KynapseEntity*)lockingEntity);
    }
    public static void CPointLockManager_Unlock(CPointLockManager* manager, CPointLock* pointLock) { KynapseEntities.s_locks.Remove((IntPtr)pointLock); }
    public static void CPointLockManager_UnlockAll(CPointLockManager* manager) { KynapseEntities.s_locks.Clear(); KynapseEntities.s_lockCursor = 0; }
    // walks the locks; null once at the end, then starts again
    public static CPointLock* CPointLockManager_GetNextLock(CPointLockManager* manager)
    {
        if (KynapseEntities.s_lockCursor >= KynapseEntities.s_locks.Count) { KynapseEntities.s_lockCursor = 0; return null; }
        return (CPointLock*)KynapseEntities.s_locks[KynapseEntities.s_lockCursor++];
    }
    public static CEntity* CEntityInfoManager_GetNextEntity(CEntityInfoManager* manager)
    {
        List<IntPtr> world = KynapseEntities.World().FindAll(o => !KynapseEntities.IsPathObject(o));
        if (KynapseEntities.s_entityCursor >= world.Count) { KynapseEntities.s_entityCursor = 0; return null; }
        return (CEntity*)world[KynapseEntities.s_entityCursor++];
    }
    public static float CEntityInfoManager_GetDate(CEntityInfoManager* manager, uint cell) { return KynapseEntities.Date(cell); }
    public static uint CWorldEntityInfo_Get2dCellIndexFromIndex(int usedList, uint index) { return index; }

    public static uint CSightEntityInfo_GetIndex(CSightEntityInfo* info, CEntity* working, CEntity* observed) { return KynapseEntities.PairIndex((CEntityInfo*)info, working, observed); }
    public static uint CVisibilityEntityInfo_GetIndex(CVisibilityEntityInfo* info, CEntity* working, CEntity* observed) { return KynapseEntities.PairIndex((CEntityInfo*)info, working, observed); }
    public static uint CDistanceEntityInfo_GetIndex(CDistanceEntityInfo* info, CEntity* working, CEntity* observed) { return KynapseEntities.PairIndex((CEntityInfo*)info, working, observed); }
    public static uint CHostilityEntityInfo_GetIndex(CHostilityEntityInfo* info, CEntity* working, CEntity* observed) { return KynapseEntities.PairIndex((CEntityInfo*)info, working, observed); }
    // an info manages the pairs whose working entity has its profile
    public static int CSightEntityInfo_IsManaged(CSightEntityInfo* info, CEntity* working, CEntity* observed) { return Managed((CEntityInfo*)info, working, observed); }
    public static int CVisibilityEntityInfo_IsManaged(CVisibilityEntityInfo* info, CEntity* working, CEntity* observed) { return Managed((CEntityInfo*)info, working, observed); }
    public static int CDistanceEntityInfo_IsManaged(CDistanceEntityInfo* info, CEntity* working, CEntity* observed) { return Managed((CEntityInfo*)info, working, observed); }
    public static int CHostilityEntityInfo_IsManaged(CHostilityEntityInfo* info, CEntity* working, CEntity* observed) { return Managed((CEntityInfo*)info, working, observed); }
    static int Managed(CEntityInfo* info, CEntity* working, CEntity* observed)
    {
        return working != observed && ((KynapseEntity*)working)->m_eventReactionId == info->m_eventReactionId ? 1 : 0;
    }
    public static float CDistanceEntityInfo_GetValue(CDistanceEntityInfo* info, CEntity* working, CEntity* observed) { return KynapseEntities.Distance((KynapseEntity*)working, (KynapseEntity*)observed); }
    public static int CSightEntityInfo_GetValue(CSightEntityInfo* info, CEntity* working, CEntity* observed) { return KynapseEntities.Sees((KynapseEntity*)working, (KynapseEntity*)observed) ? 1 : 0; }

    public static float CNearestEntityEntityInfo_GetDate(CNearestEntityEntityInfo* info, CEntity* entity) { return KynapseEntities.NearestDate(entity, 0); }
    public static float CNearestEnemyEntityInfo_GetDate(CNearestEnemyEntityInfo* info, CEntity* entity) { return KynapseEntities.NearestDate(entity, 1); }
    public static float CNearestVisibleEntityEntityInfo_GetDate(CNearestVisibleEntityEntityInfo* info, CEntity* entity) { return KynapseEntities.NearestDate(entity, 2); }
    public static float CNearestSeenEntityEntityInfo_GetDate(CNearestSeenEntityEntityInfo* info, CEntity* entity) { return KynapseEntities.NearestDate(entity, 2); }
    public static float CNearestVisibleEnemyEntityInfo_GetDate(CNearestVisibleEnemyEntityInfo* info, CEntity* entity) { return KynapseEntities.NearestDate(entity, 3); }
    public static float CNearestSeenEnemyEntityInfo_GetDate(CNearestSeenEnemyEntityInfo* info, CEntity* entity) { return KynapseEntities.NearestDate(entity, 3); }
    public static float CNearestReachableVertexEntityInfo_GetDate(CNearestReachableVertexEntityInfo* info, CEntity* entity) { return KynapseEntities.NearestDate(entity, 0); }

    // path objects: a registered one gets its input; feedback counts the changes sent to the graphs
    public static int CSimpleBlockPathObject_CanGetInput(CSimpleBlockPathObject* pathObject) { return ((KynapsePathObject*)pathObject)->m_managed; }
    public static void CSimpleBlockPathObject_DrawDebugInfo(CSimpleBlockPathObject* pathObject) { pathObject->m_debugDraws++; }
    public static void CPathObject_FeedbackChanges(CPathObject* pathObject, int graph) { ((CSimpleBlockPathObject*)pathObject)->m_feedbacks++; }
    public static void CPathObjectManager_SendFeedBack(CPathObjectManager* manager, CPathObject* pathObject, CEntity* entity)
    {
        CPathObject_FeedbackChanges(pathObject, 0);
        if (((KynapsePathObject*)pathObject)->m_managed != 0) Module1.SSystemPathObjectCheckAccident((KynapsePathObject*)pathObject, entity);
    }
    public static void DeletePointWrapper(CPointWrapper* pointWrapper) { NativeHeap.Delete(pointWrapper); }
    public static KynapseAgent* CBrain_AddAgent(CBrain* brain) { return KynapseEntities.NewAgent((KynapseBrain*)brain, 0); }
    public static KynapseBrainService* CBrain_AddService(CBrain* brain) { return KynapseEntities.NewBrainService((KynapseBrain*)brain, (uint)sizeof(KynapseBrainService), 0); }
    public static KynapseWorldService* CWorld_AddService(sbyte* name)
    {
        KynapseWorldService* s = KynapseEntities.NewWorldService(0);
        s->m_name = name;
        return s;
    }
    public static CEntityAttribute* CEntity_GetAttribute(CEntity* entity, int kind) { return (CEntityAttribute*)((KynapseEntity*)entity)->m_attributes[kind]; }
    public static CActionAttribute* CAction_GetAttribute(CAction* action, int kind) { return (&((KynapseAction*)action)->m_rotate)[kind]; }
}

internal unsafe partial class Module1
{
    // CAction::Reset: the attributes are no longer up to date
    internal static void ActionReset(CAction* action)
    {
        KynapseAction* a = (KynapseAction*)action;
        a->m_speed->m_upToDate = 0; a->m_rotate->m_upToDate = 0; a->m_shoot->m_upToDate = 0; a->m_verticalSpeed->m_upToDate = 0;
        a->m_shoot->m_on = 0;
    }
    // CEntityVisualAcuteness::SetVisibilityAngle, kept within a full turn
    internal static void EntityVisualAcutenessSetAngle(CEntityVisualAcuteness* attribute, float angle)
    {
        *(float*)((byte*)attribute + 8) = Math.Max(0f, Math.Min(angle, (float)(2 * Math.PI)));
    }
    internal static CEntityDefinition* AiWorldGetEntityDefinition(int world, sbyte* name) { return KynapseEntities.FindDefinition(name); }
    internal static CEntity* AiWorldCreateEntity(sbyte* name, CEntityDefinition* definition, uint mask, void* userData) { return KynapseEntities.CreateEntity(definition, mask, userData); }
    internal static void EntityDestroy(CEntity* entity) { KynapseEntities.Destroy(entity); }
    // the glue objects' destructors: the managed side hears of it through the remove callbacks
    internal static void KynapseEntityDestroy(KynapseEntity* entity) { KynapseEntities.Destroy((CEntity*)entity); }
    internal static void KynapsePathObjectDestroy(KynapsePathObject* pathObject) { KynapseEntities.Destroy((CEntity*)pathObject); }
    internal static void KynapseBrainDestroy(KynapseBrain* brain) { if (brain->m_managed != 0) SSystemBrainRemove(brain); brain->m_managed = 0; }
    internal static void KynapseActionDestroy(KynapseAction* action) { if (action->m_managed != 0) SSystemActionRemove(action); action->m_managed = 0; }
    // KynapseEntity::GetInput: a registered entity asks its managed side
    internal static byte KynapseEntityGetInput(KynapseEntity* entity) { return entity->m_managed != 0 ? SSystemEntityGetInput(entity) : (byte)1; }
    // Initialize(configData) of CEntity, CBrain, CAgent and the services: they need their config block
    internal static byte EntityInitialize(CEntity* entity, CData* configData) { return (byte)(configData != null ? 1 : 0); }
    internal static byte BrainInitialize(CBrain* brain, CData* configData) { return (byte)(configData != null ? 1 : 0); }
    internal static byte AgentInitialize(CAgent* agent, CData* configData) { return (byte)(configData != null ? 1 : 0); }
    internal static byte BaseServiceInitialize(CBaseService* service, CData* configData) { return (byte)(configData != null ? 1 : 0); }
    // CHideShootAgent states (HideShootAgentSetState): hide, shoot, reload
    internal static int hideShootStateHide = 0, hideShootStateShoot = 1, hideShootStateReload = 2;
}
