/*
 * Gives script code the counters of a native network statistics struct as uint properties. Each
 * property reads or writes a 4-byte int at a fixed byte offset from the wrapped pointer, so values
 * are read live on every access. The first seventeen, at offsets 0 through 64, have setters; the
 * rest are read-only. Dispose(false) frees the native struct and sets the pointer to null.
 */
using System.Runtime.InteropServices;

namespace ScriptingSystem
{
    public unsafe class MRakNetStatisticsStruct
    {
        internal RakNetStatisticsStruct* m_rakNetStats;

        internal MRakNetStatisticsStruct(RakNetStatisticsStruct* rakNetStats)
        {
            // Stores the pointer as given; each property dereferences it directly, so it must not
            // be null.
            m_rakNetStats = rakNetStats;
        }

        public uint messageSendBuffer0
        {
            // The value passes through int and uint casts that keep all 32 bits in the default
            // unchecked context: a stored -1 reads as 4294967295, and setting 4294967295 stores
            // -1, so counters above int.MaxValue round-trip unchanged.
            get { return (uint)(*(int*)(m_rakNetStats)); }
            set { *(int*)(m_rakNetStats) = (int)value; }
        }
        public uint messageSendBuffer1
        {
            // The pointer is cast to byte* first, so the offset counts bytes: +4 is the next
            // 4-byte field, not the fourth int after the start.
            get { return (uint)(*(int*)((byte*)m_rakNetStats + 4)); }
            set { *(int*)((byte*)m_rakNetStats + 4) = (int)value; }
        }

        public uint messageSendBuffer2
        {
            get { return (uint)(*(int*)((byte*)m_rakNetStats + 8)); }
            set { *(int*)((byte*)m_rakNetStats + 8) = (int)value; }
        }

        public uint messageSendBuffer3
        {
            get { return (uint)(*(int*)((byte*)m_rakNetStats + 12)); }
            set { *(int*)((byte*)m_rakNetStats + 12) = (int)value; }
        }

        /// <summary>
        /// Each group of four counters spans 16 bytes, and the name ending in n sits at the group's
        /// start plus 4 × n; messagesSent2, for example, is at 16 + 8 = 24.
        /// </summary>
        public uint messagesSent0
        {
            get { return (uint)(*(int*)((byte*)m_rakNetStats + 16)); }
            set { *(int*)((byte*)m_rakNetStats + 16) = (int)value; }
        }

        public uint messagesSent1
        {
            get { return (uint)(*(int*)((byte*)m_rakNetStats + 20)); }
            set { *(int*)((byte*)m_rakNetStats + 20) = (int)value; }
        }

        public uint messagesSent2
        {
            get { return (uint)(*(int*)((byte*)m_rakNetStats + 24)); }
            set { *(int*)((byte*)m_rakNetStats + 24) = (int)value; }
        }

        public uint messagesSent3
        {
            get { return (uint)(*(int*)((byte*)m_rakNetStats + 28)); }
            set { *(int*)((byte*)m_rakNetStats + 28) = (int)value; }
        }

        public uint messageDataBitsSent0
        {
            get { return (uint)(*(int*)((byte*)m_rakNetStats + 32)); }
            set { *(int*)((byte*)m_rakNetStats + 32) = (int)value; }
        }

        public uint messageDataBitsSent1
        {
            get { return (uint)(*(int*)((byte*)m_rakNetStats + 36)); }
            set { *(int*)((byte*)m_rakNetStats + 36) = (int)value; }
        }

        public uint messageDataBitsSent2
        {
            get { return (uint)(*(int*)((byte*)m_rakNetStats + 40)); }
            set { *(int*)((byte*)m_rakNetStats + 40) = (int)value; }
        }

        public uint messageDataBitsSent3
        {
            get { return (uint)(*(int*)((byte*)m_rakNetStats + 44)); }
            set { *(int*)((byte*)m_rakNetStats + 44) = (int)value; }
        }

        /// <summary>
        /// Same layout again: messageTotalBitsSent0 through 3 at 48, 52, 56 and 60.
        /// </summary>
        public uint messageTotalBitsSent0
        {
            get { return (uint)(*(int*)((byte*)m_rakNetStats + 48)); }
            set { *(int*)((byte*)m_rakNetStats + 48) = (int)value; }
        }

        public uint messageTotalBitsSent1
        {
            get { return (uint)(*(int*)((byte*)m_rakNetStats + 52)); }
            set { *(int*)((byte*)m_rakNetStats + 52) = (int)value; }
        }

        public uint messageTotalBitsSent2
        {
            get { return (uint)(*(int*)((byte*)m_rakNetStats + 56)); }
            set { *(int*)((byte*)m_rakNetStats + 56) = (int)value; }
        }

        public uint messageTotalBitsSent3
        {
            get { return (uint)(*(int*)((byte*)m_rakNetStats + 60)); }
            set { *(int*)((byte*)m_rakNetStats + 60) = (int)value; }
        }

        public uint packetsContainingOnlyAcknowlegements
        {
            // The last settable counter; from acknowlegementsSent onward the properties have
            // getters only.
            get { return (uint)(*(int*)((byte*)m_rakNetStats + 64)); }
            set { *(int*)((byte*)m_rakNetStats + 64) = (int)value; }
        }

        public uint acknowlegementsSent
        {
            get { return (uint)(*(int*)((byte*)m_rakNetStats + 68)); }
        }

        public uint acknowlegementsPending
        {
            get { return (uint)(*(int*)((byte*)m_rakNetStats + 72)); }
        }

        public uint acknowlegementBitsSent
        {
            get { return (uint)(*(int*)((byte*)m_rakNetStats + 76)); }
        }

        public uint packetsContainingOnlyAcknowlegementsAndResends
        {
            get { return (uint)(*(int*)((byte*)m_rakNetStats + 80)); }
        }

        public uint messageResends
        {
            get { return (uint)(*(int*)((byte*)m_rakNetStats + 84)); }
        }
        public uint messageDataBitsResent
        {
            get { return (uint)(*(int*)((byte*)m_rakNetStats + 88)); }
        }

        public uint messagesTotalBitsResent
        {
            get { return (uint)(*(int*)((byte*)m_rakNetStats + 92)); }
        }

        public uint messagesOnResendQueue
        {
            get { return (uint)(*(int*)((byte*)m_rakNetStats + 96)); }
        }
        public uint numberOfUnsplitMessages
        {
            get { return (uint)(*(int*)((byte*)m_rakNetStats + 100)); }
        }
        public uint numberOfSplitMessages
        {
            get { return (uint)(*(int*)((byte*)m_rakNetStats + 104)); }
        }
        public uint totalSplits
        {
            get { return (uint)(*(int*)((byte*)m_rakNetStats + 108)); }
        }
        public uint packetsSent
        {
            get { return (uint)(*(int*)((byte*)m_rakNetStats + 112)); }
        }
        public uint encryptionBitsSent
        {
            get { return (uint)(*(int*)((byte*)m_rakNetStats + 116)); }
        }
        public uint totalBitsSent
        {
            get { return (uint)(*(int*)((byte*)m_rakNetStats + 120)); }
        }
        public uint sequencedMessagesOutOfOrder
        {
            get { return (uint)(*(int*)((byte*)m_rakNetStats + 124)); }
        }
        public uint sequencedMessagesInOrder
        {
            get { return (uint)(*(int*)((byte*)m_rakNetStats + 128)); }
        }
        public uint orderedMessagesOutOfOrder
        {
            get { return (uint)(*(int*)((byte*)m_rakNetStats + 132)); }
        }
        public uint packetsReceived
        {
            // The offsets step by four, but here they pass from 132 to 140, so no property reads
            // the four bytes at 136.
            get { return (uint)(*(int*)((byte*)m_rakNetStats + 140)); }
        }
        public uint packetsWithBadCRCReceived
        {
            get { return (uint)(*(int*)((byte*)m_rakNetStats + 144)); }
        }
        public uint bitsReceived
        {
            get { return (uint)(*(int*)((byte*)m_rakNetStats + 148)); }
        }
        public uint bitsWithBadCRCReceived
        {
            get { return (uint)(*(int*)((byte*)m_rakNetStats + 152)); }
        }
        public uint acknowlegementsReceived
        {
            get { return (uint)(*(int*)((byte*)m_rakNetStats + 156)); }
        }
        public uint duplicateAcknowlegementsReceived
        {
            get { return (uint)(*(int*)((byte*)m_rakNetStats + 160)); }
        }
        public uint messagesReceived
        {
            get { return (uint)(*(int*)((byte*)m_rakNetStats + 164)); }
        }
        public uint invalidMessagesReceived
        {
            get { return (uint)(*(int*)((byte*)m_rakNetStats + 168)); }
        }

        public uint duplicateMessagesReceived
        {
            get { return (uint)(*(int*)((byte*)m_rakNetStats + 172)); }
        }
        public uint messagesWaitingForReassembly
        {
            get { return (uint)(*(int*)((byte*)m_rakNetStats + 176)); }
        }

        public uint internalOutputQueueSize
        {
            get { return (uint)(*(int*)((byte*)m_rakNetStats + 180)); }
        }

        public uint windowSize
        {
            get { return (uint)(*(int*)((byte*)m_rakNetStats + 184)); }
        }

        public uint connectionStartTime
        {
            // Offset 192 follows windowSize at 184, so no property reads the four bytes at 188.
            get { return (uint)(*(int*)((byte*)m_rakNetStats + 192)); }
        }

        private void FreeNativeStatistics()
        {
            if (m_rakNetStats != null)
            {
                // Setting the pointer to null after delete makes a second call do nothing; the
                // properties must not be used after this.
                RakNetStatisticsStruct.delete(m_rakNetStats);
                m_rakNetStats = null;
            }
        }

        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)]bool disp)
        {
            // Frees only when disp is false; with true the native struct stays allocated.
            if (disp == false)
            {
                FreeNativeStatistics();
            }
        }
    }
}
