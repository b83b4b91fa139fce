namespace ScriptingSystem
{
    /// <summary>	
    /// This ReadPacketBuffer is used to read the contents of any incoming packet 
    /// </summary> 
    public class MReadPacketBuffer
    {
        internal unsafe ReadPacketBuffer* m_readPacket;

        /// <summary>
        /// Stores the native pointer as given; nothing in this class frees it.
        /// </summary>
        internal unsafe MReadPacketBuffer(ReadPacketBuffer* readPacket)
        {
            m_readPacket = readPacket;
        }
    }
}
