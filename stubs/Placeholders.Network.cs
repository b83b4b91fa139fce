// Placeholder native types of the Network area: opaque structs that the code only handles by pointer.
// A type that gets a layout moves out of here into its stand-in file.
public partial struct ClientConnection {
}
public partial struct MessagePacket {
}
public partial struct NetworkActor {
}
public partial struct NetworkActorPackets {
}
public partial struct NetworkClient {
}
public partial struct PacketType {
}
public partial struct RakNetStatisticsStruct {
}
public partial struct ReadPacketBuffer {
}
