/*
 * Declares an empty player class that has no members.
 */
namespace ScriptingSystem
{
    public class MOggPlayer
    {

    }
}
