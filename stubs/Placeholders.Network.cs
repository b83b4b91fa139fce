// Placeholder native types of the Network area: opaque structs that the code only handles by pointer.
// A type that gets a layout moves out of here into its stand-in file.
public struct ClientConnection {
}
public struct MessagePacket {
}
public struct NetworkActor {
}
public struct NetworkActorPackets {
}
public struct NetworkClient {
}
public struct PacketType {
}
public struct RakNetStatisticsStruct {
}
public struct ReadPacketBuffer {
}
