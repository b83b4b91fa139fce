// Stand-in for the Reality engine core: the native Actor and World objects, the World_* functions,
// the engine counters (EngineGetStatistics), the script id, and the script-system hooks (ActorGetKey, EngineDomainUnloaded).
// Actor and World keep what the scripts set on them; the world holds its actors and volumes.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using ScriptingSystem;

public enum Shadows
{
    SHADOWS_NONE = 0,
    SHADOWS_DROP = 1,
    SHADOWS_STENCIL = 2
}

[Flags]
public enum PHYSICS_FLAGS
{
    PF_NONE = 0,
    PF_GRAVITY = 1,
    PF_FLYING = 2,
    PF_RIGIDBODY = 4
}

[StructLayout(LayoutKind.Sequential)]
public struct ActorGUID
{
    public int data1, data2, data3;
    public int data4a, data4b;
}

// The handles of an actor's exclusion list
public unsafe struct HandleList
{
    public const int Capacity = 64;
    public int Count;
    public fixed int Items[Capacity];

    public int this[int index]
    {
        get { return Items[index]; }
    }

    public void Add(int handle)
    {
        if (!Contains(handle) && Count < Capacity)
            Items[Count++] = handle;
    }

    public void Remove(int handle)
    {
        for (int i = 0; i < Count; i++)
            if (Items[i] == handle)
            {
                Items[i] = Items[--Count];
                return;
            }
    }

    public bool Contains(int handle)
    {
        for (int i = 0; i < Count; i++)
            if (Items[i] == handle)
                return true;
        return false;
    }
}

public unsafe partial struct Actor
{
    [FieldOffset(4)] public int Key;
    [FieldOffset(4)] public int m_hashCode;
    [FieldOffset(8)] public int RefHandle;
    [FieldOffset(16)] public Vector Location;
    [FieldOffset(28)] public Vector Velocity;
    [FieldOffset(40)] public Matrix Rotation;
    [FieldOffset(104)] public BBox CollisionBox;
    [FieldOffset(128)] public ActorGUID UniqueID;
    [FieldOffset(152)] public World* world;
    [FieldOffset(160)] public Model* MyModel;
    [FieldOffset(168)] public Material* ActorGroundMat;
    [FieldOffset(176)] public Actor* ExcludeLightActor;
    [FieldOffset(184)] public Actor* IgnoreActor;
    [FieldOffset(192)] public Actor* m_parent;
    [FieldOffset(200)] public float LifeTime;
    [FieldOffset(204)] public float Opacity;
    [FieldOffset(208)] public float LODRatio;
    [FieldOffset(212)] public float VisibleDistanceRatio;
    [FieldOffset(216)] public float mass;
    [FieldOffset(220)] public float Friction;
    [FieldOffset(224)] public float UserFloat;
    [FieldOffset(228)] public float IndoorOutdoorStateUpdateRate;
    [FieldOffset(232)] public int UserInt;
    [FieldOffset(236)] public int CurrentState;
    [FieldOffset(240)] public Shadows ShadowType;
    [FieldOffset(244)] public PHYSICS_FLAGS PhysicsFlags;
    [FieldOffset(248)] public COLLISION_FLAGS CollisionFlags;
    [FieldOffset(252)] public uint UserCollisionFlags;
    [FieldOffset(256)] public uint IgnoreUserCollisionFlags;
    [FieldOffset(260)] public sbyte MaterialAlphaBlending;
    [FieldOffset(261)] public byte bIsExclusionList;
    [FieldOffset(262)] public bool ForceBSPUpdate;
    [FieldOffset(263)] public bool IsSelected;
    [FieldOffset(264)] public bool BakeTransformation;
    [FieldOffset(265)] public bool ForceDropShadowRedraw;
    [FieldOffset(266)] public bool HasIncludeExcludeList;
    [FieldOffset(267)] public bool UpdateMyModelLighting;
    [FieldOffset(268)] public bool AutoUpdateModelTransformation;
    [FieldOffset(269)] public bool AllowLightIncludeExclude;
    [FieldOffset(270)] public bool Exportable;
    [FieldOffset(271)] public bool Prefab;
    [FieldOffset(272)] public bool StaticObject;
    [FieldOffset(273)] public bool AllowOcclusionTest;
    [FieldOffset(274)] public bool GhostObject;
    [FieldOffset(275)] public bool Selectable;
    [FieldOffset(276)] public bool IsHidden;
    [FieldOffset(277)] public bool DropShadowHighRez;
    [FieldOffset(278)] public bool ForceDropShadowDraw;
    [FieldOffset(279)] public bool IsFrozen;
    [FieldOffset(280)] public bool CollidesRays;
    [FieldOffset(281)] public bool UpdateIndoorOutdoorState;
    [FieldOffset(282)] public bool IsInside;
    [FieldOffset(283)] public bool IsOutside;
    [FieldOffset(284)] public bool AcceptsDecals;
    // the actor's name, a std::string (the AI reads it at +516)
    [FieldOffset(516)] public std.basic_string m_name;
    // +800..+1008 the prefab's fields, +1052..+2106 the network actor's, +2048..+2300 a light's
    [FieldOffset(2400)] public HandleList ExclusionList;
    [FieldOffset(2660)] public HandleList DropShadowPartners;

    public Actor* GetParent() { return m_parent; }
    public void SetParent(Actor* parent) { m_parent = parent; }
    public void AddExclusion(int handle) { ExclusionList.Add(handle); }
    public void RemoveExclusion(int handle) { ExclusionList.Remove(handle); }
    public bool ExclusionListContains(int handle) { return ExclusionList.Contains(handle); }
    public void AddDropShadowPartner(Actor* partner) { DropShadowPartners.Add(partner->RefHandle); }
    public void RemoveDropShadowPartner(Actor* partner) { DropShadowPartners.Remove(partner->RefHandle); }

    public void CopyInclusionsExclusions(Actor* source)
    {
        ExclusionList = source->ExclusionList;
        bIsExclusionList = source->bIsExclusionList;
        HasIncludeExcludeList = source->HasIncludeExcludeList;
    }
}

public unsafe partial struct World
{
    [FieldOffset(8)] public int m_mscriptid;
    [FieldOffset(12)] public bool m_IsServer;
    [FieldOffset(13)] public bool m_WorldPostProcessFxEnabled;
    [FieldOffset(14)] public bool DoDrawMeshes;
    [FieldOffset(15)] public bool DoFlips;
    [FieldOffset(16)] public bool DoSetSHStates;
    [FieldOffset(17)] public bool AutomaticallyPostRenderFXManager;
    [FieldOffset(18)] public bool DoPostRender;
    [FieldOffset(19)] public bool m_IsLoading;
    [FieldOffset(20)] public bool m_IsUnloading;
    [FieldOffset(24)] public FloatColor m_FogColor;
    [FieldOffset(40)] public float m_FogDistance;
    [FieldOffset(44)] public float m_FogExponent;
    [FieldOffset(48)] public float m_FogStartDistance;
    [FieldOffset(52)] public int m_ClipPlaneDistance;
    [FieldOffset(56)] public int m_FogMode;
    [FieldOffset(3028)] public int m_Key;

    public Actor* LookupActorByHandle(int handle)
    {
        fixed (World* self = &this)
        {
            foreach (IntPtr a in EngineCore.ActorsOf(self))
                if (((Actor*)a)->RefHandle == handle)
                    return (Actor*)a;
        }
        return null;
    }
}

// What the engine core keeps beside its native objects
public static unsafe partial class EngineCore
{
    static readonly Dictionary<IntPtr, List<IntPtr>> s_worldActors = new Dictionary<IntPtr, List<IntPtr>>();
    static readonly Dictionary<IntPtr, List<KeyValuePair<int, BBox>>> s_volumes = new Dictionary<IntPtr, List<KeyValuePair<int, BBox>>>();
    static int s_nextHandle = 1;
    static int s_nextGuid = 0x1000;
    internal static int* s_stats;
    public static float FrameSeconds = 1f / 30f;

    public const int VolumeIndoors = 0;

    public static List<IntPtr> ActorsOf(World* world)
    {
        List<IntPtr> list;
        if (!s_worldActors.TryGetValue((IntPtr)world, out list))
            s_worldActors[(IntPtr)world] = list = new List<IntPtr>();
        return list;
    }

    // A native actor in a world, as the engine's map loader or spawner makes it
    public static Actor* NewActor(World* world, string name)
    {
        Actor* a = (Actor*)NativeHeap.New((uint)sizeof(Actor));
        a->RefHandle = s_nextHandle++;
        a->UniqueID.data1 = s_nextGuid++;
        a->UniqueID.data2 = a->RefHandle;
        a->UniqueID.data3 = Environment.TickCount;
        a->LifeTime = -1f;
        a->Opacity = 1f;
        a->LODRatio = 1f;
        a->VisibleDistanceRatio = 1f;
        a->mass = 1f;
        a->Selectable = true;
        a->Exportable = true;
        a->CollidesRays = true;
        Module1.MatrixIdentity(&a->Rotation);
        a->CollisionBox.min = new Vector(-0.5f, -0.5f, -0.5f);
        a->CollisionBox.max = new Vector(0.5f, 0.5f, 0.5f);
        Module1.StdStringAssign(&a->m_name, name ?? "");
        SetWorld(a, world);
        return a;
    }

    public static void SetWorld(Actor* a, World* world)
    {
        if (a->world != null)
            ActorsOf(a->world).Remove((IntPtr)a);
        a->world = world;
        if (world != null)
            ActorsOf(world).Add((IntPtr)a);
    }

    public static void DeleteActor(Actor* a)
    {
        SetWorld(a, null);
        NativeHeap.Delete(a);
    }

    public static void AddVolume(World* world, int volumeType, Vector min, Vector max)
    {
        List<KeyValuePair<int, BBox>> list;
        if (!s_volumes.TryGetValue((IntPtr)world, out list))
            s_volumes[(IntPtr)world] = list = new List<KeyValuePair<int, BBox>>();
        BBox box;
        box.min = min;
        box.max = max;
        list.Add(new KeyValuePair<int, BBox>(volumeType, box));
    }

    public static bool InVolume(World* world, Vector* location, int volumeType)
    {
        List<KeyValuePair<int, BBox>> list;
        if (s_volumes.TryGetValue((IntPtr)world, out list))
            foreach (KeyValuePair<int, BBox> v in list)
            {
                BBox box = v.Value;
                if (v.Key == volumeType && Module1.BBoxContainsPoint(&box, location))
                    return true;
            }
        return false;
    }

    internal static void Forget(World* world)
    {
        foreach (IntPtr a in ActorsOf(world).ToArray())
            ((Actor*)a)->world = null;
        s_worldActors.Remove((IntPtr)world);
        s_volumes.Remove((IntPtr)world);
    }
}

namespace ScriptingSystem
{
    public static unsafe partial class NativeMethods
    {
        // The id under which the engine knows this scripting system
        public static int ScriptId = 1;

        public static World* World_Create(World* world)
        {
            world->DoDrawMeshes = true;
            world->DoFlips = true;
            world->DoSetSHStates = true;
            world->AutomaticallyPostRenderFXManager = true;
            world->DoPostRender = true;
            world->m_FogColor.a = 1f;
            world->m_FogDistance = 1000f;
            world->m_FogExponent = 1f;
            world->m_ClipPlaneDistance = 5000;
            EngineCore.ActorsOf(world);
            return world;
        }

        public static void World_Destroy(World* world)
        {
            EngineCore.Forget(world);
        }

        public static bool World_GetIsUnloading(World* world) { return world->m_IsUnloading; }
        public static bool World_GetIsLoading(World* world) { return world->m_IsLoading; }

        public static void World_SetFogColor(World* world, FloatColor color, float distance, int mode, int startDistance)
        {
            world->m_FogColor = color;
            world->m_FogDistance = distance;
            world->m_FogMode = mode;
            world->m_FogStartDistance = startDistance;
        }

        public static float World_GetFogDistance(World* world) { return world->m_FogDistance; }
        public static float World_GetFogExponent(World* world) { return world->m_FogExponent; }
        public static float World_GetFogStartDistance(World* world) { return world->m_FogStartDistance; }
        public static float World_GetClipPlaneDistance(World* world) { return world->m_ClipPlaneDistance; }
        public static void World_SetClipPlaneDistance(World* world, int distance) { world->m_ClipPlaneDistance = distance; }

        public static bool World_IsIndoors(World* world, Vector* location)
        {
            return EngineCore.InVolume(world, location, EngineCore.VolumeIndoors);
        }

        public static bool World_IsInVolumeType(World* world, Vector* location, int volumeType)
        {
            return EngineCore.InVolume(world, location, volumeType);
        }

        // Moves the actor by its velocity over one frame
        public static void World_RunPhysics(World* world, Actor* actor)
        {
            float dt = EngineCore.FrameSeconds;
            actor->Location.x += actor->Velocity.x * dt;
            actor->Location.y += actor->Velocity.y * dt;
            actor->Location.z += actor->Velocity.z * dt;
        }

        // The world's tick: its actors' physics, then the scripts of the world
        public static void World_Tick(World* world)
        {
            foreach (IntPtr a in EngineCore.ActorsOf(world).ToArray())
                if (((Actor*)a)->LifeTime != 0 && !((Actor*)a)->IsFrozen && !((Actor*)a)->StaticObject)
                    World_RunPhysics(world, (Actor*)a);
            Module1.SSystemScriptsTickAll(world);
        }

        public static void World_NewWorld(World* world)
        {
            World_UnLoad(world);
            World_Create(world);
        }

        public static void World_UnLoad(World* world)
        {
            world->m_IsUnloading = true;
            foreach (IntPtr a in EngineCore.ActorsOf(world).ToArray())
                ((Actor*)a)->LifeTime = 0;
            EngineCore.Forget(world);
            world->m_IsUnloading = false;
        }

        // The render passes of the world that reach the scripts
        public static void World_Render(World* world, Camera* camera)
        {
            Module1.SSystemActorsPreRender(world, camera);
            Module1.SSystemActorsOnRender(world, camera);
            Module1.SSystemActorsHDRRender(world, camera);
            Module1.SSystemActorsMotionBlurRender(world, camera);
        }

        public static void World_PostRender(World* world, Camera* camera)
        {
            Module1.SSystemActorsPostRender(world, camera);
            if (world->AutomaticallyPostRenderFXManager)
                FXManager_PostRender(FXManager_GetFXManager(), camera, true);
        }
    }
}

internal unsafe partial class Module1
{
    // The actor's managed key
    internal static int ActorGetKey(Actor* actor)
    {
        return actor->Key;
    }

    // The engine's statistics block; +48 counts the script actors ticked
    internal static void* EngineGetStatistics()
    {
        if (EngineCore.s_stats == null)
            EngineCore.s_stats = (int*)NativeHeap.New(64);
        return EngineCore.s_stats;
    }

    // The engine forgets the scripting system's hooks when the domain goes
    internal static void EngineDomainUnloaded()
    {
        StandInEngine.DomainUnloaded();
    }

    internal static void MatrixIdentity(Matrix* m)
    {
        float* f = (float*)m;
        for (int i = 0; i < 16; i++)
            f[i] = (i % 5 == 0) ? 1f : 0f;
    }
}
