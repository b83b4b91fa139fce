/*
 * Stores the native MessagePacket pointer it is given for internal code to reach.
 */
namespace ScriptingSystem
{
    public class MMessagePacket
    {
        internal unsafe MessagePacket* m_messagePacket;

        internal unsafe MMessagePacket(MessagePacket* messagePacket)
        {
            this.m_messagePacket = messagePacket;
        }
    }
}
