/*
 * Wraps native prefabs and keeps a static registry from each prefab's key, computed by
 * GetPrefabKey, to its wrapper, so that GetFromActor can map a native actor pointer back to the
 * managed object. The constructor registers the wrapper. Both disposal paths unregister it and
 * drop the pointer, and managed disposal first zeroes the lifetime and runs the DisposeResources
 * hook. Properties read and write raw fields at fixed byte offsets of the native prefab.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Reflection.Emit;
using System.Runtime.InteropServices;

namespace ScriptingSystem
{
    /// <summary>Wraps around native Prefab</summary>
	public class MPrefab : MarshalByRefObject, IDisposable
	{
		private bool disposed = false;
		
		// Construction deconstruction 
		public static int s_prefabsKey = 0;
        public static Hashtable s_prefabs = new Hashtable();

		internal unsafe Prefab* m_prefab;

		// Wraps the engine's prefab and registers the wrapper under the prefab's key
		internal unsafe MPrefab(Prefab* prefab)
		{
			m_prefab = prefab;
			s_prefabsKey += 1;
			// The indexer overwrites, so a second wrapper for the same key replaces the first one
			// in the registry.
			s_prefabs[InternalUtilityMethods.GetPrefabKey((Actor*)m_prefab)] = this;
		}
		internal unsafe void CleanUp([MarshalAs(UnmanagedType.U1)] bool disposing)
		{			
			if (!disposed)
			{
				// Only managed disposal zeroes LifeTime, the same float at byte 892, and calls the
				// DisposeResources override.
				if (disposing)
				{
                    *((float*)(((byte*)m_prefab) + 892)) = 0.0f;
					DisposeResources();
				}

                // The key is read before m_prefab is nulled, because GetPrefabKey needs the
                // pointer; removal is by key, so it drops whatever wrapper is registered under
                // that key.
                s_prefabs.Remove(InternalUtilityMethods.GetPrefabKey((Actor*)m_prefab));
				m_prefab = null;
			}
		}
		private unsafe void InternalDisposeManaged()
		{
			CleanUp(true);
			disposed = true;
		}
		private unsafe void InternalDisposeUnmanaged()
		{
			CleanUp(false);
			disposed = true;
		}
        /// <summary>
        /// Empty hook that subclasses override to free their own resources during managed disposal.
        /// </summary>
        protected virtual void DisposeResources()
        {
        }

        //////////////////////////////////////////
        /* Static functions */
        ////////////////////////////////////////// 
        public static unsafe MPrefab GetFromActor(Actor* actor)
        {
            if (actor == null)
                return null;
            // Hashtable returns null for a missing key, so an unregistered actor also yields null.
            return (MPrefab)s_prefabs[InternalUtilityMethods.GetPrefabKey(actor)];
        }
        public unsafe void SetTransformation(MMatrix transform)
        {
            InternalUtilityMethods.REPrefab_SetTransformation(m_prefab, transform.m_matrix);
        }
        public unsafe bool IsHidden
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get { return *((bool*)(((byte*)m_prefab) + 888)); }
            [param: MarshalAs(UnmanagedType.U1)]
            set { *((bool*)(((byte*)m_prefab) + 888)) = value; }
        }

        public unsafe bool GhostObject
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get { return *((bool*)(((byte*)m_prefab) + 820)); }
            [param: MarshalAs(UnmanagedType.U1)]
            set { *((bool*)(((byte*)m_prefab) + 820)) = value; }
        }

        [System.ComponentModel.Browsable(false)]
        [UnSerializable]
        public unsafe uint UserCollisionFlag
        {
            // Stored as an int and reinterpreted as uint both ways without changing any bits.
            get { return (uint)(*((int*)(((byte*)m_prefab) + 800))); }
            set { *((int*)(((byte*)m_prefab) + 800)) = (int)value; }
        }

        public unsafe void ForceOpacity(float opacityFactor, float opacityRate)
        {
            InternalUtilityMethods.NativeREPrefab_SetForceOpacity(m_prefab, opacityFactor, opacityRate);
        }
        public unsafe void DisableForceOpacity()
        {
            InternalUtilityMethods.NativeREPrefab_SetDisableForceOpacity(m_prefab);
        }
        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe bool IsSettingOpacity()
        {
            return InternalUtilityMethods.NativeREPrefab_IsSettingOpacity(m_prefab);
        }
        /* Getter and Setters*/
        public unsafe MModel MyModel
        {
            // The 4-byte value at byte 812 is used as the model pointer and wrapped in a new
            // MModel on each get.
            get { return new MModel((Model*)(*((int*)(((byte*)m_prefab) + 812)))); }
        }
        public unsafe float LifeTime 
        { 
            get { return *((float*)(((byte*)m_prefab) + 892)); } 
            set { *((float*)(((byte*)m_prefab) + 892)) = value; } 
        }
        /// <summary>
        /// Each get builds a new MVector from a pointer to byte 928 of the prefab.
        /// </summary>
        public unsafe MVector Location { get { return new MVector(((Vector*)(((byte*)m_prefab) + 928))); } }

        protected unsafe virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                InternalDisposeManaged();
            }
            else
            {
                InternalDisposeUnmanaged();
            }
        }

        public void Dispose()
        {
            Dispose(true);

            System.GC.SuppressFinalize(this);
        }
    }
}
