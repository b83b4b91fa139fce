// Stand-in for the Reality engine's host loop: the small surface the example and the tests drive. It
// calls the scripting system's SSystem* entries in the order the engine does: start, load a map or make
// a world, spawn script actors, run frames (tick, scripts, render passes), raise actor events, shut down.
using System;
using System.Collections.Generic;
using System.IO;
using ScriptingSystem;

[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("ScriptingSystem.Tests")]

public static unsafe class StandInEngine
{
    public static string TempPath = Path.Combine(Path.GetTempPath(), "ScriptingSystem");
    public static int Frame;
    // The camera the frames render with: the camera handler's current camera
    public static MCamera Camera
    {
        get { return MCameraHandler.GetCamera(); }
    }

    // Starts the scripting system on the game's script folder
    public static bool Start(string scriptFolder)
    {
        Module1.EngineStatisticsRegisterAtExit();
        Frame = 0;
        return Module1.SSystemInitialize(NativeHeap.NewString(Path.GetFullPath(scriptFolder)), NativeHeap.NewString(TempPath));
    }

    // The engine loads a map: the game's LogicCore makes its world, the engine fills it and registers it;
    // the world and the engine are loading until then. The game object keeps the map's world (+16) and file name (+20)
    public static MWorld LoadMap(string mapFile, bool isServer)
    {
        NativeMethods.MT_Get()->bIsLoadingMap = 1;
        World* world = Module1.SSystemLoadMap(NativeHeap.NewString(mapFile), isServer);
        NativeMethods.MT_Get()->bIsLoadingMap = (byte)(world == null ? 0 : 1);
        if (world == null)
            return null;
        world->m_IsServer = isServer;
        world->m_IsLoading = true;
        Module1.SSystemRegisterWorld(world);
        world->m_IsLoading = false;
        NativeMethods.MT_Get()->bIsLoadingMap = 0;
        *(World**)(NetworkLoopback.GameObject + 16) = world;
        NativeHeap.Delete(*(sbyte**)(NetworkLoopback.GameObject + 20));
        *(sbyte**)(NetworkLoopback.GameObject + 20) = NativeHeap.NewString(mapFile);
        return (MWorld)MWorld.s_worlds[world->m_Key];
    }

    // The engine makes a new world of its own and registers it
    public static MWorld NewWorld()
    {
        World* world = NativeMethods.World_Create((World*)NativeHeap.New((uint)sizeof(World)));
        Module1.SSystemRegisterWorld(world);
        return (MWorld)MWorld.s_worlds[world->m_Key];
    }

    // Spawns an actor of a script class (or of the system's own actor classes) in a world
    public static MActor Spawn(MWorld world, string className, string name)
    {
        Actor* actor = EngineCore.NewActor(world.m_world, name);
        int key = Module1.SSystemActorCreate(NativeHeap.NewString(className), actor, world.m_world);
        if (key < 0)
        {
            EngineCore.DeleteActor(actor);
            return null;
        }
        return (MActor)MActor.s_actors[key];
    }

    static List<MWorld> Worlds()
    {
        List<MWorld> worlds = new List<MWorld>();
        foreach (MWorld w in MWorld.s_worlds.Values)
            if (w.m_world != null)
                worlds.Add(w);
        return worlds;
    }

    // Runs frames: the application tick, each world's tick with its scripts, then the render passes
    public static void RunFrames(int count)
    {
        for (int i = 0; i < count; i++)
        {
            EngineClock.Advance(EngineCore.FrameSeconds);
            Module1.SSystemTickApplication();
            foreach (MWorld w in Worlds())
                NativeMethods.World_Tick(w.m_world);
            NativeMethods.CRender_Tick(NativeMethods.CRender_GetRenderer());
            Module1.SSystemFrameRender();
            foreach (MWorld w in Worlds())
            {
                NativeMethods.World_Render(w.m_world, Camera.m_camera);
                NativeMethods.World_PostRender(w.m_world, Camera.m_camera);
            }
            Frame++;
        }
    }

    // A collision of the actor with another (null for the world geometry), with the material it hit
    public static void Touch(MActor actor, MActor other, MVector normal, MVector point, double distance, MMaterial material = null)
    {
        CollisionInfo* info = (CollisionInfo*)NativeHeap.New((uint)sizeof(CollisionInfo));
        info->actualDistance = distance;
        info->normal = *normal.m_vector;
        info->point = *point.m_vector;
        info->mat = material == null ? 0 : (int)material.m_material;
        Module1.SSystemActorTouched(actor.m_actor, other == null ? null : other.m_actor, info);
        NativeHeap.Delete(info);
    }

    public static void UnTouch(MActor actor, MActor other)
    {
        Module1.SSystemActorUnTouched(actor.m_actor, other == null ? null : other.m_actor);
    }

    public static void Land(MActor actor, MVector hitVelocity)
    {
        Module1.SSystemActorLanded(actor.m_actor, hitVelocity.m_vector);
    }

    public static void Impulse(MActor actor, MVector impulse)
    {
        Module1.SSystemActor_AddImpulse(actor.s_actorKey, impulse.m_vector);
    }

    public static void MoveToWorld(MActor actor, MWorld world)
    {
        EngineCore.SetWorld(actor.m_actor, world.m_world);
        Module1.SSystemActorSetWorld(actor.s_actorKey, world.m_world);
    }

    // The engine copies the native actor, spawns its class for the copy and lets the scripts clone
    public static MActor Clone(MActor source, string name)
    {
        MActor copy = Spawn(source.MyWorld, source.GetType().Name, name);
        Actor* dst = copy.m_actor;
        int key = dst->Key, handle = dst->RefHandle;
        ActorGUID guid = dst->UniqueID;
        *dst = *source.m_actor;
        dst->Key = key;
        dst->RefHandle = handle;
        dst->UniqueID = guid;
        dst->m_name = default(std.basic_string);
        copy.Name = name;
        Module1.SSystemActorClone(source.s_actorKey, copy.s_actorKey);
        return copy;
    }

    public static string SerializeXml(MActor actor)
    {
        void* node = XmlStandIn.NewNode("Actor");
        Module1.SSystemActorSerialize(actor.s_actorKey, null, node);
        string xml = XmlStandIn.Element(node).OuterXml;
        XmlStandIn.FreeNode(node);
        return xml;
    }

    public static void SerializeBin(MActor actor, string path)
    {
        _iobuf* file = Module1.fopen(NativeHeap.NewString(path), NativeHeap.NewString("wb"));
        Module1.SSystemActorSerializeBin(actor.s_actorKey, file);
        Module1.fclose(file);
    }

    public static void DeserializationComplete(MActor actor)
    {
        Module1.SSystemActorDeserializationComplete(actor.s_actorKey);
    }

    public static void ChangeResolution(int width, int height)
    {
        NativeMethods.MC_Get()->screenWidth = width;
        NativeMethods.MC_Get()->screenHeight = height;
        Module1.SSystemResolutionChanged(width, height);
    }

    public static void ReloadPreferences()
    {
        Module1.SSystemReloadPreferences();
    }

    // The engine deletes one of its worlds
    public static void DeleteWorld(MWorld world)
    {
        World* native = world.m_world;
        Module1.SSystemWorldDelete(native);
        NativeMethods.World_Destroy(native);
        NativeHeap.Delete(native);
    }

    public static void Shutdown()
    {
        Module1.SSystemDestroyDomain();
        Module1.RunAtExit();
    }

    // EngineDomainUnloaded: the engine drops what it counted for the scripting domain (the scripts ticked)
    internal static void DomainUnloaded()
    {
        *(int*)((byte*)Module1.EngineGetStatistics() + 48) = 0;
    }
}
