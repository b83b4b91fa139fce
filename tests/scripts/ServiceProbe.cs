// A script actor that notes, each tick, the time and the input it reads from the engine's services
using System.Collections.Generic;
using ScriptingSystem;

public class ServiceProbe : MActor
{
    /// <summary>
    /// Static, so every probe reads the same control.
    /// </summary>
    public static int Control = 7;
    public List<string> Calls = new List<string>();

    public override void Tick()
    {
        // Logs lines such as "0.0167 0.0167 down pressed", with at most four decimals.
        Calls.Add(MHelpers.DeltaTime.ToString("0.####") + " " + MHelpers.UnscaledDeltaTime.ToString("0.####") + " "
            + (MInput.ControlDown(Control) ? "down" : "up") + (MInput.ControlJustPressed(Control) ? " pressed" : "")
            + (MInput.ControlJustReleased(Control) ? " released" : ""));
    }
}
