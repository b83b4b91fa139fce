/*
 * Forwards playback commands from scripts to the native video manager, which is fetched on every
 * call, and addresses videos by integer file IDs; no state is kept on the managed side.
 */
using System.Runtime.InteropServices;

namespace ScriptingSystem
{
    /// <summary>Video Manager that handles and plays back videos.</summary>
	public class MVideoManager
	{
        /// <summary>
        /// fileID is passed through as given, with no check on this side.
        /// </summary>
        public static unsafe void Play(int fileID)
        {
            InternalUtilityMethods.NativeVideoMgr_Play(InternalUtilityMethods.NativeREVideoManager(), fileID);
        }

        public static unsafe void Stop(int fileID)
        {
            InternalUtilityMethods.NativeVideoMgr_Stop(InternalUtilityMethods.NativeREVideoManager(), fileID);
        }

        public static unsafe void Restart(int fileID)
        {
            InternalUtilityMethods.NativeVideoMgr_Restart(InternalUtilityMethods.NativeREVideoManager(), fileID);
        }

        public static unsafe void Unload(int fileID)
        {
            InternalUtilityMethods.NativeVideoMgr_Unload(InternalUtilityMethods.NativeREVideoManager(), fileID);
        }

        /// <summary>
        /// UnloadAll and StopAll take no file ID and pass only the manager pointer.
        /// </summary>
        public static unsafe void UnloadAll()
        {
            InternalUtilityMethods.NativeVideoMgr_UnloadAll(InternalUtilityMethods.NativeREVideoManager());
        }

        public static unsafe void StopAll()
        {
            InternalUtilityMethods.NativeVideoMgr_StopAll(InternalUtilityMethods.NativeREVideoManager());
        }

        public static unsafe void SetVolume(int fileID, float volume)
        {
            // volume is scaled by 100 in double precision and truncated toward zero without
            // clamping: 0.257 becomes 25, 1.0 becomes 100 and 1.5 becomes 150.
            InternalUtilityMethods.NativeVideoMgr_AudioSetVolume(InternalUtilityMethods.NativeREVideoManager(), fileID, (int)(volume * 100.0));
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public static unsafe bool IsPlaying(int fileID)
        {
            return InternalUtilityMethods.NativeVideoMgr_IsPlaying(InternalUtilityMethods.NativeREVideoManager(), fileID);
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public static unsafe bool IsAnyPlaying()
        {
            return InternalUtilityMethods.NativeVideoMgr_IsAnyPlaying(InternalUtilityMethods.NativeREVideoManager());
        }
    }
}
