/*
 * Lets script code drive a native networked actor: most of its properties read and write the
 * native actor's memory directly through m_actor at fixed byte offsets, so each get sees the
 * current native value and each set changes it at once. On the server, Server_MakeSpawnMessages,
 * Server_MakeOnJoinSynchMessages and Server_MakeTickMessages write a message-id byte followed by a
 * vector, with id 1 for location, 2 for rotation and 3 for velocity. On the client,
 * Client_HandleSpawnMessage and Client_HandleTickMessage read the same ids back, and the
 * Client_Read methods must consume each vector in the x, y, z order the senders produced. The
 * static FindFromID lookups turn a network object ID into the script wrapper registered in
 * MActor.s_actors.
 */
using System.Runtime.InteropServices;
using System.ComponentModel;

namespace ScriptingSystem
{
    //This is the base class for all networkable actors in the network system
    public unsafe partial class MNetworkActor : MActor
    {
        /// <summary>
        /// Packet types passed as the int packetType of the Write overloads and cast to PacketType;
        /// the overloads without a packetType use 0, so they send as PACKET_RELIABLE.
        /// </summary>
        public static int PACKET_RELIABLE = 0;
        public static int PACKET_UNRELIABLE = 1;
        public static int PACKET_SPAWN = 2;

        /// <summary>
        /// Used by Client_InterpolateLocation: a received location more than this far from the
        /// current one is applied at once instead of interpolated, so a jump of 30 units snaps
        /// while one of exactly 25 still interpolates.
        /// </summary>
        public static float MAX_LOCATION_INTERP_DISTANCE = 25.0f;

        /// <summary>
        /// Change limits for Server_MakeTickMessages, compared against the distance between the
        /// current value and the last value sent through that packet set; the rotation limit
        /// applies to the facing direction vector from Rotation.GetDir, not to angles. These fields
        /// are static and writable, so changing one affects every actor.
        /// </summary>
        public static float SERVER_REDUNDANT_PHYSICS_SEND_ROTATION_THRESHOLD = 0.077f;
        public static float SERVER_REDUNDANT_PHYSICS_SEND_VELOCITY_THRESHOLD = 0.21f;
        public static float SERVER_REDUNDANT_PHYSICS_SEND_LOCATION_THRESHOLD = 0.067f;

        [UnSerializable]
        [Browsable(false)]
        public ushort NetworkID
        {
           get
           {
               // Asked of the native side on every read through NetworkActor.GetNetworkID, unlike
               // objectID, which is read straight from the actor's memory; there is no setter.
               return NetworkActor.GetNetworkID((NetworkActor*)m_actor);
           }
        }

        [UnSerializable]
        [Browsable(false)]
        public bool HasTicked
        {
            // Stored as one byte: any nonzero byte reads as true, and the setter writes a bool
            // through a pointer at the same offset; every bool property below follows this
            // pattern.
            get { return ((*(byte*)((int)m_actor + 1054)) != 0) ? true : false; }
            set { (*(bool*)((int)m_actor + 1054)) = value; }
        }

        [UnSerializable]
        [Browsable(false)]
        public bool ForceMessageWriting
        {
            get { return ((*(byte*)((int)m_actor + 1070)) != 0) ? true : false; }
            set { (*(bool*)((int)m_actor + 1070)) = value; }
        }

        [UnSerializable]
        [Browsable(false)]
        public bool Client_DoesNetworkPrediction
        {
            get { return ((*(byte*)((int)m_actor + 1055)) != 0) ? true : false; }
            set { (*(bool*)((int)m_actor + 1055)) = value; }
        }

        [UnSerializable]
        [Browsable(false)]
        public float Client_NetworkPredictionFactor
        {
            // Multiplies Velocity in Client_GetPredictedLocation, and is used only while
            // Client_DoesNetworkPrediction is true.
            get { return (*(float*)((int)m_actor + 1056)); }
            set { (*(float*)((int)m_actor + 1056)) = value; }
        }

        [UnSerializable]
        [Browsable(false)]
        public bool Server_UseAdaptiveDegradationCallback
        {
            get { return ((*(byte*)((int)m_actor + 1060)) != 0) ? true : false; }
            set { (*(bool*)((int)m_actor + 1060)) = value; }
        }

        [UnSerializable]
        [Browsable(false)]
        public bool Server_UseAdaptiveDegradation
        {
            get { return ((*(byte*)((int)m_actor + 1061)) != 0) ? true : false; }
            set { (*(bool*)((int)m_actor + 1061)) = value; }
        }


        [UnSerializable]
        [Browsable(false)]
        public bool SpawnByName
        {
            get { return ((*(byte*)((int)m_actor + 1068)) != 0) ? true : false; }
            set { (*(bool*)((int)m_actor + 1068)) = value; }
        }

        [UnSerializable]
        [Browsable(false)]
        public int m_NetworkSynchOrder
        {
            get { return (*(int*)((int)m_actor + 1064)); }
            set { (*(int*)((int)m_actor + 1064)) = value; }
        }

        [UnSerializable]
        [Browsable(false)]
        public ushort objectID
        {
            // Two bytes read straight from the native actor; read-only from script code.
            get { return *(ushort*)((int)m_actor + 1052); }
        }

        /// <summary>
        /// Looks the actor up through the native networked lookup and returns the script wrapper
        /// registered under its m_hashCode in MActor.s_actors, or null when the native side finds
        /// nothing. The cast requires that wrapper to be an MNetworkActor. The two variants below
        /// take the same steps and differ only in which native lookup they call.
        /// </summary>
        public static MNetworkActor FindFromID(ushort objectID)
        {
            NetworkActor* networkActor = NetworkActor.FindFromID_Networked(objectID);

            if (networkActor == null)
                return null;

            return (MNetworkActor)MActor.s_actors[((Actor*)networkActor)->m_hashCode];        
        }

        public static MNetworkActor FindFromID_NotNetworked(ushort objectID)
        {
            NetworkActor* networkActor = NetworkActor.FindFromID_NotNetworked(objectID);

            if (networkActor == null)
                return null;

            return (MNetworkActor)MActor.s_actors[((Actor*)networkActor)->m_hashCode];        
        }

        public static MNetworkActor FindFromID_All(ushort objectID)
        {
            NetworkActor* networkActor = NetworkActor.FindFromID_All(objectID);

            if (networkActor == null)
                return null;

            return (MNetworkActor)MActor.s_actors[((Actor*)networkActor)->m_hashCode];
        }

        /// <summary>
        /// Wraps an existing native networked actor; the base constructor receives it as a plain
        /// Actor pointer.
        /// </summary>
        internal MNetworkActor(MWorld world, NetworkActor* networkActor) : base(world, (Actor*)networkActor)
        {
        }

        // Script classes derive from MNetworkActor: the spawn creates them for the actor it is spawning
        protected MNetworkActor()
        {
        }

        /// <summary>
        /// Every Write type has four overloads: this one passes the packet type and
        /// excludedClient's native connection, so excludedClient must not be null; the
        /// MMessagePacket one appends to that one packet; the value-only one uses packet type 0;
        /// and the value-and-packetType one passes a null connection in place of an excluded
        /// client.
        /// </summary>
        public void WriteMessageType(byte val, int packetType, MNetworkClient excludedClient)
        {
            NetworkActor.WriteMessageType((NetworkActor*)m_actor, val,
                (PacketType)packetType, excludedClient.m_networkClient);
        }

        /// <summary>
        /// WriteLocation, WriteRotation and WriteVelocity use this form, which is how
        /// Server_MakeTickMessages fills the packets of an MNetworkActorPackets.
        /// </summary>
        public void WriteMessageType(MMessagePacket packet, byte val)
        {
            NetworkActor.WriteMessageType((NetworkActor*)m_actor, packet.m_messagePacket, val);
        }

        public void WriteMessageType(byte val)
        {
            WriteMessageType(val, 0);
        }

        public void WriteMessageType(byte val, int packetType)
        {
            NetworkActor.WriteMessageType((NetworkActor*)m_actor, val,
                (PacketType)packetType, (ClientConnection*)0);
        }

        public void WriteBool([MarshalAs(UnmanagedType.U1)] bool val, int packetType, MNetworkClient excludedClient)
        {
            NetworkActor.WriteBool((NetworkActor*)m_actor, val,
                (PacketType)packetType, excludedClient.m_networkClient);
        }

        public void WriteBool(MMessagePacket packet, [MarshalAs(UnmanagedType.U1)] bool val)
        {
            NetworkActor.WriteBool((NetworkActor*)m_actor, packet.m_messagePacket, val);
        }

        public void WriteBool([MarshalAs(UnmanagedType.U1)] bool val)
        {
            WriteBool(val, 0);
        }

        public void WriteBool([MarshalAs(UnmanagedType.U1)] bool val, int packetType)
        {
            NetworkActor.WriteBool((NetworkActor*)m_actor, val,
                (PacketType)packetType, (ClientConnection*)0);
        }

        public void WriteInt(int val, int packetType, MNetworkClient excludedClient)
        {
            NetworkActor.WriteInt((NetworkActor*)m_actor, val,
                (PacketType)packetType, excludedClient.m_networkClient);
        }

        public void WriteInt(MMessagePacket packet, int val)
        {
            NetworkActor.WriteInt((NetworkActor*)m_actor, packet.m_messagePacket, val);
        }

        public void WriteInt(int val)
        {
            WriteInt(val, 0);
        }

        public void WriteInt(int val, int packetType)
        {
            NetworkActor.WriteInt((NetworkActor*)m_actor, val,
                (PacketType)packetType, (ClientConnection*)0);
        }

        /// <summary>
        /// Takes a byte, not a char; WriteString sends each character through this method.
        /// </summary>
        public void WriteChar(byte val, int packetType, MNetworkClient excludedClient)
        {
            NetworkActor.WriteChar((NetworkActor*)m_actor, val,
                (PacketType)packetType, excludedClient.m_networkClient);
        }

        public void WriteChar(MMessagePacket packet, byte val)
        {
            NetworkActor.WriteChar((NetworkActor*)m_actor, packet.m_messagePacket, val);
        }

        public void WriteChar(byte val)
        {
            WriteChar(val, 0);
        }

        public void WriteChar(byte val, int packetType)
        {
            NetworkActor.WriteChar((NetworkActor*)m_actor, val,
                (PacketType)packetType, (ClientConnection*)0);
        }

        public void WriteFloat(float val, int packetType, MNetworkClient excludedClient)
        {
            NetworkActor.WriteFloat((NetworkActor*)m_actor, val,
                (PacketType)packetType, excludedClient.m_networkClient);
        }

        public void WriteFloat(MMessagePacket packet, float val)
        {
            NetworkActor.WriteFloat((NetworkActor*)m_actor, packet.m_messagePacket, val);
        }

        public void WriteFloat(float val)
        {
            WriteFloat(val, 0);
        }

        public void WriteFloat(float val, int packetType)
        {
            NetworkActor.WriteFloat((NetworkActor*)m_actor, val,
                (PacketType)packetType, (ClientConnection*)0);
        }

        public void WriteDWORD(uint val, int packetType, MNetworkClient excludedClient)
        {
            NetworkActor.WriteDWORD((NetworkActor*)m_actor, val,
                (PacketType)packetType, excludedClient.m_networkClient);
        }

        public void WriteDWORD(MMessagePacket packet, uint val)
        {
            NetworkActor.WriteDWORD((NetworkActor*)m_actor, packet.m_messagePacket, val);
        }

        public void WriteDWORD(uint val)
        {
            WriteDWORD(val, 0);
        }

        public void WriteDWORD(uint val, int packetType)
        {
            NetworkActor.WriteDWORD((NetworkActor*)m_actor, val,
                (PacketType)packetType, (ClientConnection*)0);
        }

        /// <summary>
        /// Takes a ushort, the same width as NetworkID and objectID, so an actor's ID can be passed
        /// straight in and comes back through ReadNetworkActorID.
        /// </summary>
        public void WriteNetworkActorID(ushort val, int packetType, MNetworkClient excludedClient)
        {
            NetworkActor.WriteNetworkActorID((NetworkActor*)m_actor, val,
                (PacketType)packetType, excludedClient.m_networkClient);
        }

        public void WriteNetworkActorID(MMessagePacket packet, ushort val)
        {
            NetworkActor.WriteNetworkActorID((NetworkActor*)m_actor, packet.m_messagePacket, val);
        }

        public void WriteNetworkActorID(ushort val)
        {
            WriteNetworkActorID(val, 0);
        }

        public void WriteNetworkActorID(ushort val, int packetType)
        {
            NetworkActor.WriteNetworkActorID((NetworkActor*)m_actor, val,
                (PacketType)packetType, (ClientConnection*)0);
        }

        /// <summary>
        /// ReadVector takes a vector back as three consecutive floats, x then y then z, so what
        /// this writes must match that order.
        /// </summary>
        public void WriteVector(MVector val, int packetType, MNetworkClient excludedClient)
        {
            NetworkActor.WriteVector((NetworkActor*)m_actor, val.m_vector,
                (PacketType)packetType, excludedClient.m_networkClient);
        }

        public void WriteVector(MMessagePacket packet, MVector val)
        {
            NetworkActor.WriteVector((NetworkActor*)m_actor, packet.m_messagePacket, val.m_vector);
        }

        public void WriteVector(MVector val)
        {
            WriteVector(val, 0);
        }

        public void WriteVector(MVector val, int packetType)
        {
            NetworkActor.WriteVector((NetworkActor*)m_actor, val.m_vector,
                (PacketType)packetType, (ClientConnection*)0);
        }

        public void WriteString(string val)
        {
            WriteString(val, 0);
        }

        // The characters, then a terminating zero
        public void WriteString(string val, int packetType)
        {
            // Each UTF-16 char is cut to its low byte, so 'A' (0x41) is sent as 0x41 but '€'
            // (0x20AC) as 0xAC, and a '\0' inside val writes the same byte as the terminator. Each
            // byte is a separate WriteChar call with the same packet type; a null val throws
            // NullReferenceException in the foreach.
            foreach (char c in val)
            {
                WriteChar((byte)c, packetType);
            }
            WriteChar(0, packetType);
        }

        /// <summary>
        /// Each Read method takes the next value from readPackets, so reads must follow the same
        /// order and types as the writes that built the message.
        /// </summary>
        public byte ReadMessageType(MReadPacketBuffer readPackets)
        {
            return NetworkActor.ReadMessageType((NetworkActor*)m_actor, readPackets.m_readPacket);
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public bool ReadBool(MReadPacketBuffer readPackets)
        {
            return NetworkActor.ReadBool((NetworkActor*)m_actor, readPackets.m_readPacket);
        }

        public int ReadInt(MReadPacketBuffer readPackets)
        {
            return NetworkActor.ReadInt((NetworkActor*)m_actor, readPackets.m_readPacket);
        }

        public float ReadFloat(MReadPacketBuffer readPackets)
        {
            return NetworkActor.ReadFloat((NetworkActor*)m_actor, readPackets.m_readPacket);
        }

        public byte ReadChar(MReadPacketBuffer readPackets)
        {
            return NetworkActor.ReadChar((NetworkActor*)m_actor, readPackets.m_readPacket);
        }

        public ushort ReadNetworkActorID(MReadPacketBuffer readPackets)
        {
            return NetworkActor.ReadNetworkActorID((NetworkActor*)m_actor, readPackets.m_readPacket);
        }

        public uint ReadDWORD(MReadPacketBuffer readPackets)
        {
            return NetworkActor.ReadDWORD((NetworkActor*)m_actor, readPackets.m_readPacket);
        }

        public MVector ReadVector(MReadPacketBuffer readPackets)
        {
            // The three reads run in statement order, x then y then z; Client_ReadLocation,
            // Client_ReadRotation and Client_ReadVelocity all rely on this.
            float x = ReadFloat(readPackets);
            float y = ReadFloat(readPackets);
            float z = ReadFloat(readPackets);
            return new MVector(x, y, z);
        }

        // The client's interpolation helper: its interpolation factor is MClient.InterpolationFactor
        internal static void* GetInterpolationHelper()
        {
            return Module1.GetClientObject();
        }

        public float GetInterpolationFactor()
        {
            // Read from native memory on each call, so a changed client factor applies to the next
            // interpolated location.
            return (*(float*)((int)MNetworkActor.GetInterpolationHelper() + 52));
        }

        public virtual void Client_ReadLocation(MReadPacketBuffer packetBuffer, 
            [MarshalAs(UnmanagedType.U1)] bool DoInterpolation, float InterpolationTime)
        {
            // With interpolation the received location is first moved ahead by prediction and then
            // interpolated over the factor times InterpolationTime, so a factor of 2 and a time of
            // 0.05 give 0.1; without it the raw location is applied at once, with no prediction.
            // Each branch reads exactly one vector, so the buffer advances the same either way.
            if (DoInterpolation)
            {
                Client_InterpolateLocation(Client_GetPredictedLocation(ReadVector(packetBuffer)),
                    GetInterpolationFactor() * InterpolationTime);
            }
            else
            {
                Location = ReadVector(packetBuffer);
            }
        }

        // Where the actor will be: the received location ahead along its velocity by the prediction factor
        public virtual MVector Client_GetPredictedLocation(MVector location)
        {
            // With prediction off the received location comes back unchanged; with it on, velocity
            // (4, 0, 0) and factor 0.25 move it by (1, 0, 0). Velocity is whatever the actor holds
            // when the location is read, such as the last value Client_ReadVelocity stored.
            if (!Client_DoesNetworkPrediction)
                return location;
            return location + Velocity * Client_NetworkPredictionFactor;
        }

        // Moves the actor to the location over the time; too far away, it jumps there
        public virtual void Client_InterpolateLocation(MVector location, float time)
        {
            // Snaps when time is zero or negative, which Client_HandleTickMessage passes when the
            // tick rate is not positive, or when the jump is over MAX_LOCATION_INTERP_DISTANCE.
            // Snapping clears InterpolatingLocation; the other path sets it before handing the
            // target and time to the native actor.
            if (time <= 0.0f || (location - Location).Length() > MAX_LOCATION_INTERP_DISTANCE)
            {
                InterpolatingLocation = false;
                Location = location;
                return;
            }
            InterpolatingLocation = true;
            NetworkActor.Client_InterpolateLocation((NetworkActor*)m_actor, location.m_vector, time);
        }

        // The messages of the actor's spawn: 1 location, 2 rotation, 3 velocity
        public virtual void Client_HandleSpawnMessage(byte message, MReadPacketBuffer packetBuffer)
        {
            // Spawn messages apply the location at once, without prediction or interpolation; for
            // any id other than 1, 2 or 3 this method reads nothing from the buffer.
            if (message == 1)
                Client_ReadLocation(packetBuffer, false, 0.0f);
            else if (message == 2)
                Client_ReadRotation(packetBuffer);
            else if (message == 3)
                Client_ReadVelocity(packetBuffer);
        }

        // The messages of the actor's network tick: the location is interpolated over one tick
        public virtual void Client_HandleTickMessage(byte message, MReadPacketBuffer packetBuffer)
        {
            if (message == 1)
            {
                // The interpolation time is one tick period: a rate of 20 gives 1 / 20 = 0.05, and
                // a rate of zero or less gives 0, which makes Client_InterpolateLocation snap.
                float tickRate = NetworkActor.GetNetworkTickRate((NetworkActor*)m_actor);
                Client_ReadLocation(packetBuffer, true, tickRate > 0.0f ? 1.0f / tickRate : 0.0f);
            }
            else if (message == 2)
                Client_ReadRotation(packetBuffer);
            else if (message == 3)
                Client_ReadVelocity(packetBuffer);
        }

        // The server's tick messages for one client: location, rotation and velocity, each only when it
        // moved past its threshold since last sent to that client (or when messages are forced)
        public virtual void Server_MakeTickMessages(MNetworkActorPackets packets)
        {
            // Read once so the three checks agree. Packets 0, 1 and 2 carry ids 1, 2 and 3, as
            // written by WriteLocation, WriteRotation and WriteVelocity.
            bool force = ForceMessageWriting;
            MVector location = Location;
            // The last-sent value changes only when something is sent, so small moves add up:
            // after one tick of 0.04 the distance stays below 0.067, but after a second one it is
            // 0.08 and the location is sent.
            if (force || (location - packets.m_LastSentLocation).Length() > SERVER_REDUNDANT_PHYSICS_SEND_LOCATION_THRESHOLD)
            {
                WriteLocation(packets.GetMessagePacket(0));
                packets.m_LastSentLocation.Set(location.x, location.y, location.z);
            }
            // Compares facing directions, so a roll about that direction changes nothing here and
            // is never sent.
            MVector dir = Rotation.GetDir();
            if (force || (dir - packets.m_LastSentRotation).Length() > SERVER_REDUNDANT_PHYSICS_SEND_ROTATION_THRESHOLD)
            {
                WriteRotation(packets.GetMessagePacket(1));
                packets.m_LastSentRotation.Set(dir.x, dir.y, dir.z);
            }
            MVector velocity = Velocity;
            if (force || (velocity - packets.m_LastSentVelocity).Length() > SERVER_REDUNDANT_PHYSICS_SEND_VELOCITY_THRESHOLD)
            {
                WriteVelocity(packets.GetMessagePacket(2));
                packets.m_LastSentVelocity.Set(velocity.x, velocity.y, velocity.z);
                // Only velocity records when it was sent, copying the packet set's current network
                // tick time.
                packets.m_LastSentVelocityTime = packets.m_LastSendTimeNetworkTick;
            }
        }

        // The sent direction (GetDir, row 2) faced again: its yaw and pitch, no roll
        internal void Client_ReadRotation(MReadPacketBuffer packetBuffer)
        {
            MVector dir = ReadVector(packetBuffer);
            // Worked through: a direction (0, 0, 1) gives 0 for both angles, (-1, 0, 0) gives a
            // second angle of atan2(1, 0) = π/2, and (0, 1, 0) gives a first angle of π/2. The
            // vector's length doesn't matter, and a zero vector gives 0 and 0 because
            // Math.Atan2(0, 0) is 0.
            Rotation.SetRotations((float)System.Math.Atan2(dir.y, System.Math.Sqrt(dir.x * dir.x + dir.z * dir.z)), (float)System.Math.Atan2(-dir.x, dir.z), 0.0f);
        }

        public virtual void Client_ReadVelocity(MReadPacketBuffer packetBuffer)
        {
            Velocity = ReadVector(packetBuffer);
        }

        public virtual void WriteLocation(MMessagePacket packet)
        {
            // Message id 1, then the location; Client_HandleSpawnMessage and
            // Client_HandleTickMessage read it back through Client_ReadLocation.
            WriteMessageType(packet, 1);
            WriteVector(packet, Location);
        }

        public virtual void WriteRotation(MMessagePacket packet)
        {
            // Only the direction vector is sent, which Client_ReadRotation turns back into two
            // angles.
            WriteMessageType(packet, 2);
            WriteVector(packet, Rotation.GetDir());
        }

        public virtual void WriteVelocity(MMessagePacket packet)
        {
            WriteMessageType(packet, 3);
            WriteVector(packet, Velocity);
        }

        public virtual void SetNetworkTickRate(float NetworkTickRate)
        {
            // The native tick rate set here is what Client_HandleTickMessage reads to size each
            // interpolation.
            NetworkActor.SetNetworkTickRate((NetworkActor*)m_actor, NetworkTickRate);
        }

        public virtual void Server_MakeSpawnMessages()
        {
            // Message id 1 and the location go with packet type 2, PACKET_SPAWN; the client
            // applies them with Client_HandleSpawnMessage, which also accepts ids 2 and 3, which
            // this version doesn't send.
            WriteMessageType(1, 2);
            WriteVector(Location, 2);
        }

        public virtual MNetworkActorPackets Server_MakeOnJoinSynchMessages(MNetworkClient client)
        {
            // The native call builds the packet set for the joining client. Offset 2108 is 44 + 2
            // × 1032, the packet that MNetworkActorPackets.GetMessagePacket(2) returns, so id 1
            // and then the location are written into that one packet through two wrappers of the
            // same pointer. The returned wrapper has needToDelete false.
            MNetworkActorPackets retrn = new MNetworkActorPackets(
                NetworkActor.MakeOnJoinSynchMessages(client.m_networkClient, (NetworkActor*)m_actor));
            NetworkActorPackets* actPackets = (NetworkActorPackets*)((int)retrn.m_networkActorPackets + 2108);
            MMessagePacket packet;

            MMessagePacket typePacket = new MMessagePacket((MessagePacket*)actPackets);
            WriteMessageType(typePacket, 1);

            packet = new MMessagePacket((MessagePacket*)actPackets);
            WriteVector(packet, Location);
            return retrn;
        }

        public virtual float Server_AdaptiveDegradation(MNetworkClient client)
        {
            // Returns 1.0 for every client; subclasses may override it.
            return (1.0f);
        }

        public MMessagePacket GetClientRecordingPacket()
        {
            // Builds a new wrapper on each call around the message packet stored inside the native
            // actor's memory.
            return new MMessagePacket((MessagePacket*)((int)m_actor + 1072));
        }

        public bool IsNetworked
        {
            get
            {
                return ((*(byte*)((int)m_actor + 1069)) != 0) ? true : false;
            }
        }

        /// <summary>
        /// Set by Client_InterpolateLocation: true when it hands a target to the native
        /// interpolation, false when it snaps.
        /// </summary>
        public bool InterpolatingLocation
        {
            get { return ((*(byte*)((int)m_actor + 2104)) != 0) ? true : false; }
            set { (* (bool*)((int)m_actor + 2104)) = value; }
        }

        public bool InterpolatingRotation
        {
            get { return ((*(byte*)((int)m_actor + 2105)) != 0) ? true : false; }
            set { (* (bool*)((int)m_actor + 2105)) = value; }
        }

        public bool ServerSupressFirstSpawnPackets
        {
            get { return ((*(byte*)((int)m_actor + 1071)) != 0) ? true : false; }
            set { (*(bool*)((int)m_actor + 1071)) = value; }
        }
    }
}
