// The tests' light class: a script light that brightens a little every frame
using ScriptingSystem;

public class Lamp : MLight
{
    /// <summary>
    /// Adds 0.5 on every tick, so four ticks raise intensity by 2.
    /// </summary>
    public override void Tick() { Intensity += 0.5f; }
}
