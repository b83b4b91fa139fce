/*
 * Gives scripts static access to the native client object that Module1.GetClientObject returns,
 * holding no state of its own, so each call fetches that object again. InterpolationFactor reads
 * and writes a float in place at byte offset 52. Each discovery method reads the int at offset 108
 * and passes it as the handle to the matching Module1.ClientDiscovery* function, returning that
 * function's result unchanged.
 */
using System.Runtime.InteropServices;

namespace ScriptingSystem
{
    public class MClient
    {
        public static unsafe float InterpolationFactor
        {
            get
            {
                // The getter and setter touch the same four bytes, so a value set here is what
                // native code reads next.
                return *(float*)((byte*)Module1.GetClientObject() + 52);
            }
            set
            {
                *(float*)((byte*)Module1.GetClientObject() + 52) = value;
            }
        }

        /// <summary>
        /// U1 marshals the result as a single byte, matching the native one-byte bool.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public static unsafe bool SetupClientBroadcasting(ushort svPort,uint unTimeoutMs)
        {
            // The handle is read at call time rather than cached, so whatever the client object
            // holds at offset 108 right now is used.
            return Module1.ClientDiscoverySetupBroadcasting(*(int*)((byte*)Module1.GetClientObject() + 108), svPort, unTimeoutMs);
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public static unsafe bool TalkToServers()
        {
            return Module1.ClientDiscoveryTalkToServers(*(int*)((byte*)Module1.GetClientObject() + 108));
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public static unsafe bool ListenForServers([MarshalAs(UnmanagedType.U1)] bool bBlocking,uint nMaxDiscoverMessageLength)
        {
            return Module1.ClientDiscoveryListenForServers(*(int*)((byte*)Module1.GetClientObject() + 108), bBlocking, nMaxDiscoverMessageLength);
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public static unsafe bool IsBroadcasting()
        {
            return Module1.ClientDiscoveryIsBroadcasting(*(int*)((byte*)Module1.GetClientObject() + 108));
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public static unsafe bool StopClientBroadcasting()
        {
            return Module1.ClientDiscoveryStopBroadcasting(*(int*)((byte*)Module1.GetClientObject() + 108));
        }

        public static unsafe void ClearServerList()
        {
            // Nothing is returned, so the outcome of clearing can only be seen through
            // GetNumServers afterwards.
            Module1.ClientDiscoveryClearServerList(*(int*)((byte*)Module1.GetClientObject() + 108));
        }

        public static unsafe int GetNumServers()
        {
            return Module1.ClientDiscoveryGetNumServers(*(int*)((byte*)Module1.GetClientObject() + 108));
        }
    }
}
