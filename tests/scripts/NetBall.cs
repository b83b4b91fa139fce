// The network tests' actor: notes the messages, keys, mouse and degradation calls the engine makes it handle
using System.Collections.Generic;
using ScriptingSystem;

public class NetBall : MNetworkActor
{
    public List<string> Calls = new List<string>();
    /// <summary>
    /// This value is returned for every client, 1 unless a test changes it.
    /// </summary>
    public float Degradation = 1f;
    public string Say;
    public MNetworkClient SayNotTo;
    public string Heard;

    public override void Tick()
    {
        // A text placed in Say is sent once, as message type 10 over the reliable channel with
        // SayNotTo passed along. It is then cleared so the next tick does not send it again.
        if (Say != null)
        {
            WriteMessageType(10, PACKET_RELIABLE, SayNotTo);
            WriteString(Say);
            Say = null;
        }
    }

    public override void Client_HandleSpawnMessage(byte message, MReadPacketBuffer packetBuffer)
    {
        Calls.Add("Spawn " + message);
        base.Client_HandleSpawnMessage(message, packetBuffer);
    }

    public override void Client_HandleTickMessage(byte message, MReadPacketBuffer packetBuffer)
    {
        Calls.Add("Tick " + message);
        // Only type 10 is decoded here; any other type goes to the base handler and nothing more
        // is read.
        if (message != 10)
        {
            base.Client_HandleTickMessage(message, packetBuffer);
            return;
        }
        string text = "";
        // Bytes are read until a zero byte, each one becoming one char, so 72, 105, 0 give "Hi".
        for (byte c = ReadChar(packetBuffer); c != 0; c = ReadChar(packetBuffer))
            text += (char)c;
        Heard = text;
    }

    public override void Server_HandleNetworkKeyInput(bool isDown, int NetworkKeyHandle) { Calls.Add("Key " + NetworkKeyHandle + " " + isDown); }
    /// <summary>
    /// Both angles are rounded to two decimals, so 1.5 and -0.25 log "Mouse 1.50 -0.25".
    /// </summary>
    public override void Server_HandleNetworkMouseUpdate(float mouseYaw, float mousePitch) { Calls.Add("Mouse " + mouseYaw.ToString("0.00") + " " + mousePitch.ToString("0.00")); }

    public override float Server_AdaptiveDegradation(MNetworkClient client)
    {
        Calls.Add("Degradation " + client.NetworkID);
        return Degradation;
    }
}
