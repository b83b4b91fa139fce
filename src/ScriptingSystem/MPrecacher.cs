/*
 * Static pass-throughs to the native precache: one purges the whole cache, and the other names the
 * world being loaded. A null MWorld is sent as a null pointer instead of being dereferenced.
 */
using static ScriptingSystem.NativeMethods;

namespace ScriptingSystem
{
    public class MPrecacher
    {
        public static void PurgeTotalCache()
        {
			unsafe
			{
				PRECACHE_PurgeTotalCache();
			}
        }

        public static unsafe void SetLoadingWorld(MWorld world)
        {
            if (world != null)
            {
                unsafe
                {
                    PRECACHE_SetLoadingWorld(world.m_world);
                }
            }
            else
            {
                PRECACHE_SetLoadingWorld(null);
            }
        }
    }
}
