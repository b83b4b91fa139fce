/*
 * Wraps a native world for scripts, covering rendering and physics calls, render flags, fog and
 * clip queries, and a list of managed actors searched by name. Every wrapper is registered in a
 * static table under a counter key that is also written into the native world. CleanUp or Disposed
 * later removes the wrapper using that key. Only a world created by the public constructor owns
 * its native object and destroys and frees it on cleanup; a world built from an existing pointer
 * leaves the native object alone.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using static ScriptingSystem.NativeMethods;

namespace ScriptingSystem
{
    public class MWorld : IDisposable
    {
        internal bool needToDelete;
        internal bool disposed;
        internal unsafe World *m_world;
        /// <summary>
        /// Because this table holds a strong reference, a registered world stays reachable, and its
        /// finalizer cannot run until Dispose or Disposed removes it.
        /// </summary>
        internal static Hashtable s_worlds = new Hashtable();
        /// <summary>
        /// Incremented after each registration, so keys are not reused and Hashtable.Add does not
        /// meet a duplicate.
        /// </summary>
        internal static int s_worldsKey = 0;
        public ArrayList MActors;
    
        /// <summary>
        /// Allocates storage, lets World_Create initialise it and keeps the pointer it returns,
        /// then stamps ScriptId into the world and registers it.
        /// </summary>
        public unsafe MWorld() {
            needToDelete = true;
            m_world = (World*)OperatorNew((uint)sizeof(World));
            m_world = World_Create(m_world);

            m_world->m_mscriptid = ScriptId;

            s_worlds.Add(s_worldsKey, this);
            m_world->m_Key = s_worldsKey;
            s_worldsKey += 1;

            MActors = new ArrayList();
        }

        /// <summary>
        /// Wraps an existing world without taking ownership, but still registers it and overwrites
        /// its native key with a new one.
        /// </summary>
        internal unsafe MWorld(World *world) {
            needToDelete = false;
            m_world = world;

            s_worlds.Add(s_worldsKey, this);
            m_world->m_Key = s_worldsKey;
            s_worldsKey += 1;

            MActors = new ArrayList();
        }

        /// <summary>
        /// Removes the registry entry for any world, owned or not, but destroys and frees the
        /// native world only when it is owned.
        /// </summary>
        protected virtual unsafe void CleanUp(bool disposing) {
            if (!disposed) {
                if (m_world != null)
                    s_worlds.Remove(m_world->m_Key);
                if (needToDelete) {
                    World *world = m_world;
                    if (world != null) {
                        World_Destroy(world);
                        OperatorDelete(world);
                    }
                }
            }
        }

        /// <summary>
        /// Detaches the wrapper: it removes the entry, nulls the pointer and sets disposed, so a
        /// later Dispose or finalizer skips CleanUp and frees nothing.
        /// </summary>
        internal unsafe void Disposed() {
            s_worlds.Remove(m_world->m_Key);
            m_world = null;
            needToDelete = false;
            disposed = true;
        }

        public unsafe World *GetUnManagedPointer() {
            return m_world;
        }

        public unsafe bool WorldPostProcessFxEnabled {
            get { return m_world->m_WorldPostProcessFxEnabled; }
            set { m_world->m_WorldPostProcessFxEnabled = value; }
        }
        public unsafe bool DoDrawMeshes {
            get { return m_world->DoDrawMeshes; }
            set { m_world->DoDrawMeshes = value; }
        }

        public unsafe bool DoFlips {
            get { return m_world->DoFlips; }
            set { m_world->DoFlips = value; }
        }

        public unsafe bool DoSetSHStates {
            get { return m_world->DoSetSHStates; }
            set { m_world->DoSetSHStates = value; }
        }

        public unsafe bool AutomaticallyPostRenderFXManager {
            get { return m_world->AutomaticallyPostRenderFXManager; }
            set { m_world->AutomaticallyPostRenderFXManager = value; }
        }

        public unsafe bool DoPostRender {
            get { return m_world->DoPostRender; }
            set { m_world->DoPostRender = value; }
        }

        public unsafe bool IsServer {
            get { return m_world->m_IsServer; }
            set { m_world->m_IsServer = value; }
        }

        public unsafe bool IsUnloading {
            get { return World_GetIsUnloading(m_world); }
        }

        public unsafe bool IsLoading {
            get { return World_GetIsLoading(m_world); }
        }

        /// <summary>
        /// Set-only. The color is dereferenced and passed by value, so later edits to the
        /// MFloatColor do not reach the fog. The current fog distance is passed back unchanged,
        /// alongside the fixed 2 and 0.
        /// </summary>
        public unsafe MFloatColor FogColor {
            set { World_SetFogColor(m_world, *value.m_color, World_GetFogDistance(m_world), 2, 0); }
        }

        public unsafe float FogDistance {
            get { return World_GetFogDistance(m_world); }
        }

        public unsafe float FogExponent {
            get { return World_GetFogExponent(m_world); }
        }

        public unsafe float FogStartDistance {
            get { return World_GetFogStartDistance(m_world); }
        }

        public unsafe float ClipPlaneDistance {
            get { return World_GetClipPlaneDistance(m_world); }
            // The setter truncates to int, so 150.7 becomes 150.
            set { World_SetClipPlaneDistance(m_world, (int)value); }
        }

        public unsafe bool IsIndoors(MVector location) {
            return World_IsIndoors(m_world, location.m_vector);
        }        

        public unsafe bool IsInVolumeType(MVector location, MVolumeType volumeType) {
            return World_IsInVolumeType(m_world, location.m_vector, (int)volumeType);
        }

        public unsafe void RunPhysics(MActor actor) {
            World_RunPhysics(m_world, actor.m_actor);
        }

        public unsafe void Tick() {
            World_Tick(m_world);
        }

        public unsafe void NewWorld() {
            World_NewWorld(m_world);
        }
        public unsafe void UnLoad() {
            World_UnLoad(m_world);
        }

        public unsafe void Render(MCamera camera) {
            World_Render(m_world, camera.m_camera);
        }

        public unsafe void PostRender(MCamera camera) {
            World_PostRender(m_world, camera.m_camera);
        }

        /// <summary>
        /// Scans the list in order and returns the first actor whose Name matches exactly, with
        /// case counted, or null when none does.
        /// </summary>
        public MActor FindActor(string Name) {
            foreach (MActor Node in MActors) {
                if (Node.Name == Name)
                    return Node;
            }
            return null;
        }

        ~MWorld() {
            Dispose(false);
        }

        /// <summary>
        /// Both branches run CleanUp and then set disposed, so later calls skip it.
        /// </summary>
        protected virtual void Dispose(bool disposing) {
            if (disposing) {
                // Release managed resources

                CleanUp(true);
                disposed = true;
            } else {
                // Release unmanaged resources. If disposing is false,
                // only the following code is executed.
                CleanUp(false);
                disposed = true;
            }
        }
        public void Dispose() {
            // Dispose of the resources.
            Dispose(true);

            // Take yourself off the Finalization queue
            // to prevent finalization code from executing a second time.
            GC.SuppressFinalize(this);
        }
    }
}
