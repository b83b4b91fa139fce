/*
 * Gives scripts static queries on the native game and server objects. IsMapLoaded checks the int
 * at offset 16 of the game object, then compares the C string pointed to at offset 20 with the
 * given name, ignoring case: "Level1.map" matches "LEVEL1.MAP". IsMultiplayer reads a byte at
 * offset 89 of the server object. The discovery methods pass the int at offset 188 as the handle
 * to the Module1.ServerDiscovery* functions.
 */
using System.Runtime.InteropServices;

namespace ScriptingSystem
{
    public class MServer
    {
        [return: MarshalAs(UnmanagedType.U1)]
        public static unsafe bool IsMapLoaded(string mapFileName)
        {
            // && stops at a zero slot at offset 16, so the string pointer at 20 is only read when
            // that slot is set.
            return *(int*)((byte*)Module1.GetGameObject() + 16) != 0 && string.Equals(new string((sbyte*)*(int*)((byte*)Module1.GetGameObject() + 20)), mapFileName, System.StringComparison.OrdinalIgnoreCase);
        }

        public static unsafe bool IsMultiplayer
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                // Any nonzero byte counts as multiplayer.
                return *((byte*)Module1.GetServerObject() + 89) != 0;
            }
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public static unsafe bool ListenForClient([MarshalAs(UnmanagedType.U1)] bool bBlocking)
        {

            // The handle is read fresh on each call; bBlocking is passed through unchanged.
            return Module1.ServerDiscoveryListenForClient(*(int*)((byte*)Module1.GetServerObject() + 188), bBlocking);
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public static unsafe bool IsBroadcasting()
        {

            return Module1.ServerDiscoveryIsBroadcasting(*(int*)((byte*)Module1.GetServerObject() + 188));
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public static unsafe bool StopServerBroadcasting()
        {
            // The native result is returned unchanged.
            return Module1.ServerDiscoveryStopBroadcasting(*(int*)((byte*)Module1.GetServerObject() + 188));
        }
    }
}
