/*
 * Runs a networked game over a loopback transport and checks it. NetGame records each engine
 * callback in Log, so tests can assert the order of authorization, join, leave and client-side
 * events. NetworkTests drives joins, actor replication, input, statistics, reliable messages and
 * server discovery against that log. The constructor starts the engine, swaps NetGame into
 * LogicCore.s_logicCore, and makes a server and a client world. It then hosts the server world on
 * port 7777. Dispose stops that server and reinstalls the saved LogicCore, so state does not carry
 * from one test into the next.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ScriptingSystem;
using Xunit;

// The game's network side: what the engine makes LogicCore see of clients and of the server
public class NetGame : LogicCore
{
    /// <summary>
    /// Every override appends exactly one entry, so tests can compare the whole sequence or Skip a
    /// known prefix; a normal join produces Authorize, Joined, then Connected.
    /// </summary>
    public List<string> Log = new List<string>();
    /// <summary>
    /// Holds server-side clients from Joined until Left; several tests call Single() on it, so they
    /// connect only one client.
    /// </summary>
    public List<MNetworkClient> Clients = new List<MNetworkClient>();
    /// <summary>
    /// When non-null, authorization returns this text, and the refused session reports it as its
    /// RefusedReason.
    /// </summary>
    public string Refuse;
    /// <summary>
    /// Defer makes authorization return an empty string, which the tests show leaves the client
    /// waiting until Authorize(true) is called on it; Fail throws, and the exception message comes
    /// back as the refusal reason.
    /// </summary>
    public bool Defer, Fail;
    /// <summary>
    /// Copied onto each client as it joins, so it must be set before Connect.
    /// </summary>
    public MActor Avatar;

    public override string NetworkClientAuthorize(MNetworkClient client)
    {
        Log.Add("Authorize " + client.NetworkID);
        // Fail is checked before Refuse and Defer, so a throwing authorization wins over both.
        if (Fail)
            throw new InvalidOperationException("no ticket");
        // With Refuse null and Defer set, the ?? yields an empty string; only when neither is set
        // does the base class decide.
        if (Refuse != null || Defer)
            return Refuse ?? "";
        return base.NetworkClientAuthorize(client);
    }

    public override void NetworkClientJoined(MNetworkClient client)
    {
        Log.Add("Joined " + client.NetworkID);
        Clients.Add(client);
        // The value 42 set here is what Server_ProcessClientMessage later prints, giving the "42"
        // in a Message log entry.
        client.CustomData = 42;
        client.ActorAvatar = Avatar;
    }

    public override void NetworkClientLeft(MNetworkClient client)
    {
        Log.Add("Left " + client.NetworkID);
        Clients.Remove(client);
    }

    public override void Client_ConnectedToServer(string hostAddress) { Log.Add("Connected " + hostAddress); }
    public override void Client_LostServer() { Log.Add("LostServer"); }
    public override void Server_ProcessClientMessage(MNetworkClient client, byte msgType) { Log.Add("Message " + msgType + " " + client.CustomData); }
}

// Each test hosts a server world with the test's LogicCore and stops it after
public unsafe class NetworkTests : IDisposable
{
    /// <summary>
    /// The core that was installed before this test; Dispose puts it back.
    /// </summary>
    readonly LogicCore m_saved;
    readonly NetGame m_game = new NetGame();
    readonly MWorld m_server, m_client;

    public NetworkTests()
    {
        Engine.Start();
        // Captured before NetGame replaces it, or Dispose would have nothing to restore.
        m_saved = LogicCore.s_logicCore;
        LogicCore.s_logicCore = m_game;
        m_server = StandInEngine.NewWorld();
        m_client = StandInEngine.NewWorld();
        // The server name "host" appears in the expected "Connected host" entry, and port 7777 is
        // the one the discovery test finds.
        NetworkLoopback.Host(m_server, "host", 7777);
    }

    public void Dispose()
    {
        NetworkLoopback.StopServer();
        LogicCore.s_logicCore = m_saved;
    }

    // NetBall is compiled at run time from tests/scripts: its own fields are reached by name
    static List<string> Calls(MActor a) { return (List<string>)Field(a, "Calls"); }
    /// <summary>
    /// GetField(name) finds public fields only; a misspelled name gives null and the GetValue call
    /// then throws.
    /// </summary>
    static object Field(MActor a, string name) { return a.GetType().GetField(name).GetValue(a); }
    static void SetField(MActor a, string name, object value) { a.GetType().GetField(name).SetValue(a, value); }

    MNetworkActor SpawnBall(float x, float y, float z)
    {
        // Spawned in the server world; the cast requires the NetBall script type to derive from
        // MNetworkActor. Location is set before any frame runs, so the first replicated state
        // carries it.
        MNetworkActor ball = (MNetworkActor)StandInEngine.Spawn(m_server, "NetBall", "ball");
        ball.Location = new MVector(x, y, z);
        return ball;
    }

    // Runs frames until the replica handles a new tick message of the type
    static void UntilTick(NetworkLoopback.Session s, MNetworkActor replica, string call)
    {
        // Counts matching calls rather than checking the last entry, because the replica may
        // already hold earlier calls of the same type. Up to ten single frames are run, stopping
        // as soon as the count grows. The assert uses the call text as its message when ten frames
        // pass with none.
        int before = Calls(replica).Count(c => c == call);
        for (int i = 0; i < 10 && Calls(replica).Count(c => c == call) == before; i++)
            NetworkLoopback.RunFrames(1);
        Assert.True(Calls(replica).Count(c => c == call) > before, call);
    }

    [Fact]
    public void ClientJoinsIsAuthorizedAndGetsCustomDataAndAvatar()
    {
        m_game.Avatar = SpawnBall(0, 0, 0);
        NetworkLoopback.Session s = NetworkLoopback.Connect(m_client, "player");
        // One frame is enough for authorization, the join callback and the client's connected
        // callback.
        NetworkLoopback.RunFrames(1);
        uint id = (uint)s.Client->NetworkID;
        // Authorization and the join happen on the server before the client logs its connection to
        // "host".
        Assert.Equal(new[] { "Authorize " + id, "Joined " + id, "Connected host" }, m_game.Log);
        MNetworkClient client = m_game.Clients.Single();
        Assert.True(client.Authorized);
        Assert.False(client.IsServer);
        Assert.Equal(42, client.CustomData);
        Assert.Same(m_game.Avatar, client.ActorAvatar);
        // These checks read static network state: the server's own client record and the
        // multiplayer flag.
        Assert.True(MNetworkClient.ServerNetworkClient.IsServer);
        Assert.True(MServer.IsMultiplayer);
        Assert.False(MServer.IsMapLoaded("any.map"));
    }

    [Fact]
    public void RefusedClientDoesNotJoinAndDeferredOneJoinsWhenAuthorized()
    {
        m_game.Refuse = "server full";
        // Refusal and failure are decided inside Connect itself, so no frame is run before
        // checking these sessions.
        NetworkLoopback.Session refused = NetworkLoopback.Connect(m_client, "a");
        Assert.False(refused.Connected);
        Assert.Equal("server full", refused.RefusedReason);
        m_game.Refuse = null;
        // Refuse is cleared first so that the throwing path, not the refusal text, produces the
        // reason.
        m_game.Fail = true;
        NetworkLoopback.Session failed = NetworkLoopback.Connect(m_client, "c");
        Assert.False(failed.Connected);
        Assert.Equal("no ticket", failed.RefusedReason);
        m_game.Fail = false;

        m_game.Refuse = null;
        m_game.Defer = true;
        NetworkLoopback.Session waiting = NetworkLoopback.Connect(m_client, "b");
        NetworkLoopback.RunFrames(1);
        Assert.False(waiting.Connected);
        Assert.DoesNotContain(m_game.Log, l => l.StartsWith("Joined"));
        // Authorizing the waiting client from outside the callback completes its join on the next
        // frame.
        new MNetworkClient(waiting.Client).Authorize(true);
        NetworkLoopback.RunFrames(1);
        Assert.True(waiting.Connected);
        Assert.Contains("Joined " + waiting.Client->NetworkID, m_game.Log);
    }

    [Fact]
    public void NetworkActorReplicaAppearsOnTheClientWithTheSameLocation()
    {
        NetworkLoopback.Session s = NetworkLoopback.Connect(m_client, "player");
        MNetworkActor ball = SpawnBall(3, 4, 5);
        NetworkLoopback.RunFrames(1);
        Assert.True(ball.IsNetworked);
        // Replicas are looked up by the server actor's objectID.
        MNetworkActor replica = s.Replica(ball.objectID);
        Assert.NotNull(replica);
        Assert.IsType(ball.GetType(), replica);
        Assert.Same(m_client, replica.MyWorld);
        Assert.Equal(ball.NetworkID, replica.NetworkID);
        Assert.Equal(new[] { 3f, 4f, 5f }, new[] { replica.Location.x, replica.Location.y, replica.Location.z });
        Assert.Contains("Spawn 1", Calls(replica));
        // On the server, the networked lookup finds the ball and the not-networked lookup does
        // not.
        Assert.Same(ball, MNetworkActor.FindFromID(ball.objectID));
        Assert.Null(MNetworkActor.FindFromID_NotNetworked(ball.objectID));

        // a client that joins later gets the actor's spawn and its on-join synch
        NetworkLoopback.Session late = NetworkLoopback.Connect(StandInEngine.NewWorld(), "late");
        NetworkLoopback.RunFrames(1);
        // Take(2) compares only the first two calls, since further frames may add more.
        Assert.Equal(new[] { "Spawn 1", "Tick 1" }, Calls(late.Replica(ball.objectID)).Take(2));
    }

    [Fact]
    public void TickMessagesMoveTheReplicaInterpolatedAndFarMovesJump()
    {
        NetworkLoopback.Session s = NetworkLoopback.Connect(m_client, "player");
        MNetworkActor ball = SpawnBall(3, 0, 0);
        ball.Rotation.SetRotations(0, 0.6f, 0);
        // Six frames let the initial rotation reach the replica before directions are compared to
        // three decimals.
        NetworkLoopback.RunFrames(6);
        MNetworkActor replica = s.Replica(ball.objectID);
        Assert.Equal(0f, (replica.Rotation.GetDir() - ball.Rotation.GetDir()).Length(), 3);

        // A 2-unit move is interpolated: right after the tick the replica sits strictly between 3
        // and 5, and six more frames finish at 5.
        ball.Location = new MVector(5, 0, 0);
        UntilTick(s, replica, "Tick 1");
        Assert.True(replica.InterpolatingLocation);
        Assert.InRange(replica.Location.x, 3.01f, 4.99f);
        NetworkLoopback.RunFrames(6);
        Assert.False(replica.InterpolatingLocation);
        Assert.Equal(5f, replica.Location.x, 3);

        // A 495-unit move skips interpolation, and the replica lands on 500 at once.
        ball.Location = new MVector(500, 0, 0);
        UntilTick(s, replica, "Tick 1");
        Assert.False(replica.InterpolatingLocation);
        Assert.Equal(500f, replica.Location.x, 3);

        // a turn reaches the replica's direction
        ball.Rotation.SetRotations(0.3f, -1.2f, 0);
        // A rotation change arrives as a "Tick 2" call rather than "Tick 1".
        UntilTick(s, replica, "Tick 2");
        Assert.Equal(0f, (replica.Rotation.GetDir() - ball.Rotation.GetDir()).Length(), 3);

        // unchanged, nothing is sent; a velocity is sent when it changes
        int ticks = Calls(replica).Count;
        NetworkLoopback.RunFrames(6);
        Assert.Equal(ticks, Calls(replica).Count);
        // The actor is frozen before its velocity is set; the replica then gets y = 3 in a "Tick
        // 3" call.
        ball.m_actor->IsFrozen = true;
        ball.Velocity = new MVector(0, 3, 0);
        UntilTick(s, replica, "Tick 3");
        Assert.Equal(3f, replica.Velocity.y, 3);
    }

    [Fact]
    public void PredictionMovesTheReceivedLocationAlongTheVelocity()
    {
        NetworkLoopback.Session s = NetworkLoopback.Connect(m_client, "player");
        MNetworkActor ball = SpawnBall(0, 0, 0);
        NetworkLoopback.RunFrames(1);
        MNetworkActor replica = s.Replica(ball.objectID);
        replica.Velocity = new MVector(2, 0, 0);
        // With prediction off, the received location comes back unchanged at x = 1. With
        // prediction on and factor 0.5, velocity 2 gives the expected x = 2, matching 1 + 2 × 0.5.
        Assert.Equal(1f, replica.Client_GetPredictedLocation(new MVector(1, 0, 0)).x);
        replica.Client_DoesNetworkPrediction = true;
        replica.Client_NetworkPredictionFactor = 0.5f;
        Assert.Equal(2f, replica.Client_GetPredictedLocation(new MVector(1, 0, 0)).x);
    }

    [Fact]
    public void KeyAndMouseFromTheClientReachTheServerAvatar()
    {
        m_game.Avatar = SpawnBall(0, 0, 0);
        NetworkLoopback.Session s = NetworkLoopback.Connect(m_client, "player");
        NetworkLoopback.RunFrames(1);
        // The avatar is a ball spawned on the server, so the client has a replica of it to aim
        // with.
        MNetworkActor replica = s.Replica(((MNetworkActor)m_game.Avatar).objectID);
        replica.Rotation.SetRotations(-0.2f, 0.5f, 0);

        // Key and mouse updates are queued on the client; the first assert shows nothing reaches
        // the server avatar until a frame runs.
        MInput.Client_SendKey(7, true);
        MInput.Client_SendMouseUpdate(replica);
        Assert.DoesNotContain("Key 7 True", Calls(m_game.Avatar));
        NetworkLoopback.RunFrames(1);
        Assert.Contains("Key 7 True", Calls(m_game.Avatar));
        // The logged pair lists 0.50 first, the second SetRotations argument, then -0.20, the
        // first.
        Assert.Contains("Mouse 0.50 -0.20", Calls(m_game.Avatar));
        // Exactly two messages reach the server: the key and the mouse update.
        Assert.Equal(2u, m_game.Clients.Single().GetServerStatistics().messagesReceived);
    }

    [Fact]
    public void AdaptiveDegradationIsAskedAndSlowsTheTicks()
    {
        NetworkLoopback.Session s = NetworkLoopback.Connect(m_client, "player");
        // Both balls force a message every frame and ask for adaptive degradation with a callback.
        // Only slow has its script's Degradation field set, to 0.25.
        MNetworkActor full = SpawnBall(0, 0, 0), slow = SpawnBall(10, 0, 0);
        foreach (MNetworkActor b in new[] { full, slow })
        {
            b.ForceMessageWriting = true;
            b.Server_UseAdaptiveDegradation = true;
            b.Server_UseAdaptiveDegradationCallback = true;
        }
        SetField(slow, "Degradation", 0.25f);
        NetworkLoopback.RunFrames(61);
        // The callback is called with the receiving client's NetworkID.
        Assert.Contains("Degradation " + s.Client->NetworkID, Calls(slow));
        int fullTicks = Calls(s.Replica(full.objectID)).Count(c => c == "Tick 1");
        int slowTicks = Calls(s.Replica(slow.objectID)).Count(c => c == "Tick 1");
        // Over 61 frames the full ball is expected to deliver 15–21 ticks and the degraded one
        // 4–6.
        Assert.InRange(fullTicks, 15, 21);
        Assert.InRange(slowTicks, 4, 6);
    }

    [Fact]
    public void StatisticsCountWhatWasSent()
    {
        NetworkLoopback.Session s = NetworkLoopback.Connect(m_client, "player");
        MNetworkActor ball = SpawnBall(1, 0, 0);
        ball.ForceMessageWriting = true;
        NetworkLoopback.RunFrames(31);
        MRakNetStatisticsStruct stats = m_game.Clients.Single().GetServerStatistics();
        int ticks = Calls(s.Replica(ball.objectID)).Count(c => c == "Tick 1");
        // messagesSent0 holds a single message and messagesSent1 one per replica tick. packetsSent
        // equals their sum, so no two messages shared a packet.
        Assert.Equal(1u, stats.messagesSent0);
        Assert.Equal((uint)ticks, stats.messagesSent1);
        Assert.Equal(stats.messagesSent0 + stats.messagesSent1, stats.packetsSent);
        // each tick: three message types and three vectors
        Assert.Equal((uint)(13 * 8 + ticks * 39 * 8), stats.messageDataBitsSent0 + stats.messageDataBitsSent1);
        Assert.Equal(0u, stats.messagesReceived);
        // A wrapper around no native client yields null statistics rather than throwing.
        Assert.Null(new MNetworkClient(null).GetServerStatistics());
        // statistics kept outside the arena are read at their own address
        RakNetStatisticsStruct* own = (RakNetStatisticsStruct*)System.Runtime.InteropServices.Marshal.AllocHGlobal(sizeof(RakNetStatisticsStruct));
        own->packetsSent = 7;
        Assert.Equal(7u, new MRakNetStatisticsStruct(own).packetsSent);
        System.Runtime.InteropServices.Marshal.FreeHGlobal((IntPtr)own);
    }

    [Fact]
    public void ReliableMessagesCarryStringsAndSkipTheExcludedClient()
    {
        NetworkLoopback.Session a = NetworkLoopback.Connect(m_client, "a");
        NetworkLoopback.Session b = NetworkLoopback.Connect(StandInEngine.NewWorld(), "b");
        MNetworkActor ball = SpawnBall(0, 0, 0);
        NetworkLoopback.RunFrames(1);
        // The excluded client is picked from the server's Clients by matching b's NetworkID.
        SetField(ball, "SayNotTo", m_game.Clients.First(c => c.NetworkID == (uint)b.Client->NetworkID));
        // Setting Say triggers the reliable send on the next frame, to every client except
        // SayNotTo.
        SetField(ball, "Say", "hello");
        NetworkLoopback.RunFrames(1);
        Assert.Equal("hello", Field(a.Replica(ball.objectID), "Heard"));
        Assert.Null(Field(b.Replica(ball.objectID), "Heard"));
    }

    [Fact]
    public void ClientMessagesReachTheServer()
    {
        NetworkLoopback.Session s = NetworkLoopback.Connect(m_client, "player");
        NetworkLoopback.SendClientMessage(s, 5);
        NetworkLoopback.RunFrames(1);
        // The 42 comes from the CustomData that NetworkClientJoined stored on this client.
        Assert.Contains("Message 5 42", m_game.Log);
    }

    [Fact]
    public void ClientLeavesAndLosesTheServer()
    {
        NetworkLoopback.Session s = NetworkLoopback.Connect(m_client, "player");
        NetworkLoopback.RunFrames(1);
        MNetworkClient kept = m_game.Clients.Single();
        // A new wrapper around the same native client compares equal to the one kept in Clients.
        Assert.True(kept == new MNetworkClient(s.Client));
        // Disconnect takes effect immediately: the server's leave callback and the client's loss
        // callback both run without a frame.
        NetworkLoopback.Disconnect(s);
        Assert.Empty(m_game.Clients);
        // Skip(3) drops the Authorize, Joined and Connected entries from the join.
        Assert.Equal(new[] { "Left " + kept.NetworkID, "LostServer" }, m_game.Log.Skip(3));
        MInput.Client_SendKey(1, true);
        NetworkLoopback.RunFrames(1);
        // The key sent after disconnecting adds no entry, so the log stays at five.
        Assert.Equal(5, m_game.Log.Count);
    }

    [Fact]
    public void ClientsDiscoverTheServerOnItsPort()
    {
        // Client broadcasting on the hosted port 7777 lets the client find the server after one
        // listen on each side.
        Assert.True(MClient.SetupClientBroadcasting(7777, 500));
        Assert.True(MClient.TalkToServers());
        Assert.True(MServer.ListenForClient(false));
        Assert.True(MClient.ListenForServers(false, 64));
        Assert.Equal(1, MClient.GetNumServers());
        // A second listen with no new server returns false.
        Assert.False(MClient.ListenForServers(false, 64));
        MClient.ClearServerList();
        Assert.Equal(0, MClient.GetNumServers());

        // Once the server stops broadcasting, the client can no longer talk to servers.
        Assert.True(MServer.StopServerBroadcasting());
        Assert.False(MServer.IsBroadcasting());
        Assert.False(MClient.TalkToServers());
        Assert.True(MClient.StopClientBroadcasting());
        Assert.False(MClient.IsBroadcasting());
        // Broadcasting on 9999, where no server is hosted, also fails to reach one.
        Assert.True(MClient.SetupClientBroadcasting(9999, 500));
        Assert.False(MClient.TalkToServers());
        MClient.StopClientBroadcasting();
    }
}
