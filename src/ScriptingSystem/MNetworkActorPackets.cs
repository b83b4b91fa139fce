/*
 * Holds one actor's outgoing packets for one client: three message packets that
 * Server_MakeTickMessages fills with location, rotation and velocity, plus the values last sent,
 * which it compares against its thresholds to skip small changes. Each property reads the native
 * struct at a fixed offset on every access and wraps what it finds in a new object. The native
 * struct is freed only through Dispose, and only when needToDelete is true.
 */
using System.Runtime.InteropServices;

namespace ScriptingSystem
{
    public unsafe class MNetworkActorPackets
    {
        internal NetworkActorPackets* m_networkActorPackets;
        internal bool needToDelete;
        internal MNetworkActorPackets(NetworkActorPackets* networkActorPackets)
        {
            // Starts false, so by default this wrapper never frees the native struct it was given.
            needToDelete = false;
            m_networkActorPackets = networkActorPackets;
        }

        public unsafe float m_LastSendTimeNetworkTick
        {
            get { return (*(float*)((int)m_networkActorPackets + 8)); }
            set { (*(float*)((int)m_networkActorPackets + 8)) = value; }
        }

        public unsafe ushort objectID
        {
            get { return (*(ushort*)((int)m_networkActorPackets + 12)); }
        }

        public unsafe bool m_DeleteMe
        {
            get { return ((*(byte*)((int)m_networkActorPackets + 3140)) != 0) ? true : false; }
            set { (*(bool*)((int)m_networkActorPackets + 3140)) = value; }
        }

        public unsafe float m_LastSentVelocityTime
        {
            get { return (*(float*)((int)m_networkActorPackets + 3196)); }
            set { (*(float*)((int)m_networkActorPackets + 3196)) = value; }
        }

        public unsafe MVector m_LastSentLocation
        {
            get { return new MVector((Vector*)((int)m_networkActorPackets + 3160)); }
        }

        public unsafe MVector m_LastSentRotation
        {
            get { return new MVector((Vector*)((int)m_networkActorPackets + 3172)); }
        }

        public unsafe MVector m_LastSentVelocity
        {
            get { return new MVector((Vector*)((int)m_networkActorPackets + 3184)); }
        }

        public unsafe MMessagePacket GetMessagePacket(int index)
        {
            //        we need one for location
            //          one for rotation
            //        and one for velocity
            if ((index == 2) || (index == 1) || (index == 0))
                return new MMessagePacket((MessagePacket*)((int)m_networkActorPackets + 44 + (index * 1032)));
            else
                return null;
        }

        public unsafe MNetworkClient forNetworkClient
        {
            // Reads the 32-bit pointer stored at offset 4 and wraps it; offset 0 holds the actor
            // pointer used by forNetworkActor.
            get { return new MNetworkClient((NetworkClient*)(*(int*)((int)m_networkActorPackets + 4))); }
        }

        public unsafe MNetworkActor forNetworkActor
        {
            get { return (MNetworkActor)MActor.GetFromActor((Actor*)(*(int*)((int)m_networkActorPackets))); }
        }

        private void FreeNativePackets()
        {
            if (needToDelete == true)
            {
                NetworkActorPackets* ptr = m_networkActorPackets;
                if (ptr != null)
                {
                    NetworkActorPackets.Destruct(ptr);
                    NetworkActorPackets.delete(ptr);
                }
            }
        }

        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)]bool disp)
        {
            // Frees the native struct only when disp is false; with true it does nothing.
            if (disp == false)
            {
                FreeNativePackets();
            }
        }
    }
}
