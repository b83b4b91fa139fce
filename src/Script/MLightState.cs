/*
 * Wraps a native LightState in one of two ways: the public constructor allocates and owns one
 * (needToDelete true), while the internal constructor borrows an engine pointer (false).
 * Properties read and write the native memory at fixed byte offsets from m_lightState, and the
 * color and vector getters wrap those addresses. The finalizer frees the memory only when the
 * wrapper owns it.
 */
using System;

namespace ScriptingSystem
{
    public unsafe class MLightState
    {
        // Representations of the corresponding unmanaged classes/structs
        internal LightState* m_lightState;

        /// <summary>
        /// Ownership flag: the memory is freed only when this is true.
        /// </summary>
        internal bool needToDelete;

        public MLightState()
        {
            // If Construct throws, constructed stays false and the finally block frees the
            // allocation. A null allocation leaves m_lightState null.
            LightState* memory = LightState.operator_new(0x48);
            bool constructed = false;
            LightState* lightState;
            try
            {
                if (memory != null)
                {
                    lightState = LightState.Construct(memory);
                }
                else
                {
                    lightState = null;
                }
                constructed = true;
            }
            finally
            {
                if (!constructed)
                {
                    LightState.operator_delete(memory);
                }
            }
            m_lightState = lightState;
            needToDelete = true;
        }

        /// <summary>
        /// Borrowed pointer: never freed by this wrapper.
        /// </summary>
        internal MLightState(LightState* lightState)
        {
            m_lightState = lightState;
            needToDelete = false;
        }

        // Managed access to native class variables
        public MFloatColor Diffuse
        {
            get
            {
                // Diffuse sits at the start of the native struct. Each get wraps the address anew.
                return new MFloatColor((FloatColor*)m_lightState);
            }
        }

        public MFloatColor Specular
        {
            get
            {
                return new MFloatColor((FloatColor*)(((byte*)m_lightState) + 0x14));
            }
        }

        public MVector Position
        {
            get
            {
                return new MVector((Vector*)(((byte*)m_lightState) + 0x24));
            }
        }

        public MVector Direction
        {
            get
            {
                return new MVector((Vector*)(((byte*)m_lightState) + 0x30));
            }
        }

        public float Range
        {
            get
            {
                // Reads the float at this offset directly. The setter writes back to the same
                // offset.
                return *((float*)(((byte*)m_lightState) + 0x3C));
            }
            set
            {
                *((float*)(((byte*)m_lightState) + 0x3C)) = value;
            }
        }

        public float Intensity
        {
            get
            {
                return *((float*)(((byte*)m_lightState) + 0x10));
            }
            set
            {
                *((float*)(((byte*)m_lightState) + 0x10)) = value;
            }
        }

        public float Spot_Falloff
        {
            get
            {
                return *((float*)(((byte*)m_lightState) + 0x40));
            }
            set
            {
                *((float*)(((byte*)m_lightState) + 0x40)) = value;
            }
        }

        public float Spot_Size
        {
            get
            {
                return *((float*)(((byte*)m_lightState) + 0x44));
            }
            set
            {
                *((float*)(((byte*)m_lightState) + 0x44)) = value;
            }
        }

        ~MLightState()
        {
            // Takes the path that frees owned memory.
            Dispose(false);
        }

        private void Dispose_NotDisposing()
        {
            // Frees only owned memory, and only when the pointer is non-null.
            if (needToDelete)
            {
                LightState* tempLightState = m_lightState;
                if (tempLightState != null)
                {
                    LightState.operator_delete(tempLightState);
                }
            }
        }

        protected virtual void Dispose(bool disposing)
        {
            // Only disposing false, the finalizer's path, frees memory; with true nothing is done
            // here.
            if (!disposing)
            {
                Dispose_NotDisposing();
            }
        }
    }
}
