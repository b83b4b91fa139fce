/*
 * Gives scripts static access to the engine's global timer and profiler. The counters are read
 * from fixed byte offsets of the profiler object, which is fetched again on every access.
 */
using System.Threading;

namespace ScriptingSystem
{
    /// <summary>Wraps around native Profiler and mini timer interfaces</summary>
	public class MProfiler
	{
		/* Methods */
		public static unsafe void startMiniTimer() // Mini Timer Methods
		{
			// Both mini-timer methods use the one global timer, so start must come before the
			// matching stop.
			InternalUtilityMethods.NativeTimer_Start(Module1.REGetGlobalTimer());
		}
		public static unsafe float stopMiniTimer()
		{
			return InternalUtilityMethods.NativeTimer_Stop(Module1.REGetGlobalTimer());
		}
		public static unsafe void Update() // Profiler methods
		{
            InternalUtilityMethods.NativeProfiler_Update(InternalUtilityMethods.NativeREProfilerPointer());
		}
        /* Getter and Setter */
        public static unsafe float PhysicsMS { get { return *((float*)(((byte*)InternalUtilityMethods.NativeREProfilerPointer()) + 100)); } set { *((float*)(((byte*)InternalUtilityMethods.NativeREProfilerPointer()) + 100)) = value; } } // In milliseconds
        public static unsafe float GameMS { get { return *((float*)(((byte*)InternalUtilityMethods.NativeREProfilerPointer()) + 104)); } set { *((float*)(((byte*)InternalUtilityMethods.NativeREProfilerPointer()) + 104)) = value; } } // In milliseconds
        public static unsafe float FXMS { get { return *((float*)(((byte*)InternalUtilityMethods.NativeREProfilerPointer()) + 108)); } set { *((float*)(((byte*)InternalUtilityMethods.NativeREProfilerPointer()) + 108)) = value; } } // In milliseconds
        /// <summary>
        /// The counter is an int exposed as a float: reads widen it, and writes truncate toward
        /// zero, so 3.9 is stored as 3.
        /// </summary>
        public static unsafe float FXDraws { get { return *((int*)(((byte*)InternalUtilityMethods.NativeREProfilerPointer()) + 52)); } set { *((int*)(((byte*)InternalUtilityMethods.NativeREProfilerPointer()) + 52)) = (int)value; } }


        public static unsafe float GetTotalMS()
		{
			return InternalUtilityMethods.NativeProfiler_GetTotalMS(InternalUtilityMethods.NativeREProfilerPointer());
		}
		public static unsafe int GetNumFrames()
		{
			// Read straight from byte 68 rather than through a native call like GetTotalMS.
			return *((int*)(((byte*)InternalUtilityMethods.NativeREProfilerPointer()) + 68));
		}
	}
}
