/*
 * Read-only view of a native raycast hit, reading every property from the native struct at call
 * time. Vectors are copied into new MVector objects, and the hit shape is wrapped in a new
 * MNxShape, or null when there is none. Dispose(false) hands the hit pointer to NativeHeap.Delete,
 * and unlike MNxGroupsMask there is no ownership flag to prevent this.
 */
using System;
using System.Runtime.InteropServices;

namespace ScriptingSystem
{
    public class MNxRaycastHit
    {
        // internals
        internal unsafe NxRaycastHit* m_raycasthit;

        /// <summary>
        /// Stores the pointer without copying it, so the wrapper reads whatever the native hit
        /// holds at each access.
        /// </summary>
        internal unsafe MNxRaycastHit(NxRaycastHit* raycasthit)
        {
            m_raycasthit = raycasthit;
        }

        private unsafe void Destructor()
        {
            NativeHeap.Delete(m_raycasthit);
        }

        // properties
        public unsafe MNxRaycastBit Flags
        {
            get
            {
                // The native flags are cast straight to the managed enum, bit for bit.
                return (MNxRaycastBit)(m_raycasthit->Flags);
            }
        }

        // NxShape*
        public unsafe MNxShape Shape
        {
            get
            {
                NxRaycastHit* ptr0 = m_raycasthit;
                // A hit with no shape gives null rather than a wrapper around a null pointer.
                if ( ptr0->Shape != null)
                {
                    return new MNxShape(ptr0->Shape);
                }
                else
                {
                    return null;
                }
            }
        }

        public unsafe MVector WorldImpact
        {
            get
            {
                // Copies the three components into a new MVector, so later changes to the native
                // hit do not reach the returned vector.
                return new MVector(m_raycasthit->WorldImpact.x, m_raycasthit->WorldImpact.y, m_raycasthit->WorldImpact.z);
            }
        }

        public unsafe MVector WorldNormal
        {
            get
            {
                return new MVector(m_raycasthit->WorldNormal.x, m_raycasthit->WorldNormal.y, m_raycasthit->WorldNormal.z);
            }
        }

        public unsafe uint FaceID
        {
            get
            {
                return m_raycasthit->FaceID;
            }
        }

        public unsafe float Distance
        {
            get
            {
                return m_raycasthit->Distance;
            }
        }

        public unsafe float U
        {
            get
            {
                return m_raycasthit->U;
            }
        }

        public unsafe float V
        {
            get
            {
                return m_raycasthit->V;
            }
        }

        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            // Frees the native hit only on the false path. A call with true does nothing.
            if (!disposing)
            {
                Destructor();
            }
        }
    }
}
