// Stand-in for the engine's exported native functions that the wrappers call through
// `using static ScriptingSystem.NativeMethods`. Each area of the stand-in adds its part.
namespace ScriptingSystem
{
    public static unsafe partial class NativeMethods
    {
    }
}
