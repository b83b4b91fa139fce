/*
 * Exercises the scripting layer end to end. Engine compiles the scripts folder through
 * StandInEngine, and each CoreTests fact then loads test.map, spawns script actors and drives
 * frames, events, cloning, serialization and shutdown. Results are read back through reflection
 * from the script's static Game.Log list and from each actor's Calls list. Parallel test runs are
 * turned off for the whole assembly because every fact shares static state such as
 * LogicCore.s_logicCore, ScriptingEngine.s_assembly, MWorld.s_worlds and MActor.s_actors. A fact
 * that restarts or shuts down the engine leaves the next Engine.Start to compile again.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ScriptingSystem;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Starts the stand-in engine once on tests/scripts; every test class runs behind it
public static class Engine
{
    /// <summary>
    /// Set only after a successful start, and never reset here; Start also checks
    /// LogicCore.s_logicCore, so a shutdown by another fact still forces a fresh start.
    /// </summary>
    static bool s_started;
    /// <summary>
    /// Resolves three directories up from the test output folder to the project's scripts
    /// directory; it is public so a fact that starts on another folder can restart on this one
    /// afterwards.
    /// </summary>
    public static string ScriptFolder = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../scripts"));

    public static void Start()
    {
        // Both conditions are needed: the flag alone would skip the restart after
        // DestroyDomainShutsTheGameDown clears s_logicCore.
        if (s_started && LogicCore.s_logicCore != null)
            return;
        // The process id keeps the compile output of concurrent test runs apart; it must be set
        // before Start, which writes its cache under TempPath.
        StandInEngine.TempPath = Path.Combine(Path.GetTempPath(), "ssys-tests-" + System.Diagnostics.Process.GetCurrentProcess().Id);
        Assert.True(StandInEngine.Start(ScriptFolder));
        s_started = true;
    }

    /// <summary>
    /// Reads the static Log field of the compiled Game type through the loaded script assembly, so
    /// it is only valid while an engine has been started.
    /// </summary>
    public static List<string> Log { get { return (List<string>)ScriptingEngine.s_assembly.GetType("Game").GetField("Log").GetValue(null); } }

    /// <summary>
    /// Calls is a per-instance field on the script actor class, so each actor keeps its own event
    /// history.
    /// </summary>
    public static List<string> Calls(MActor actor) { return (List<string>)actor.GetType().GetField("Calls").GetValue(actor); }

    public static MWorld World()
    {
        Start();
        // Each call loads test.map again and returns a new world, so facts do not share actors
        // through their worlds.
        return StandInEngine.LoadMap("test.map", false);
    }
}

public class CoreTests
{
    [Fact]
    public unsafe void StartCompilesLoadsAndInitializesTheGame()
    {
        Engine.Start();
        Assert.NotNull(LogicCore.s_logicCore);
        Assert.Equal("Game", LogicCore.s_logicCore.GetType().Name);
        Assert.Contains("Initialize", Engine.Log);
        Assert.True(ScriptingEngine.s_initialized);
        // Mover is an insertable script class; an unknown name and the Hidden class both report
        // false.
        Assert.True(Module1.SSystemClassIsInsertable(NativeHeap.NewString("Mover")));
        Assert.False(Module1.SSystemClassIsInsertable(NativeHeap.NewString("NoSuchClass")));
        Assert.False(Module1.SSystemClassIsInsertable(NativeHeap.NewString("Hidden")));
    }

    [Fact]
    public void SecondStartUsesTheCacheAndAnEditedScriptIsRecompiled()
    {
        // A unique folder and its own TempPath keep this fact's cache away from the shared scripts
        // build, which the finally block restarts on.
        string folder = Path.Combine(Path.GetTempPath(), "ssys-cache-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(folder);
        string script = Path.Combine(folder, "G.cs"), extra = Path.Combine(folder, "Extra.cs");
        File.WriteAllText(script, "public class G : ScriptingSystem.LogicCore { }");
        File.WriteAllText(extra, "public class Extra { }");
        string temp = StandInEngine.TempPath;
        StandInEngine.TempPath = folder + "-tmp";
        try
        {
            Assert.True(StandInEngine.Start(folder));
            string first = ScriptingEngine.s_assemblyFile;
            Assert.True(StandInEngine.Start(folder));
            // An unchanged folder reuses the compiled assembly, so the assembly file path stays
            // the same.
            Assert.Equal(first, ScriptingEngine.s_assemblyFile);

            // Without the cache file the start compiles afresh
            File.Delete(StandInEngine.TempPath + "\\" + Path.GetFileName(folder) + ".log");
            Assert.True(StandInEngine.Start(folder));
            Assert.NotEqual(first, ScriptingEngine.s_assemblyFile);

            File.WriteAllText(script, "public class G : ScriptingSystem.LogicCore { public int X; }");
            // Moving the timestamp a minute ahead makes the edited script newer than the cached
            // build even when both writes land in the same clock tick.
            File.SetLastWriteTime(script, DateTime.Now.AddMinutes(1));
            Assert.True(StandInEngine.Start(folder));
            // The new public field X proves that the running LogicCore comes from the recompiled
            // assembly.
            Assert.NotNull(LogicCore.s_logicCore.GetType().GetField("X"));

            // A removed script is gone after the next start; a script that does not compile fails the start
            File.Delete(extra);
            Assert.True(StandInEngine.Start(folder));
            Assert.Null(ScriptingEngine.s_assembly.GetType("Extra"));
            File.WriteAllText(script, "public class G : ScriptingSystem.LogicCore { int }");
            // Two minutes ahead keeps this edit newer than the one made at plus one minute.
            File.SetLastWriteTime(script, DateTime.Now.AddMinutes(2));
            Assert.False(StandInEngine.Start(folder));
        }
        finally
        {
            StandInEngine.TempPath = temp;
            // Restores the shared scripts build so that the facts run after this one find the Game
            // class again.
            Assert.True(StandInEngine.Start(Engine.ScriptFolder));
        }
    }

    [Fact]
    public void MapLoadRegistersTheWorldAndFramesTickAndRenderIt()
    {
        MWorld world = Engine.World();
        // The script's static World field holds the same MWorld object that the map load returned.
        Assert.Same(world, (MWorld)ScriptingEngine.s_assembly.GetType("Game").GetField("World").GetValue(null));
        Assert.Contains("LoadMap test.map", Engine.Log);
        Assert.Contains("WorldLoaded loading True True", Engine.Log);
        Assert.False(world.IsLoading || MHelpers.IsLoadingMap);
        Assert.True(MServer.IsMapLoaded("test.map"));
        Assert.False(MServer.IsMapLoaded("other.map"));

        MActor mover = StandInEngine.Spawn(world, "Mover", "m1");
        mover.GetType().GetProperty("Speed").SetValue(mover, 2f);
        mover.Velocity.z = 30f;
        StandInEngine.RunFrames(3);
        // With Speed 2 the mover advances 2 along x per frame, so three frames give 6; Velocity.z
        // of 30 brings z to 3 over the same frames.
        Assert.Equal(6f, mover.Location.x, 3);
        Assert.Equal(3f, mover.Location.z, 3);
        // Each frame calls the actor hooks in this order, starting with Tick and ending with
        // PostRender.
        Assert.Equal(new[] { "Tick", "PreRender", "OnRender", "HDRRender", "MotionBlurRender", "PostRender" }, Engine.Calls(mover).Take(6));
        Assert.Contains("TickApplication", Engine.Log);
        Assert.Contains("FrameRender", Engine.Log);

        // A LifeTime of 0 stops further Tick calls, so the Tick count taken before the frame is
        // unchanged after it.
        mover.LifeTime = 0;
        int ticks = Engine.Calls(mover).Count(c => c == "Tick");
        StandInEngine.RunFrames(1);
        Assert.Equal(ticks, Engine.Calls(mover).Count(c => c == "Tick"));
    }

    [Fact]
    public unsafe void WorldFogClipAndVolumes()
    {
        MWorld world = Engine.World();
        world.ClipPlaneDistance = 250;
        Assert.Equal(250f, world.ClipPlaneDistance);
        world.FogColor = new MFloatColor(0.5f, 0.25f, 0f, 1f);
        // Setting FogColor writes straight through to the native world struct and also sets its
        // fog mode to 2.
        Assert.Equal(0.5f, world.m_world->m_FogColor.r);
        Assert.Equal(2, world.m_world->m_FogMode);
        // The Indoors box spans 0 to 10 on each axis and the Water box spans 20 to 30 on x, so
        // (5,5,5) is indoors only and (25,5,5) is in water only.
        EngineCore.AddVolume(world.m_world, (int)MVolumeType.Indoors, new Vector(0, 0, 0), new Vector(10, 10, 10));
        EngineCore.AddVolume(world.m_world, (int)MVolumeType.Water, new Vector(20, 0, 0), new Vector(30, 10, 10));
        Assert.True(world.IsIndoors(new MVector(5, 5, 5)));
        Assert.False(world.IsIndoors(new MVector(25, 5, 5)));
        Assert.True(world.IsInVolumeType(new MVector(25, 5, 5), MVolumeType.Water));
        Assert.False(world.IsInVolumeType(new MVector(5, 5, 5), MVolumeType.Water));
    }

    [Fact]
    public unsafe void ActorEventsReachTheScript()
    {
        MWorld world = Engine.World();
        MActor a = StandInEngine.Spawn(world, "Mover", "a");
        MActor b = StandInEngine.Spawn(world, "Mover", "b");
        // The logged line carries the other actor's name, the z of the normal and the first value
        // given to NewMaterial, so this call gives "Touched b 1 0.7".
        StandInEngine.Touch(a, b, new MVector(0, 0, 1), new MVector(1, 2, 3), 0.5, new MMaterial(StandInModels.NewMaterial(0.7f, 0f)));
        // With no other actor the event is logged as "world", and no material value follows.
        StandInEngine.Touch(a, null, new MVector(0, 0, -1), new MVector(1, 2, 3), 0.5);
        StandInEngine.UnTouch(a, b);
        StandInEngine.Land(a, new MVector(0, 0, -9));
        StandInEngine.Impulse(a, new MVector(4, 0, 0));
        Assert.Equal(new[] { "Touched b 1 0.7", "Touched world -1", "UnTouched b", "Landed -9", "Impulse 4" }, Engine.Calls(a));
        // Spawning a class the script does not define returns null instead of throwing.
        Assert.Null(StandInEngine.Spawn(world, "NoSuchClass", "x"));
    }

    [Fact]
    public void SetWorldCloneAndSerialize()
    {
        MWorld world = Engine.World();
        MWorld other = StandInEngine.NewWorld();
        MActor a = StandInEngine.Spawn(world, "Mover", "a");
        a.GetType().GetProperty("Speed").SetValue(a, 7f);
        a.UserInt = 42;

        StandInEngine.MoveToWorld(a, other);
        Assert.Same(other, a.MyWorld);
        Assert.Contains(a, other.MActors.Cast<MActor>());
        Assert.DoesNotContain(a, world.MActors.Cast<MActor>());

        // The clone copies the script property Speed and the UserInt field, raises
        // DeserializationComplete on the copy and gives it its own GUID, which can be found in the
        // world the source was moved to.
        MActor copy = StandInEngine.Clone(a, "copy");
        Assert.Equal(7f, (float)copy.GetType().GetProperty("Speed").GetValue(copy));
        Assert.Equal(42, copy.UserInt);
        Assert.Contains("DeserializationComplete", Engine.Calls(copy));
        Assert.False(MActor.CompareActorGUIDS(a, copy));
        Assert.Same(copy, MActor.GetActorWithGUID(other, copy.GuidData1, copy.GuidData2, copy.GuidData3, ""));

        string xml = StandInEngine.SerializeXml(a);
        Assert.Contains("Speed=\"7\"", xml);
        Assert.Contains("LODRatio=\"1\"", xml);
        // UserInt and the script's Secret member stay out of the XML, while Speed and LODRatio are
        // written as attributes.
        Assert.DoesNotContain("UserInt", xml);
        Assert.DoesNotContain("Secret", xml);
        string file = Path.GetTempFileName();
        StandInEngine.SerializeBin(a, file);
        Assert.Contains("Speed=7", File.ReadAllLines(file));
        StandInEngine.DeserializationComplete(a);
        Assert.Contains("DeserializationComplete", Engine.Calls(a));
    }

    [Fact]
    public unsafe void ExclusionListsParentAndLookups()
    {
        MWorld world = Engine.World();
        MActor a = StandInEngine.Spawn(world, "Mover", "a");
        MActor b = StandInEngine.Spawn(world, "Mover", "b");
        a.AddToExclusionList(b);
        // A second add of the same actor does not create a duplicate entry, so the list holds b
        // once.
        a.AddToExclusionList(b);
        Assert.True(a.ExclusionListContains(b));
        Assert.Equal(new[] { b }, a.GetExclusionListActors().Cast<MActor>());
        a.RemoveFromExclusionList(b);
        Assert.Empty(a.GetExclusionListActors());

        b.Parent = a;
        Assert.Same(a, b.Parent);
        b.Parent = null;
        Assert.Null(b.Parent);
        Assert.Same(b, world.FindActor("b"));
        // GetFromActor maps the native actor pointer back to the same managed wrapper.
        Assert.Same(b, MActor.GetFromActor(b.m_actor));
    }

    [Fact]
    public void LifecycleEntriesAndWorldDelete()
    {
        MWorld world = Engine.World();
        StandInEngine.ChangeResolution(800, 600);
        StandInEngine.ReloadPreferences();
        Assert.Contains("Resolution 800x600", Engine.Log);
        Assert.Contains("ReloadPreferences", Engine.Log);

        MWorld engineWorld = StandInEngine.NewWorld();
        StandInEngine.DeleteWorld(engineWorld);
        Assert.DoesNotContain(engineWorld, MWorld.s_worlds.Values.Cast<MWorld>());
        world.Dispose();
        Assert.DoesNotContain(world, MWorld.s_worlds.Values.Cast<MWorld>());
        // an actor index that is not registered is passed over
        Module1.SSystemActorClone(-5, -6);
        Module1.SSystemActorDeserializationComplete(-5);
    }

    [Fact]
    public unsafe void FindAndReplaceReplacesEachMatchOnce()
    {
        // Each of the three native strings gets its own heap block, filled by StdStringAssign
        // below.
        std.basic_string* s = (std.basic_string*)NativeHeap.New(28), find = (std.basic_string*)NativeHeap.New(28), with = (std.basic_string*)NativeHeap.New(28);
        Module1.StdStringAssign(s, "a.b.c");
        Module1.StdStringAssign(find, ".");
        Module1.StdStringAssign(with, "..");
        IntPtr p = (IntPtr)s, f = (IntPtr)find, w = (IntPtr)with;
        // The replacement contains the searched text, so each search must resume past the inserted
        // "..". The five-second wait turns a search that keeps matching its own insert into a
        // failed assert rather than a hung run.
        Assert.True(System.Threading.Tasks.Task.Run(() => Module1.findandreplace((std.basic_string*)p, (std.basic_string*)f, (std.basic_string*)w)).Wait(5000));
        Assert.Equal("a..b..c", new string(Module1.StdStringCStr(s)));
    }

    [Fact]
    public void DestroyDomainShutsTheGameDown()
    {
        MWorld world = Engine.World();
        MActor a = StandInEngine.Spawn(world, "Mover", "a");
        // The list is fetched before Shutdown because Engine.Log goes through the script assembly,
        // which no longer holds a live game afterwards.
        List<string> log = Engine.Log;
        StandInEngine.Shutdown();
        Assert.Contains("ShutDown", log);
        Assert.Null(LogicCore.s_logicCore);
        // An entry call after shutdown finds no game and leaves the actor and world registries
        // empty.
        StandInEngine.ReloadPreferences();
        Assert.Empty(MActor.s_actors);
        Assert.Empty(MWorld.s_worlds);
        // Disposing an actor whose registry entry is already gone must not throw.
        a.Dispose();
    }
}
