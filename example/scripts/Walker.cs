// The example's game script: a world for the map and an actor that walks, and reports a touch and a landing
using System;
using ScriptingSystem;

public class ExampleGame : LogicCore
{
    public override void Initialize() { Console.WriteLine("script: Initialize"); }

    public override MWorld LoadMap(string mapFileName, bool IsServer)
    {
        Console.WriteLine("script: LoadMap " + mapFileName);
        return new MWorld();
    }

    public override void WorldLoaded(MWorld loadWorld) { Console.WriteLine("script: WorldLoaded"); }
    public override void ShutDown() { Console.WriteLine("script: ShutDown"); }
}

public class Walker : MActor
{
    public override void Tick()
    {
        Location.x += 1.5f;
        Location.y += 0.5f;
    }

    public override void Touched(MActor other, MCollisionInfo info)
    {
        Console.WriteLine("script: " + Name + " touched " + (other == null ? "the world" : other.Name));
    }

    public override void Landed(MVector hitVelocity)
    {
        Console.WriteLine("script: " + Name + " landed at speed " + hitVelocity.z);
    }
}
