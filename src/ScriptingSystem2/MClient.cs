using System.Runtime.InteropServices;

namespace ScriptingSystem
{
    public class MClient
    {
        public static unsafe float InterpolationFactor
        {
            get
            {
                return *(float*)((byte*)Module1.hnq() + 52);
            }
            set
            {
                *(float*)((byte*)Module1.hnq() + 52) = value;
            }
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public static unsafe bool SetupClientBroadcasting(ushort svPort,uint unTimeoutMs)
        {
            return Module1.hne(*(int*)((byte*)Module1.hnq() + 108), svPort, unTimeoutMs);
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public static unsafe bool TalkToServers()
        {
            return Module1.hnd(*(int*)((byte*)Module1.hnq() + 108));
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public static unsafe bool ListenForServers([MarshalAs(UnmanagedType.U1)] bool bBlocking,uint nMaxDiscoverMessageLength)
        {
            return Module1.hnc(*(int*)((byte*)Module1.hnq() + 108), bBlocking, nMaxDiscoverMessageLength);
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public static unsafe bool IsBroadcasting()
        {
            return Module1.hnb(*(int*)((byte*)Module1.hnq() + 108));
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public static unsafe bool StopClientBroadcasting()
        {
            return Module1.hna(*(int*)((byte*)Module1.hnq() + 108));
        }

        public static unsafe void ClearServerList()
        {
            Module1.hmz(*(int*)((byte*)Module1.hnq() + 108));
        }

        public static unsafe int GetNumServers()
        {
            return Module1.hmy(*(int*)((byte*)Module1.hnq() + 108));
        }
    }
}
