// Plays the engine's part with the stand-in engine: starts the scripting system on a script folder
// (default: example/scripts), loads a map, spawns the script's actor, runs frames, raises a touch and a
// landing, and shuts down.
using System;
using System.IO;
using ScriptingSystem;

static class Program
{
    static int Main(string[] args)
    {
        string scripts = args.Length > 0 ? args[0] : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../scripts");
        Console.WriteLine("engine: starting the scripting system on " + Path.GetFullPath(scripts));
        if (!StandInEngine.Start(scripts))
            return 1;

        MWorld world = StandInEngine.LoadMap("example.map", false);
        MActor actor = StandInEngine.Spawn(world, args.Length > 1 ? args[1] : "Walker", "walker");
        for (int frame = 0; frame < 5; frame++)
        {
            StandInEngine.RunFrames(1);
            if (actor != null)
                Console.WriteLine("engine: frame " + StandInEngine.Frame + ", " + actor.Name + " at " + actor.Location.x.ToString("0.0") + ", " + actor.Location.y.ToString("0.0") + ", " + actor.Location.z.ToString("0.0"));
        }
        if (actor != null)
        {
            StandInEngine.Touch(actor, null, new MVector(0, 0, 1), actor.Location, 0);
            StandInEngine.Land(actor, new MVector(0, 0, -4));
        }
        StandInEngine.Shutdown();
        Console.WriteLine("engine: shut down");
        return 0;
    }
}
