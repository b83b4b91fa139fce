/*
 * Gives script code the four Bits fields of a native groups mask, and each property reads or
 * writes the native memory directly. A mask either owns its memory, when the public constructor
 * allocates it from NativeHeap, or borrows memory owned elsewhere through the internal
 * constructor. needToDelete records which case applies. The finalizer calls Dispose(false), which
 * runs Destructor, and Destructor frees only owned memory.
 */
using System.Runtime.InteropServices;

namespace ScriptingSystem
{
    public class MNxGroupsMask
    {
        // internals
        internal unsafe NxGroupsMask* m_groupsmask;
        /// <summary>
        /// True only for masks this class allocated. Borrowed masks are never freed here.
        /// </summary>
        internal bool needToDelete;

        public unsafe MNxGroupsMask()
        {
            NxGroupsMask* ptr0 = (NxGroupsMask*)NativeHeap.New(16);
            // moveon becomes true only once the pointer has been handed over, so the finally block
            // frees the allocation if the try block is left early.
            bool moveon = false;
            NxGroupsMask* ptr1;
            try
            {
                ptr1= ptr0;
                moveon = true;
            }
            finally
            {
                if (!moveon)
                {
                    NativeHeap.Delete(ptr0);
                }
            }
            // Stored only after the try/finally has completed, so the field never holds memory
            // that the finally block has released.
            m_groupsmask = ptr1;
            needToDelete = true;
        }
        // wraps a mask inside its owner's memory (a shape description): not freed here
        internal unsafe MNxGroupsMask(NxGroupsMask* groupsmask)
        {
            m_groupsmask = groupsmask;
            needToDelete = false;
        }
        private unsafe void Destructor()
        {
            NxGroupsMask* ptr0 = m_groupsmask;
            // Frees the memory only when it is owned and non-null. A borrowed pointer stays with
            // its owner.
            if (ptr0 != null && needToDelete)
            {
                NativeHeap.Delete(ptr0);
            }
        }

        // properties
        public unsafe int Bits0
        {
            get
            {
                // Each Bits property reads from and writes to native memory directly, so the
                // owning shape description sees every change at once.
                return m_groupsmask->Bits0;
            }
            set
            {
                m_groupsmask->Bits0 = value;
            }
        }

        public unsafe int Bits1
        {
            get
            {
                return m_groupsmask->Bits1;
            }
            set
            {
                m_groupsmask->Bits1 = value;
            }
        }

        public unsafe int Bits2
        {
            get
            {
                return m_groupsmask->Bits2;
            }
            set
            {
                m_groupsmask->Bits2 = value;
            }
        }

        public unsafe int Bits3
        {
            get
            {
                return m_groupsmask->Bits3;
            }
            set
            {
                m_groupsmask->Bits3 = value;
            }
        }

        /// <summary>
        /// The finalizer is the only caller shown, and it passes false, so native memory is
        /// released during finalization.
        /// </summary>
        ~MNxGroupsMask()
        {
            Dispose(false);
        }

        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            // Only the false path frees anything. A call with true does nothing.
            if (!disposing)
            {
                Destructor();
            }
        }
    }
}
