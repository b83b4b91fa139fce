using System;
using System.Runtime.InteropServices;

namespace ScriptingSystem
{
    /// <summary>
    /// Wraps a native NovodexFluid. needToDelete says whether this wrapper owns the native block,
    /// meaning it must unload and free it.
    /// </summary>
    public class MNovodexFluid : IDisposable
    {
        internal unsafe NovodexFluid* m_fluid;

        internal bool needToDelete;
        internal bool disposed;
        // methods:
        public unsafe MNovodexFluid(MActor parent)
        {
            // The block comes from AllocHGlobal, so CleanUp releases it with FreeHGlobal. The
            // struct is then built in place from the parent's actor.
            m_fluid = (NovodexFluid*)Marshal.AllocHGlobal(sizeof(NovodexFluid));
            *m_fluid = new NovodexFluid(parent.m_actor);
            needToDelete = true;
        }

        /// <summary>
        /// Wraps a fluid owned elsewhere; needToDelete is false, so CleanUp leaves it alone.
        /// </summary>
        public unsafe MNovodexFluid(NovodexFluid* fluid)
        {
            m_fluid = fluid;
            needToDelete = false;
        }

        public unsafe uint GetParticlesCount()
        {
            return m_fluid->GetParticlesCount();
        }

        public unsafe uint GetMaxParticlesCount()
        {
            return m_fluid->GetMaxParticlesCount();
        }

        public unsafe bool IsLoaded()
        {
            return m_fluid->IsLoaded();
        }
        public unsafe void Unload()
        {
            m_fluid->Unload();
        }

        // Creates the fluid in the physics scene from a valid description, with an emitter for each of
        // the description's emitters and its initial particles
        public unsafe bool Load(MNxFluidDesc fluidDesc)
        {
            // An invalid description returns false before the native fluid is touched.
            return fluidDesc.IsValid && m_fluid->Load(fluidDesc.m_fluiddesc);
        }

        public unsafe MFluidRenderOptions RenderingOptions
        {
            // The options wrapper points into this fluid's own memory, so it must not be used once
            // CleanUp has freed the block.
            get { return new MFluidRenderOptions(&m_fluid->renderingOptions); }
        }
        public unsafe float PhysicsLifeTime
        {
            get { return m_fluid->mPhysicsLifeTime; }
            set { m_fluid->mPhysicsLifeTime = value; }
        }
        public unsafe bool AllowFluidFrustumCulling
        {
            get { return m_fluid->mAllowFluidFrustumCulling; }
            set { m_fluid->mAllowFluidFrustumCulling = value; }
        }

        public unsafe MNxFluid GetFluid()
        {
            return new MNxFluid(m_fluid->GetFluid());
        }

        public unsafe int GetEmittersCount()
        {
            return m_fluid->mFluidEmitters.size();
        }
        public unsafe MNxFluidEmitter GetEmitter(int index)
        {
            // The index is not range-checked here; it must lie in 0..GetEmittersCount()-1.
            return new MNxFluidEmitter(m_fluid->mFluidEmitters[index]);
        }
        public unsafe MNxFluidEmitter[] Emitters
        {
            get
            {
                // Every read builds a new array of new wrappers, so cache it rather than reading
                // it inside a loop.
                MNxFluidEmitter[] emitters = new MNxFluidEmitter[m_fluid->mFluidEmitters.size()];
                for (int i = 0; i < m_fluid->mFluidEmitters.size(); i++)
                {
                    emitters[i] = new MNxFluidEmitter(m_fluid->mFluidEmitters[i]);
                }
                return emitters;
            }
        }
        private void DisposeUnmanaged()
        {
            // dispose of the managed and unmanaged resources
            CleanUp(true);

            disposed = true;
        }

        // this will get called by by the destructor
        // disposing=false
        private void ReleaseUnmanaged()
        {  // dispose of just the unmanaged resources

            CleanUp(false);

            disposed = true;
        }
        protected virtual unsafe void CleanUp(bool disposing)
        {
            // The disposed flag makes every call after the first a no-op.
            if (!disposed)
            {
                if (needToDelete)
                {
                    NovodexFluid* fluid = m_fluid;
                    if (fluid != null)
                    {
                        // Unload runs through the struct, so it must come before the memory is
                        // freed. Clearing the pointer keeps a repeat call from freeing it twice.
                        fluid->Unload();
                        Marshal.FreeHGlobal((IntPtr)fluid);
                        m_fluid = null;
                    }
                }
            }
        }
        /// <summary>
        /// Both branches reach CleanUp; disposing only picks the path.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            // should we cleanup both managed and unmanaged or just
            // the unmanaged ones? disposing determines what to cleanup
            if (disposing)
            {  // cleanup both managed and unmanaged

                CleanUp(true);

                disposed = true;
            }
            else
            {
                // cleanup the unmanaged resources only.
                // do not access any managed resources

                ReleaseUnmanaged();  // cleanup
            }
        }
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
