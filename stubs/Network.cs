// Stand-in for the engine's RakNet network layer: the server and client objects (GetServerObject, GetClientObject), the
// connections (NetworkClient), the NetworkActor part of the actor (+1052..+2105), its packets
// (NetworkActorPackets, MessagePacket, ReadPacketBuffer), LAN discovery, the interpolation helper, the
// DM client that forwards keys and mouse to the server, and RakNet's statistics. It is a loopback in one
// process: a server world and client worlds; the bytes the server's actors write are the bytes the
// clients' replicas read back. NetworkLoopback is the surface the tests and the example drive.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using ScriptingSystem;

public partial struct Actor
{
    [FieldOffset(1052)] public ushort NetObjectID;
    [FieldOffset(1054)] public bool NetHasTicked;
    [FieldOffset(1055)] public bool NetDoesPrediction;
    [FieldOffset(1056)] public float NetPredictionFactor;
    [FieldOffset(1060)] public bool NetUseDegradationCallback;
    [FieldOffset(1061)] public bool NetUseDegradation;
    [FieldOffset(1064)] public int NetSynchOrder;
    [FieldOffset(1068)] public bool NetSpawnByName;
    [FieldOffset(1069)] public bool NetIsNetworked;
    [FieldOffset(1070)] public bool NetForceMessageWriting;
    [FieldOffset(1071)] public bool NetSupressFirstSpawnPackets;
    [FieldOffset(1072)] public MessagePacket NetClientRecordingPacket;
    [FieldOffset(2104)] public bool NetInterpolatingLocation;
    [FieldOffset(2105)] public bool NetInterpolatingRotation;
}

// Reliable, unreliable, or the spawn packet of the actor
public partial struct PacketType
{
    public int Value;
    public static explicit operator PacketType(int value) { PacketType t; t.Value = value; return t; }
}

// One message packet: the bytes written so far
[StructLayout(LayoutKind.Explicit, Size = 1032)]
public unsafe partial struct MessagePacket
{
    public const int Capacity = 1024;
    [FieldOffset(0)] public int Length;
    [FieldOffset(8)] public fixed byte Data[Capacity];

    public void Append(byte* bytes, int n)
    {
        for (int i = 0; i < n && Length < Capacity; i++)
            Data[Length++] = bytes[i];
    }
}

// The bytes of a received packet and how far they are read
[StructLayout(LayoutKind.Explicit, Size = 24)]
public unsafe partial struct ReadPacketBuffer
{
    [FieldOffset(0)] public byte* Data;
    [FieldOffset(8)] public int Length;
    [FieldOffset(12)] public int Position;

    public void Read(byte* into, int n)
    {
        for (int i = 0; i < n; i++)
            into[i] = Position < Length ? Data[Position++] : (byte)0;
    }
}

// What the server keeps of one actor for one client: the three tick message packets and what was last sent
[StructLayout(LayoutKind.Explicit, Size = 3200)]
public unsafe partial struct NetworkActorPackets
{
    [FieldOffset(0)] public int ForActorSlot;           // the code keeps the actor and the client in int slots
    [FieldOffset(4)] public int ForClientSlot;
    public Actor* ForActor { get { return (Actor*)ForActorSlot; } }
    [FieldOffset(8)] public float LastSendTimeNetworkTick;
    [FieldOffset(12)] public ushort ObjectID;
    [FieldOffset(16)] public float Degradation;
    [FieldOffset(20)] public float NextSendTime;
    [FieldOffset(44)] public MessagePacket Packet0;
    [FieldOffset(3140)] public bool DeleteMe;
    [FieldOffset(3160)] public Vector LastSentLocation;
    [FieldOffset(3172)] public Vector LastSentRotation;
    [FieldOffset(3184)] public Vector LastSentVelocity;
    [FieldOffset(3196)] public float LastSentVelocityTime;

    public MessagePacket* Packet(int i)
    {
        fixed (MessagePacket* p = &Packet0)
            return (MessagePacket*)((byte*)p + i * sizeof(MessagePacket));
    }

    public static NetworkActorPackets* New(NetworkClient* client, Actor* actor)
    {
        NetworkActorPackets* p = (NetworkActorPackets*)NativeHeap.New((uint)sizeof(NetworkActorPackets));
        p->ForActorSlot = (int)actor;
        p->ForClientSlot = (int)client;
        p->ObjectID = actor->NetObjectID;
        p->Degradation = 1f;
        return p;
    }

    public static void Destruct(NetworkActorPackets* p)
    {
        for (int i = 0; i < 3; i++)
            p->Packet(i)->Length = 0;
        p->DeleteMe = true;
    }

    public static void delete(NetworkActorPackets* p)
    {
        NativeHeap.Delete(p);
    }
}

// A connection on the server (the server's own one is IsServer)
[StructLayout(LayoutKind.Explicit, Size = 128)]
public unsafe partial struct NetworkClient
{
    [FieldOffset(0)] public fixed sbyte Address[32];
    [FieldOffset(32)] public bool IsServer;
    [FieldOffset(33)] public bool IsAdministrator;
    [FieldOffset(34)] public bool Authorized;
    [FieldOffset(36)] public int State;                 // 0 waiting for authorization, 1 joined, 2 gone
    [FieldOffset(40)] public Actor* Avatar;
    [FieldOffset(48)] public RakNetStatisticsStruct* Stats;
    [FieldOffset(64)] public int CustomData;
    [FieldOffset(69)] public int NetworkID;

    // RakServer::GetStatistics for the connection: a copy the caller deletes
    public static RakNetStatisticsStruct* GetServerStatistics(NetworkClient* client)
    {
        if (client == null || client->Stats == null)
            return null;
        RakNetStatisticsStruct* copy = (RakNetStatisticsStruct*)NativeHeap.New((uint)sizeof(RakNetStatisticsStruct));
        *copy = *client->Stats;
        return copy;
    }
}

// RakNet's statistics of a connection (the fields the loopback counts)
[StructLayout(LayoutKind.Explicit, Size = 196)]
public unsafe partial struct RakNetStatisticsStruct
{
    [FieldOffset(16)] public fixed uint messagesSent[4];
    [FieldOffset(32)] public fixed uint messageDataBitsSent[4];
    [FieldOffset(48)] public fixed uint messageTotalBitsSent[4];
    [FieldOffset(112)] public uint packetsSent;
    [FieldOffset(120)] public uint totalBitsSent;
    [FieldOffset(140)] public uint packetsReceived;
    [FieldOffset(148)] public uint bitsReceived;
    [FieldOffset(164)] public uint messagesReceived;
    [FieldOffset(184)] public uint windowSize;
    [FieldOffset(192)] public uint connectionStartTime;

    public static void delete(RakNetStatisticsStruct* s)
    {
        NativeHeap.Delete(s);
    }
}

// The NetworkActor part of a native actor: ids, message writing and reading, tick rate, interpolation
public unsafe partial struct NetworkActor
{
    static Actor* A(NetworkActor* a) { return (Actor*)a; }

    public static ushort GetNetworkID(NetworkActor* a) { return A(a)->NetObjectID; }

    static NetworkActor* Find(ushort id, int networked)
    {
        foreach (IntPtr p in EngineCore.ActorsOf(NetworkLoopback.CurrentWorld))
        {
            Actor* a = (Actor*)p;
            if (a->NetObjectID == id && NetworkLoopback.IsNetworkActor(a) && (networked < 0 || a->NetIsNetworked == (networked == 1)))
                return (NetworkActor*)a;
        }
        return null;
    }

    public static NetworkActor* FindFromID_Networked(ushort id) { return Find(id, 1); }
    public static NetworkActor* FindFromID_NotNetworked(ushort id) { return Find(id, 0); }
    public static NetworkActor* FindFromID_All(ushort id) { return Find(id, -1); }

    public static void SetNetworkTickRate(NetworkActor* a, float rate) { NetworkLoopback.State(A(a)).TickRate = rate; }
    public static float GetNetworkTickRate(NetworkActor* a) { return NetworkLoopback.State(A(a)).TickRate; }

    // Packets the server sends a client that joins: made for the client, filled by the script
    public static NetworkActorPackets* MakeOnJoinSynchMessages(NetworkClient* client, NetworkActor* a)
    {
        return NetworkActorPackets.New(client, A(a));
    }

    // The interpolation helper moves the actor there over the time, frame by frame
    public static void Client_InterpolateLocation(NetworkActor* a, Vector* to, float time)
    {
        NetworkLoopback.Interpolate(A(a), *to, time);
    }

    static void Out(NetworkActor* a, byte* b, int n, PacketType t, void* excluded, bool messageType = false)
    {
        NetworkLoopback.State(A(a)).Write(t.Value, b, n, (IntPtr)excluded, messageType);
    }

    public static void WriteMessageType(NetworkActor* a, byte v, PacketType t, NetworkClient* x) { Out(a, &v, 1, t, x, true); }
    public static void WriteMessageType(NetworkActor* a, byte v, PacketType t, ClientConnection* x) { Out(a, &v, 1, t, x, true); }
    public static void WriteMessageType(NetworkActor* a, MessagePacket* p, byte v) { p->Append(&v, 1); }
    public static void WriteBool(NetworkActor* a, bool v, PacketType t, NetworkClient* x) { byte b = v ? (byte)1 : (byte)0; Out(a, &b, 1, t, x); }
    public static void WriteBool(NetworkActor* a, bool v, PacketType t, ClientConnection* x) { byte b = v ? (byte)1 : (byte)0; Out(a, &b, 1, t, x); }
    public static void WriteBool(NetworkActor* a, MessagePacket* p, bool v) { byte b = v ? (byte)1 : (byte)0; p->Append(&b, 1); }
    public static void WriteInt(NetworkActor* a, int v, PacketType t, NetworkClient* x) { Out(a, (byte*)&v, 4, t, x); }
    public static void WriteInt(NetworkActor* a, int v, PacketType t, ClientConnection* x) { Out(a, (byte*)&v, 4, t, x); }
    public static void WriteInt(NetworkActor* a, MessagePacket* p, int v) { p->Append((byte*)&v, 4); }
    public static void WriteChar(NetworkActor* a, byte v, PacketType t, NetworkClient* x) { Out(a, &v, 1, t, x); }
    public static void WriteChar(NetworkActor* a, byte v, PacketType t, ClientConnection* x) { Out(a, &v, 1, t, x); }
    public static void WriteChar(NetworkActor* a, MessagePacket* p, byte v) { p->Append(&v, 1); }
    public static void WriteFloat(NetworkActor* a, float v, PacketType t, NetworkClient* x) { Out(a, (byte*)&v, 4, t, x); }
    public static void WriteFloat(NetworkActor* a, float v, PacketType t, ClientConnection* x) { Out(a, (byte*)&v, 4, t, x); }
    public static void WriteFloat(NetworkActor* a, MessagePacket* p, float v) { p->Append((byte*)&v, 4); }
    public static void WriteDWORD(NetworkActor* a, uint v, PacketType t, NetworkClient* x) { Out(a, (byte*)&v, 4, t, x); }
    public static void WriteDWORD(NetworkActor* a, uint v, PacketType t, ClientConnection* x) { Out(a, (byte*)&v, 4, t, x); }
    public static void WriteDWORD(NetworkActor* a, MessagePacket* p, uint v) { p->Append((byte*)&v, 4); }
    public static void WriteNetworkActorID(NetworkActor* a, ushort v, PacketType t, NetworkClient* x) { Out(a, (byte*)&v, 2, t, x); }
    public static void WriteNetworkActorID(NetworkActor* a, ushort v, PacketType t, ClientConnection* x) { Out(a, (byte*)&v, 2, t, x); }
    public static void WriteNetworkActorID(NetworkActor* a, MessagePacket* p, ushort v) { p->Append((byte*)&v, 2); }
    public static void WriteVector(NetworkActor* a, Vector* v, PacketType t, NetworkClient* x) { Out(a, (byte*)v, 12, t, x); }
    public static void WriteVector(NetworkActor* a, Vector* v, PacketType t, ClientConnection* x) { Out(a, (byte*)v, 12, t, x); }
    public static void WriteVector(NetworkActor* a, MessagePacket* p, Vector* v) { p->Append((byte*)v, 12); }

    public static byte ReadMessageType(NetworkActor* a, ReadPacketBuffer* r) { byte v; r->Read(&v, 1); return v; }
    public static bool ReadBool(NetworkActor* a, ReadPacketBuffer* r) { byte v; r->Read(&v, 1); return v != 0; }
    public static int ReadInt(NetworkActor* a, ReadPacketBuffer* r) { int v; r->Read((byte*)&v, 4); return v; }
    public static float ReadFloat(NetworkActor* a, ReadPacketBuffer* r) { float v; r->Read((byte*)&v, 4); return v; }
    public static byte ReadChar(NetworkActor* a, ReadPacketBuffer* r) { byte v; r->Read(&v, 1); return v; }
    public static ushort ReadNetworkActorID(NetworkActor* a, ReadPacketBuffer* r) { ushort v; r->Read((byte*)&v, 2); return v; }
    public static uint ReadDWORD(NetworkActor* a, ReadPacketBuffer* r) { uint v; r->Read((byte*)&v, 4); return v; }
}
