// Stand-in for the engine's network session layer (RakNet server and client, the engine's network tick,
// LAN discovery, the DM client's key and mouse forwarding, the client-side interpolation helper): a
// loopback in one process. The server runs in one world, each connected client in its own world; what
// goes over the wire is queued and delivered when the engine's network tick runs (RunFrames / Pump).
using System;
using System.Collections.Generic;
using ScriptingSystem;

public static unsafe class NetworkLoopback
{
    // What the network layer keeps of a network actor
    public class ActorState
    {
        public float TickRate = 10f;
        public bool Registered, Replica;
        public readonly List<KeyValuePair<byte[], IntPtr>>[] Out = { new List<KeyValuePair<byte[], IntPtr>>(), new List<KeyValuePair<byte[], IntPtr>>(), new List<KeyValuePair<byte[], IntPtr>>() };
        public readonly Dictionary<IntPtr, IntPtr> Packets = new Dictionary<IntPtr, IntPtr>();

        readonly IntPtr[] m_messageExcluded = new IntPtr[3];

        // A message type starts a message; the writes after it go where the message goes
        public void Write(int packetType, byte* bytes, int n, IntPtr excluded, bool messageType)
        {
            if (messageType)
                m_messageExcluded[packetType] = excluded;
            else if (excluded == IntPtr.Zero)
                excluded = m_messageExcluded[packetType];
            byte[] copy = new byte[n];
            for (int i = 0; i < n; i++)
                copy[i] = bytes[i];
            Out[packetType].Add(new KeyValuePair<byte[], IntPtr>(copy, excluded));
        }

        // The bytes of one outgoing buffer that go to the client; the buffer is emptied when clear
        public byte[] For(int packetType, IntPtr client)
        {
            List<byte> bytes = new List<byte>();
            foreach (KeyValuePair<byte[], IntPtr> chunk in Out[packetType])
                if (chunk.Value != client || client == IntPtr.Zero)
                    bytes.AddRange(chunk.Key);
            return bytes.ToArray();
        }
    }

    // A client process connected to the server: its world, its replicas, its connection on the server
    public class Session
    {
        public MWorld World;
        public IntPtr Connection;
        public string Address, RefusedReason;
        public bool Connected;
        public readonly Dictionary<ushort, MNetworkActor> Replicas = new Dictionary<ushort, MNetworkActor>();
        internal readonly Queue<Action> Inbox = new Queue<Action>();

        public NetworkClient* Client { get { return (NetworkClient*)Connection; } }
        public MNetworkActor Replica(ushort objectID) { MNetworkActor a; Replicas.TryGetValue(objectID, out a); return a; }
    }

    class Discovery
    {
        public bool Server, Broadcasting;
        public ushort Port;
        public uint TimeoutMs;
        public readonly List<Discovery> Requests = new List<Discovery>();
        public readonly List<string> Answers = new List<string>(), Found = new List<string>();
        public string Address;
    }

    class Interpolation { public Vector From, To; public float Elapsed, Duration; }

    static readonly Dictionary<IntPtr, ActorState> s_actors = new Dictionary<IntPtr, ActorState>();
    static readonly Dictionary<int, Discovery> s_discovery = new Dictionary<int, Discovery>();
    static readonly Dictionary<IntPtr, Interpolation> s_interpolations = new Dictionary<IntPtr, Interpolation>();
    static readonly Queue<Action> s_serverInbox = new Queue<Action>();
    public static readonly List<Session> Sessions = new List<Session>();
    internal static byte* s_server, s_client, s_game;
    static ushort s_nextObjectID, s_nextLocalID = 0x8000;
    static int s_nextClientID;
    public static MWorld ServerWorld;
    public static Session LocalClient;     // the session of this process's DM client
    public static float Time;
    internal static World* s_currentWorld;

    public static World* CurrentWorld { get { return s_currentWorld != null ? s_currentWorld : (ServerWorld == null ? null : ServerWorld.m_world); } }

    public static ActorState State(Actor* a)
    {
        ActorState s;
        if (!s_actors.TryGetValue((IntPtr)a, out s))
            s_actors[(IntPtr)a] = s = new ActorState();
        return s;
    }

    public static bool IsNetworkActor(Actor* a)
    {
        MNetworkActor m = MActor.s_actors[a->Key] as MNetworkActor;
        return m != null && m.m_actor == a;
    }

    internal static byte* ServerObject { get { if (s_server == null) s_server = (byte*)NativeHeap.New(256); return s_server; } }
    internal static byte* GameObject { get { if (s_game == null) s_game = (byte*)NativeHeap.New(64); return s_game; } }
    internal static byte* ClientObject
    {
        get
        {
            if (s_client == null)
            {
                s_client = (byte*)NativeHeap.New(128);
                *(float*)(s_client + 52) = 1f;
                *(int*)(s_client + 108) = NewDiscovery(false, "client");
            }
            return s_client;
        }
    }

    static int NewDiscovery(bool server, string address)
    {
        int handle = (int)NativeHeap.New(16);
        s_discovery[handle] = new Discovery { Server = server, Address = address };
        return handle;
    }

    static NetworkClient* NewConnection(string address)
    {
        NetworkClient* c = (NetworkClient*)NativeHeap.New((uint)sizeof(NetworkClient));
        for (int i = 0; i < address.Length && i < 31; i++)
            c->Address[i] = (sbyte)address[i];
        c->NetworkID = ++s_nextClientID;
        c->Stats = (RakNetStatisticsStruct*)NativeHeap.New((uint)sizeof(RakNetStatisticsStruct));
        // The start time comes from the loopback's own clock in milliseconds, which begins at
        // zero. RakNet stamps it from its system clock instead.
        c->Stats->connectionStartTime = (uint)(Time * 1000f);
        return c;
    }

    // The engine hosts a multiplayer game on the loaded world, answering LAN discovery on the port
    public static void Host(MWorld serverWorld, string address, ushort port)
    {
        ServerWorld = serverWorld;
        *(int*)(GameObject + 16) = (int)serverWorld.m_world;
        ServerObject[89] = 1;
        NetworkClient* own = NewConnection(address);
        own->IsServer = own->IsAdministrator = own->Authorized = true;
        own->State = 1;
        *(NetworkClient**)(ServerObject + 120) = own;
        int discovery = NewDiscovery(true, address);
        s_discovery[discovery].Port = port;
        s_discovery[discovery].Broadcasting = true;
        *(int*)(ServerObject + 188) = discovery;
    }

    // A client connects: the server asks the scripts to authorize it; an authorized client joins
    public static Session Connect(MWorld clientWorld, string address)
    {
        Session s = new Session { World = clientWorld, Address = address };
        s.Connection = (IntPtr)NewConnection(address);
        Sessions.Add(s);
        LocalClient = s;
        s.RefusedReason = Module1.SSystemNetworkClientAuthorize(s.Client);
        if (s.Client->Authorized)
            Join(s);
        else if (!string.IsNullOrEmpty(s.RefusedReason))
            Drop(s, false);
        return s;
    }

    static void Join(Session s)
    {
        NetworkClient* c = s.Client;
        c->State = 1;
        s.Connected = true;
        Module1.SSystemNetworkClientJoined(c);
        string host = new string((sbyte*)((NetworkClient*)*(IntPtr*)(ServerObject + 120))->Address);
        s.Inbox.Enqueue(() => Module1.SSystemClientConnectedToServer(NativeHeap.NewString(host)));
        List<IntPtr> actors = new List<IntPtr>();
        foreach (IntPtr a in ServerWorld == null ? new List<IntPtr>() : EngineCore.ActorsOf(ServerWorld.m_world))
            if (IsNetworkActor((Actor*)a) && State((Actor*)a).Registered)
                actors.Add(a);
        actors.Sort((x, y) => ((Actor*)x)->NetSynchOrder.CompareTo(((Actor*)y)->NetSynchOrder));
        foreach (IntPtr a in actors)
        {
            SendSpawn((Actor*)a, s);
            void* result = null;
            Module1.SSystemActorServer_MakeOnJoinSynchMessages(((Actor*)a)->Key, c, &result);
            if (result != null)
            {
                SendPackets((NetworkActorPackets*)result, s, new List<byte>());
                NetworkActorPackets.Destruct((NetworkActorPackets*)result);
                NetworkActorPackets.delete((NetworkActorPackets*)result);
            }
        }
    }

    // The client leaves (or the server drops it): the server sees it leave, the client loses the server
    public static void Disconnect(Session s) { Drop(s, true); }

    static void Drop(Session s, bool wasJoined)
    {
        NetworkClient* c = s.Client;
        if (c->State == 2)
            return;
        c->State = 2;
        s.Connected = false;
        Sessions.Remove(s);
        foreach (ActorState st in s_actors.Values)
            if (st.Packets.ContainsKey(s.Connection))
            {
                NetworkActorPackets.delete((NetworkActorPackets*)st.Packets[s.Connection]);
                st.Packets.Remove(s.Connection);
            }
        if (wasJoined)
        {
            Module1.SSystemNetworkClientLeft(c);
            Module1.SSystemClientLostServer();
        }
        if (LocalClient == s)
            LocalClient = null;
    }

    // The server shuts down: every client loses it
    public static void StopServer()
    {
        foreach (Session s in Sessions.ToArray())
            Drop(s, s.Client->State == 1);
        s_actors.Clear();
        s_interpolations.Clear();
        foreach (Discovery d in s_discovery.Values)
            if (d.Server)
                d.Broadcasting = false;
        ServerObject[89] = 0;
        *(int*)(GameObject + 16) = 0;
        ServerWorld = null;
    }

    // A message of the client's engine to the server (chat, console, game commands)
    public static void SendClientMessage(Session s, byte msgType)
    {
        NetworkClient* c = s.Client;
        ToServer(c, 8, () => Module1.SSystemProcessClientMessage(c, msgType));
    }

    static void ToServer(NetworkClient* c, int bits, Action deliver)
    {
        if (c == null || c->State != 1)
            return;
        c->Stats->packetsReceived++;
        c->Stats->messagesReceived++;
        c->Stats->bitsReceived += (uint)bits;
        s_serverInbox.Enqueue(deliver);
    }

    // Frames of the engine: the worlds' ticks, then the network tick
    public static void RunFrames(int count)
    {
        for (int i = 0; i < count; i++)
        {
            StandInEngine.RunFrames(1);
            Pump(EngineCore.FrameSeconds);
        }
    }

    public static void Pump(float dt)
    {
        while (s_serverInbox.Count > 0)
            s_serverInbox.Dequeue()();
        foreach (Session s in Sessions.ToArray())
            if (s.Client->State == 0 && s.Client->Authorized)
                Join(s);
        if (ServerWorld != null)
            ServerTick();
        foreach (Session s in Sessions)
            RegisterLocal(s);
        Time += dt;
        foreach (Session s in Sessions.ToArray())
        {
            s_currentWorld = s.World.m_world;
            try
            {
                while (s.Inbox.Count > 0)
                    s.Inbox.Dequeue()();
            }
            finally
            {
                s_currentWorld = null;
            }
        }
        StepInterpolations(dt);
    }

    static void ServerTick()
    {
        foreach (IntPtr p in EngineCore.ActorsOf(ServerWorld.m_world).ToArray())
        {
            Actor* a = (Actor*)p;
            if (!IsNetworkActor(a))
                continue;
            ActorState st = State(a);
            if (!st.Registered)
            {
                st.Registered = true;
                a->NetObjectID = ++s_nextObjectID;
                a->NetIsNetworked = true;
                if (!a->NetSupressFirstSpawnPackets)
                    foreach (Session s in Sessions)
                        if (s.Client->State == 1)
                            SendSpawn(a, s);
                continue;
            }
            foreach (Session s in Sessions)
                if (s.Client->State == 1)
                    TickFor(a, st, s);
            st.Out[0].Clear();
            st.Out[1].Clear();
        }
    }

    // Client worlds' own network actors get a local id; they are not networked
    static void RegisterLocal(Session s)
    {
        foreach (IntPtr p in EngineCore.ActorsOf(s.World.m_world))
        {
            Actor* a = (Actor*)p;
            if (IsNetworkActor(a) && !State(a).Registered)
            {
                State(a).Registered = true;
                a->NetObjectID = s_nextLocalID++;
            }
        }
    }

    static void SendSpawn(Actor* a, Session s)
    {
        ActorState st = State(a);
        st.Out[2].Clear();
        Module1.SSystemActorServer_MakeSpawnMessages(a->Key);
        byte[] bytes = st.For(2, s.Connection);
        st.Out[2].Clear();
        ushort id = a->NetObjectID;
        string cls = MActor.s_actors[a->Key].GetType().Name, name = new string(Module1.StdStringCStr(&a->m_name));
        bool byName = a->NetSpawnByName;
        Count(s.Client, 0, bytes.Length);
        s.Inbox.Enqueue(() => ClientSpawn(s, id, cls, name, byName, bytes));
    }

    static void ClientSpawn(Session s, ushort id, string cls, string name, bool byName, byte[] bytes)
    {
        MNetworkActor replica = s.Replica(id);
        if (replica == null && byName)
            foreach (IntPtr p in EngineCore.ActorsOf(s.World.m_world))
                if (new string(Module1.StdStringCStr(&((Actor*)p)->m_name)) == name && IsNetworkActor((Actor*)p))
                    replica = (MNetworkActor)MActor.s_actors[((Actor*)p)->Key];
        if (replica == null)
            replica = StandInEngine.Spawn(s.World, cls, name) as MNetworkActor;
        if (replica == null)
            return;
        Actor* a = replica.m_actor;
        State(a).Registered = State(a).Replica = true;
        a->NetObjectID = id;
        a->NetIsNetworked = true;
        s.Replicas[id] = replica;
        Dispatch(a, bytes, true);
    }

    // The actor's tick for one client: as often as its tick rate, scaled by adaptive degradation
    static void TickFor(Actor* a, ActorState st, Session s)
    {
        NetworkActorPackets* packets = Module1.NetworkClientGetOrCreateNetworkActorPackets(s.Client, (NetworkActor*)a);
        List<byte> outgoing = new List<byte>(st.For(0, s.Connection));
        outgoing.AddRange(st.For(1, s.Connection));
        if (Time < packets->NextSendTime)
        {
            Send(a, s, outgoing);
            return;
        }
        if (a->NetUseDegradation)
            packets->Degradation = a->NetUseDegradationCallback ? Module1.SSystemActorServer_AdaptiveDegration(a->Key, s.Client) : DistanceDegradation(a, s.Client);
        float interval = st.TickRate > 0 ? 1f / st.TickRate : 0f;
        packets->NextSendTime = Time + (packets->Degradation > 0.01f ? interval / packets->Degradation : interval * 100f);
        packets->LastSendTimeNetworkTick = Time;
        for (int i = 0; i < 3; i++)
            packets->Packet(i)->Length = 0;
        Module1.SSystemActorServer_MakeTickMessages(a->Key, packets);
        SendPackets(packets, s, outgoing);
    }

    // Without a script callback: full rate near the client's avatar, less beyond 100 units
    static float DistanceDegradation(Actor* a, NetworkClient* c)
    {
        if (c->Avatar == null)
            return 1f;
        float dx = a->Location.x - c->Avatar->Location.x, dy = a->Location.y - c->Avatar->Location.y, dz = a->Location.z - c->Avatar->Location.z;
        float d = (float)Math.Sqrt(dx * dx + dy * dy + dz * dz);
        return d <= 100f ? 1f : 100f / d;
    }

    // The three message packets, then the actor's own reliable and unreliable messages
    static void SendPackets(NetworkActorPackets* packets, Session s, List<byte> outgoing)
    {
        List<byte> bytes = new List<byte>();
        for (int i = 0; i < 3; i++)
        {
            MessagePacket* m = packets->Packet(i);
            for (int j = 0; j < m->Length; j++)
                bytes.Add(m->Data[j]);
        }
        bytes.AddRange(outgoing);
        Send(packets->ForActor, s, bytes);
    }

    /// <summary>
    /// Every queued delivery reaches the replica, in order, including bytes written as unreliable.
    /// RakNet can drop or reorder unreliably sent messages, so code that passes here may still fail
    /// over a real connection.
    /// </summary>
    static void Send(Actor* a, Session s, List<byte> bytes)
    {
        if (bytes.Count == 0)
            return;
        ushort id = a->NetObjectID;
        byte[] data = bytes.ToArray();
        Count(s.Client, 1, data.Length);
        s.Inbox.Enqueue(() =>
        {
            MNetworkActor replica = s.Replica(id);
            if (replica != null)
            {
                Dispatch(replica.m_actor, data, false);
                replica.m_actor->NetHasTicked = true;
            }
        });
    }

    /// <summary>
    /// Each message counts as one packet with a fixed 32 bits of overhead, and windowSize is never
    /// set, so it stays zero. RakNet measures the header bits it actually sends and can combine
    /// several messages into one datagram, so its counts do not match these.
    /// </summary>
    static void Count(NetworkClient* c, int priority, int bytes)
    {
        RakNetStatisticsStruct* st = c->Stats;
        st->messagesSent[priority]++;
        st->messageDataBitsSent[priority] += (uint)(bytes * 8);
        st->messageTotalBitsSent[priority] += (uint)(bytes * 8 + 32);
        st->packetsSent++;
        st->totalBitsSent += (uint)(bytes * 8 + 32);
    }

    // The client reads a packet: each message type, then the actor's handler reads the message
    static void Dispatch(Actor* a, byte[] bytes, bool spawn)
    {
        ReadPacketBuffer* r = (ReadPacketBuffer*)NativeHeap.New((uint)sizeof(ReadPacketBuffer));
        r->Data = (byte*)NativeHeap.New((uint)bytes.Length);
        r->Length = bytes.Length;
        for (int i = 0; i < bytes.Length; i++)
            r->Data[i] = bytes[i];
        while (r->Position < r->Length && IsNetworkActor(a))
        {
            byte type = r->Data[r->Position++];
            if (spawn)
                Module1.SSystemActorClient_HandleSpawnMessage(a->Key, type, r);
            else
                Module1.SSystemActorClient_HandleTickMessage(a->Key, type, r);
        }
        NativeHeap.Delete(r->Data);
        NativeHeap.Delete(r);
    }

    internal static void Interpolate(Actor* a, Vector to, float time)
    {
        s_interpolations[(IntPtr)a] = new Interpolation { From = a->Location, To = to, Duration = time };
    }

    static void StepInterpolations(float dt)
    {
        foreach (KeyValuePair<IntPtr, Interpolation> entry in new List<KeyValuePair<IntPtr, Interpolation>>(s_interpolations))
        {
            Actor* a = (Actor*)entry.Key;
            Interpolation i = entry.Value;
            i.Elapsed += dt;
            float t = i.Duration <= 0 ? 1f : Math.Min(1f, i.Elapsed / i.Duration);
            a->Location.x = i.From.x + (i.To.x - i.From.x) * t;
            a->Location.y = i.From.y + (i.To.y - i.From.y) * t;
            a->Location.z = i.From.z + (i.To.z - i.From.z) * t;
            if (t >= 1f || !a->NetInterpolatingLocation)
            {
                a->NetInterpolatingLocation = false;
                s_interpolations.Remove(entry.Key);
            }
        }
    }

    // The DM client forwards the local player's keys and mouse to its avatar on the server
    internal static void SendKey(Session s, byte handle, bool isDown)
    {
        if (s == null)
            return;
        NetworkClient* c = s.Client;
        ToServer(c, 16, () =>
        {
            if (c->Avatar != null)
                Module1.SSystemActorServer_HandleNetworkKeyInput(c->Avatar->Key, isDown, handle);
        });
    }

    // The mouse: the yaw and pitch the player's avatar looks at on the client
    internal static void SendMouse(Session s, Actor* avatar)
    {
        if (s == null || avatar == null)
            return;
        NetworkClient* c = s.Client;
        float* m = (float*)&avatar->Rotation;
        float yaw = (float)Math.Atan2(-m[8], m[10]), pitch = (float)Math.Asin(Math.Max(-1f, Math.Min(1f, m[9])));
        ToServer(c, 64, () =>
        {
            if (c->Avatar != null)
                Module1.SSystemActorServer_HandleNetworkMouseUpdate(c->Avatar->Key, yaw, pitch);
        });
    }

    // LAN discovery
    internal static bool ServerListen(int handle)
    {
        Discovery d = s_discovery[handle];
        bool answered = d.Requests.Count > 0;
        foreach (Discovery client in d.Requests)
            if (!client.Answers.Contains(d.Address))
                client.Answers.Add(d.Address);
        d.Requests.Clear();
        return answered;
    }

    internal static bool SetupBroadcasting(int handle, ushort port, uint timeoutMs)
    {
        Discovery d = s_discovery[handle];
        d.Port = port;
        d.TimeoutMs = timeoutMs;
        d.Broadcasting = true;
        return true;
    }

    internal static bool TalkToServers(int handle)
    {
        Discovery d = s_discovery[handle];
        if (!d.Broadcasting)
            return false;
        bool any = false;
        foreach (Discovery server in s_discovery.Values)
            if (server.Server && server.Broadcasting && server.Port == d.Port && ServerWorld != null)
            {
                server.Requests.Add(d);
                any = true;
            }
        return any;
    }

    internal static bool ListenForServers(int handle, uint maxLength)
    {
        Discovery d = s_discovery[handle];
        bool any = false;
        foreach (string answer in d.Answers)
        {
            string server = answer.Length > maxLength ? answer.Substring(0, (int)maxLength) : answer;
            if (!d.Found.Contains(server))
            {
                d.Found.Add(server);
                any = true;
            }
        }
        d.Answers.Clear();
        return any;
    }

    internal static bool IsBroadcasting(int handle) { return s_discovery[handle].Broadcasting; }

    internal static bool StopBroadcasting(int handle)
    {
        bool was = s_discovery[handle].Broadcasting;
        s_discovery[handle].Broadcasting = false;
        return was;
    }

    internal static void ClearServers(int handle) { s_discovery[handle].Found.Clear(); }
    internal static int ServerCount(int handle) { return s_discovery[handle].Found.Count; }
    public static List<string> ServersFound() { return s_discovery[*(int*)(ClientObject + 108)].Found; }
}

internal unsafe partial class Module1
{
    internal static void* GetServerObject() { return NetworkLoopback.ServerObject; }
    internal static void* GetClientObject() { return NetworkLoopback.ClientObject; }
    internal static void* GetGameObject() { return NetworkLoopback.GameObject; }

    internal static bool ServerDiscoveryListenForClient(int discovery, bool blocking) { return NetworkLoopback.ServerListen(discovery); }
    internal static bool ServerDiscoveryIsBroadcasting(int discovery) { return NetworkLoopback.IsBroadcasting(discovery); }
    internal static bool ServerDiscoveryStopBroadcasting(int discovery) { return NetworkLoopback.StopBroadcasting(discovery); }
    internal static bool ClientDiscoverySetupBroadcasting(int discovery, ushort port, uint timeoutMs) { return NetworkLoopback.SetupBroadcasting(discovery, port, timeoutMs); }
    internal static bool ClientDiscoveryTalkToServers(int discovery) { return NetworkLoopback.TalkToServers(discovery); }
    internal static bool ClientDiscoveryListenForServers(int discovery, bool blocking, uint maxLength) { return NetworkLoopback.ListenForServers(discovery, maxLength); }
    internal static bool ClientDiscoveryIsBroadcasting(int discovery) { return NetworkLoopback.IsBroadcasting(discovery); }
    internal static bool ClientDiscoveryStopBroadcasting(int discovery) { return NetworkLoopback.StopBroadcasting(discovery); }
    internal static void ClientDiscoveryClearServerList(int discovery) { NetworkLoopback.ClearServers(discovery); }
    internal static int ClientDiscoveryGetNumServers(int discovery) { return NetworkLoopback.ServerCount(discovery); }

    // Authorizes the connection (or takes it back); a waiting client joins at the next network tick
    internal static void NetworkClientSetAuthorized(NetworkClient* client, bool authorized) { client->Authorized = authorized; }
    internal static Actor* NetworkClientGetAvatar(NetworkClient* client) { return client->Avatar; }
    internal static void NetworkClientSetAvatar(NetworkClient* client, Actor* avatar) { client->Avatar = avatar; }

    // The actor's packets for the client, if the server keeps them; NetworkClientGetOrCreateNetworkActorPackets makes them when it does not
    internal static NetworkActorPackets* NetworkClientGetNetworkActorPackets(NetworkClient* client, NetworkActor* actor)
    {
        IntPtr p;
        return NetworkLoopback.State((Actor*)actor).Packets.TryGetValue((IntPtr)client, out p) ? (NetworkActorPackets*)p : null;
    }

    internal static NetworkActorPackets* NetworkClientGetOrCreateNetworkActorPackets(NetworkClient* client, NetworkActor* actor)
    {
        NetworkActorPackets* p = NetworkClientGetNetworkActorPackets(client, actor);
        if (p == null)
        {
            p = NetworkActorPackets.New(client, (Actor*)actor);
            NetworkLoopback.State((Actor*)actor).Packets[(IntPtr)client] = (IntPtr)p;
        }
        return p;
    }
}

namespace ScriptingSystem
{
    // The engine's DM client: the local player's session
    public static unsafe partial class InternalUtilityMethods
    {
        public static void* NativeREDmClient()
        {
            return NetworkLoopback.LocalClient == null ? null : (void*)NetworkLoopback.LocalClient.Connection;
        }

        static NetworkLoopback.Session SessionOf(void* dmClient)
        {
            foreach (NetworkLoopback.Session s in NetworkLoopback.Sessions)
                if ((void*)s.Connection == dmClient)
                    return s;
            return null;
        }

        public static void NativeREDmClient_SendKey(void* dmClient, byte networkHandleID, bool isDown)
        {
            NetworkLoopback.SendKey(SessionOf(dmClient), networkHandleID, isDown);
        }

        public static void NativeREDmClient_SendMouseUpdate(void* dmClient, Actor* avatar)
        {
            NetworkLoopback.SendMouse(SessionOf(dmClient), avatar);
        }
    }
}
