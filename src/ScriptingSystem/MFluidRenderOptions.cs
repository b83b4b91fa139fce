/*
 * Exposes a native fluid render-options struct to scripts through a pointer it neither allocates
 * nor frees, reading and writing each field directly so changes land in the native memory at once.
 * Nested sprite and 2D surface settings are reached through fresh wrapper objects built from the
 * addresses of the struct's nested fields, so several wrappers can refer to the same memory. A
 * wrapper stays usable only while the struct it points to is alive.
 */
namespace ScriptingSystem
{
    public class MFluidRenderOptions
    {
        /// <summary>
        /// Borrowed pointer; nothing here frees it or checks it for null, so every property
        /// dereferences it directly.
        /// </summary>
        internal unsafe FluidRenderOptions* m_FluidRenderOptions;
        internal unsafe MFluidRenderOptions(FluidRenderOptions* m_FluidRenderOptions)
        {
            this.m_FluidRenderOptions = m_FluidRenderOptions;
        }

        public unsafe MFluidRenderMode Mode
        {
            // The stored uint is cast to the enum without a range check, so a value with no
            // matching member comes back as that raw number.
            get { return (MFluidRenderMode)m_FluidRenderOptions->mode; }
            set { m_FluidRenderOptions->mode = (uint)value; }
        }
        public unsafe MFluidSurface2d Surface2d
        {
            // Each call builds a new wrapper from the address of the nested surface2d field rather
            // than from a snapshot of its values.
            get { return new MFluidSurface2d(&(m_FluidRenderOptions->surface2d)); }
        }
        public unsafe MFluidSprite Sprite
        {
            get { return new MFluidSprite(&m_FluidRenderOptions->sprite); }
        }
        public unsafe MFluidEmitterMode EmitterMode
        {
            // Same unchecked uint-to-enum cast as Mode.
            get { return (MFluidEmitterMode)m_FluidRenderOptions->emitterMode; }
            set { m_FluidRenderOptions->emitterMode = (uint)value; }
        }

        public unsafe uint BlurCount
        {
            get { return m_FluidRenderOptions->blurCount; }
            set { m_FluidRenderOptions->blurCount = value; }
        }
        public unsafe uint EmitterCount
        {
            get { return m_FluidRenderOptions->emitterCount; }
            set { m_FluidRenderOptions->emitterCount = value; }
        }
        public unsafe float RefractDistance
        {
            get { return m_FluidRenderOptions->refractDistance; }
            set { m_FluidRenderOptions->refractDistance = value; }
        }
        public unsafe float RefractStrength
        {
            get { return m_FluidRenderOptions->refractStrength; }
            set { m_FluidRenderOptions->refractStrength = value; }
        }
        public unsafe float EmitterPathSpeed
        {
            get { return m_FluidRenderOptions->emitterPathSpeed; }
            set { m_FluidRenderOptions->emitterPathSpeed = value; }
        }
        public unsafe float EmitterPathOffset
        {
            get { return m_FluidRenderOptions->emitterPathOffset; }
            set { m_FluidRenderOptions->emitterPathOffset = value; }
        }
        public unsafe float FluidPosScale
        {
            get { return m_FluidRenderOptions->fluidPosScale; }
            set { m_FluidRenderOptions->fluidPosScale = value; }
        }
        public unsafe float FluidScale
        {
            get { return m_FluidRenderOptions->fluidScale; }
            set { m_FluidRenderOptions->fluidScale = value; }
        }
        public unsafe float FluidLife
        {
            get { return m_FluidRenderOptions->fluidLife; }
            set { m_FluidRenderOptions->fluidLife = value; }
        }
        public unsafe bool ShowClipRegion
        {
            get { return m_FluidRenderOptions->showClipRegion; }
            set { m_FluidRenderOptions->showClipRegion = value; }
        }
        public unsafe bool Zup
        {
            get { return m_FluidRenderOptions->zUp; }
            set { m_FluidRenderOptions->zUp = value; }
        }
        public unsafe bool EyeOrigin
        {
            get { return m_FluidRenderOptions->eyeOrigin; }
            set { m_FluidRenderOptions->eyeOrigin = value; }
        }
    }
}
