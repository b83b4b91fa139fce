/*
 * Wraps a native network client pointer, with equality defined by that pointer so separate
 * wrappers of one connection compare equal. Properties read and write flags and fields in place:
 * IsServer, IsAdministrator and Authorized are bytes at offsets 32 to 34, CustomData is an int at
 * 64, and NetworkID is read at 69. Avatar, packet and statistics access go through Module1 or
 * NetworkClient calls. ServerNetworkClient wraps the client held in the server object at offset
 * 120, or returns null when that slot is zero.
 */
using System.Runtime.InteropServices;

namespace ScriptingSystem
{
    public class MNetworkClient
    {
        internal unsafe NetworkClient* m_networkClient;

        internal unsafe MNetworkClient(NetworkClient* networkClient)
        {
            this.m_networkClient = networkClient;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public static unsafe bool operator ==(MNetworkClient first, MNetworkClient second)
        {
            // Two nulls are equal; exactly one null is unequal; otherwise the native pointers
            // decide.
            if (ReferenceEquals(first, null) && ReferenceEquals(second, null))
            {
                return true;
            }
            if (!ReferenceEquals(first, null) && ReferenceEquals(second, null))
            {
                return false;
            }
            if (ReferenceEquals(first, null) && !ReferenceEquals(second, null))
            {
                return false;
            }
            return first.m_networkClient == second.m_networkClient;
        }

        public static bool operator !=(MNetworkClient first, MNetworkClient second)
        {
            // Defined through == so the two operators can never disagree.
            return !(first == second);
        }

        // Each callback wraps the connection anew: wrappers of one connection are equal
        public override unsafe bool Equals(object obj)
        {
            MNetworkClient other = obj as MNetworkClient;
            // Any object that is not an MNetworkClient, or null, gives false.
            return !ReferenceEquals(other, null) && other.m_networkClient == this.m_networkClient;
        }

        public override unsafe int GetHashCode()
        {
            // The pointer cast to int keeps its low 32 bits, so wrappers that are equal also share
            // a hash code.
            return (int)this.m_networkClient;
        }

        public unsafe void Authorize([MarshalAs(UnmanagedType.U1)] bool authorized)
        {
            // Goes through Module1, whereas the Authorized setter writes the byte at offset 34
            // directly.
            Module1.NetworkClientSetAuthorized(this.m_networkClient, authorized);
        }

        public static unsafe MNetworkClient ServerNetworkClient
        {
            get
            {
                // The slot is checked for zero first, so no wrapper is built around a null
                // pointer; each call returns a new wrapper, so compare results with == rather than
                // by reference.
                if (*(int*)((byte*)Module1.GetServerObject() + 120) != 0)
                {
                    return new MNetworkClient(*(NetworkClient**)((byte*)Module1.GetServerObject() + 120));
                }
                return null;
            }
        }

        public unsafe uint NetworkID
        {
            get
            {
                // The int at offset 69 is cast to uint, keeping its bits: -1 reads as 4294967295.
                return (uint)(*(int*)((byte*)this.m_networkClient + 69));
            }
        }

        public unsafe int CustomData
        {
            get
            {
                // Free int slot at offset 64; this class stores and returns it without looking at
                // it.
                return *(int*)((byte*)this.m_networkClient + 64);
            }
            set
            {
                *(int*)((byte*)this.m_networkClient + 64) = value;
            }
        }

        public unsafe bool Authorized
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                return *((byte*)this.m_networkClient + 34) != 0;
            }
            [param: MarshalAs(UnmanagedType.U1)]
            set
            {
                *(bool*)((byte*)this.m_networkClient + 34) = value;
            }
        }

        public unsafe MActor ActorAvatar
        {
            get
            {
                // Maps the native avatar back to its managed actor through MActor.GetFromActor.
                return MActor.GetFromActor(Module1.NetworkClientGetAvatar(this.m_networkClient));
            }
            set
            {
                // A null actor is passed as a null pointer, which clears the avatar.
                if (value != null)
                {
                    Module1.NetworkClientSetAvatar(this.m_networkClient, value.m_actor);
                }
                else
                {
                    Module1.NetworkClientSetAvatar(this.m_networkClient, null);
                }
            }
        }

        public unsafe bool IsAdministrator
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                return *((byte*)this.m_networkClient + 33) != 0;
            }
            [param: MarshalAs(UnmanagedType.U1)]
            set
            {
                *(bool*)((byte*)this.m_networkClient + 33) = value;
            }
        }

        public unsafe bool IsServer
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                return *((byte*)this.m_networkClient + 32) != 0;
            }
            [param: MarshalAs(UnmanagedType.U1)]
            set
            {
                *(bool*)((byte*)this.m_networkClient + 32) = value;
            }
        }

        public unsafe MNetworkActorPackets GetNetworkActorPackets(MNetworkActor forNetworkActor)
        {
            // Reads forNetworkActor.m_actor, so a null argument throws NullReferenceException.
            return new MNetworkActorPackets(Module1.NetworkClientGetNetworkActorPackets(this.m_networkClient, (NetworkActor*)forNetworkActor.m_actor));
        }


        public unsafe MRakNetStatisticsStruct GetServerStatistics()
        {
            RakNetStatisticsStruct* stats = NetworkClient.GetServerStatistics(this.m_networkClient);
            // No native statistics gives null rather than an empty wrapper.
            if (stats == null)
            {
                return null;
            }
            return new MRakNetStatisticsStruct(stats);
        }

        public unsafe MNetworkActorPackets GetOrCreateNetworkActorPackets(MNetworkActor forNetworkActor)
        {
            // The Module1 call differs from the one in GetNetworkActorPackets; the result is
            // wrapped the same way.
            return new MNetworkActorPackets(Module1.NetworkClientGetOrCreateNetworkActorPackets(this.m_networkClient, (NetworkActor*)forNetworkActor.m_actor));
        }

    }
}
