/*
 * Static entry points that let scripts drive the engine's camera handler. Each method fetches the
 * native handler again with CameraHandler_Get, passes on its arguments, and turns MVector and
 * MMatrix into their native pointers. No camera state is kept on the managed side. setToView and
 * moveToView have short overloads that supply the remaining arguments. The Get methods wrap data
 * from the handler's current camera.
 */
using System.Runtime.InteropServices;
using static ScriptingSystem.NativeMethods;

namespace ScriptingSystem
{
	public class MCameraHandler
	{
		public static void setToView(MVector location, MMatrix rotation, float roll, float FOV)
		{
			unsafe
			{
				CameraHandler_SetToView(CameraHandler_Get(), location.m_vector, rotation.m_matrix, roll, FOV);
			}
		}

		public static void setToView(MVector location, MMatrix rotation)
		{
			// Defaults are a roll of 0 and an FOV of 90, the same values the short moveToView
			// overload passes.
			setToView( location, rotation, 0, 90 );
		}

		public static void Tick()
		{
			unsafe
			{
				CameraHandler_Tick(CameraHandler_Get(), false);
			}
		}

		public static void moveToView(float interpTime, MVector location, MMatrix rotation, float Roll, float FOV)
		{
			unsafe
			{
				CameraHandler_MoveToView(CameraHandler_Get(), interpTime, location.m_vector, rotation.m_matrix, Roll, FOV);
			}
		}

		public static void moveToView(float interpTime, MVector location, MMatrix rotation)
		{
			moveToView( interpTime, location, rotation, 0, 90 );

		}

		public static void moveToFOV(float interpTime, float FOV)
		{
			unsafe
			{
				CameraHandler_MoveToFOV(CameraHandler_Get(), interpTime, FOV);
			}
		}

		[return: MarshalAs(UnmanagedType.U1)]
        public static bool IsMoving()
		{
			unsafe
			{
				return CameraHandler_IsMoving(CameraHandler_Get());
			}
		}

		public static void UpdateDestView(MVector location, MMatrix rotation, float Roll, float FOV)
		{
			unsafe
			{
				CameraHandler_UpdateDestView(CameraHandler_Get(), location.m_vector, rotation.m_matrix, Roll, FOV);
			}
		}

		public static void ApplyCameraValues()
		{
			unsafe
			{
				CameraHandler_ApplyCameraValues(CameraHandler_Get());
			}
		}

		public static MVector GetCameraLocation()
		{
			unsafe
			{
				// Reads the position field of the camera that CameraHandler_GetCurrentCamera
				// returns for false. GetCameraDirection reads the direction field the same way.
				return new MVector (CameraHandler_GetCurrentCamera(CameraHandler_Get(), false)->position);
			}
		}

		public static MVector GetCameraDirection()
		{
			unsafe
			{
				return new MVector (CameraHandler_GetCurrentCamera(CameraHandler_Get(), false)->direction);
			}
		}

		public static MCamera GetCamera()
		{
			unsafe
			{
				return new MCamera(CameraHandler_GetCurrentCamera(CameraHandler_Get(), false));
			}
		}

	}
}
