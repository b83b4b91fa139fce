// The tests' game: a LogicCore and actor classes that note what the engine makes them do
using System.Collections.Generic;
using ScriptingSystem;

public class Game : LogicCore
{
    /// <summary>
    /// Log is static, so every Game instance appends to one list, in the order the engine calls the
    /// overrides, and a test can check that sequence.
    /// </summary>
    public static List<string> Log = new List<string>();
    /// <summary>
    /// World holds the MWorld made by the latest LoadMap call; each call replaces it.
    /// </summary>
    public static MWorld World;

    public override void Initialize() { Log.Add("Initialize"); }

    /// <summary>
    /// IsServer is ignored: each call logs the file name, builds a new MWorld, and returns the same
    /// object it stores in World.
    /// </summary>
    public override MWorld LoadMap(string mapFileName, bool IsServer)
    {
        Log.Add("LoadMap " + mapFileName);
        World = new MWorld();
        return World;
    }

    /// <summary>
    /// Both flags are read at the moment of this call, so the entry shows whether the world and
    /// MHelpers still report loading once WorldLoaded runs.
    /// </summary>
    public override void WorldLoaded(MWorld loadWorld) { Log.Add("WorldLoaded loading " + loadWorld.IsLoading + " " + MHelpers.IsLoadingMap); }
    public override bool TickApplication() { Log.Add("TickApplication"); return true; }
    public override bool FrameRender() { Log.Add("FrameRender"); return true; }
    /// <summary>
    /// A change to 800 by 600 logs "Resolution 800x600".
    /// </summary>
    public override void ResolutionChanged(int newWidth, int newHeight) { Log.Add("Resolution " + newWidth + "x" + newHeight); }
    public override void ReloadPreferences() { Log.Add("ReloadPreferences"); }
    public override void ShutDown() { Log.Add("ShutDown"); }
}

public class Mover : MActor
{
    public List<string> Calls = new List<string>();
    public float Speed { get; set; }
    [UnSerializable]
    public string Secret { get; set; }

    /// <summary>
    /// Each tick appends to Calls and then moves the actor along x by Speed, so with Speed 2 three
    /// ticks move Location.x by 6.
    /// </summary>
    public override void Tick() { Calls.Add("Tick"); Location.x += Speed; }
    public override void PreRender(MCamera camera) { Calls.Add("PreRender"); }
    public override void OnRender(MCamera camera) { Calls.Add("OnRender"); }
    public override void PostRender(MCamera camera) { Calls.Add("PostRender"); }
    public override void HDRRender(MCamera camera) { Calls.Add("HDRRender"); }
    public override void MotionBlurRender(MCamera camera) { Calls.Add("MotionBlurRender"); }
    /// <summary>
    /// A null other is logged as "world", then normal.z, and the friction only when info.mat is
    /// set, giving for example "Touched world 1" or "Touched Ball 0 0.5".
    /// </summary>
    public override void Touched(MActor other, MCollisionInfo info) { Calls.Add("Touched " + (other == null ? "world" : other.Name) + " " + info.normal.z + (info.mat == null ? "" : " " + info.mat.Friction)); }
    /// <summary>
    /// Unlike Touched, this reads other.Name directly, so other must be non-null here.
    /// </summary>
    public override void UnTouched(MActor other) { Calls.Add("UnTouched " + other.Name); }
    public override void Landed(MVector hitVelocity) { Calls.Add("Landed " + hitVelocity.z); }
    public override void AddImpulse(MVector impulse) { Calls.Add("Impulse " + impulse.x); }
    /// <summary>
    /// dest must be a Mover or the cast throws; only Speed is copied, so the clone keeps its own
    /// Calls list and Secret.
    /// </summary>
    public override void Clone(MActor dest) { ((Mover)dest).Speed = Speed; Calls.Add("Clone"); }
    public override void DeserializationComplete() { Calls.Add("DeserializationComplete"); }
    /// <summary>
    /// The call is logged first and then passed to base, so the base behaviour still runs.
    /// </summary>
    protected override void SetWorld(MWorld world) { Calls.Add("SetWorld"); base.SetWorld(world); }
}

// An actor class the editor may not insert
[System.ComponentModel.Localizable(true)]
public class Hidden : MActor
{
}
