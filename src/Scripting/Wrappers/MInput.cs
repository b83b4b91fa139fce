/*
 * Forwards input queries and settings from scripts to the native input object returned by
 * NativeREInputPointer, fetching that pointer on every call so nothing is cached on the managed
 * side. Control queries take a control handle and a joystick index, and the shorter overloads fix
 * the index at 0. Mouse yaw and pitch are read straight from fields at bytes 1712 and 1716, while
 * the other settings go through native getters and setters. The Client_ methods send input to the
 * object from NativeREDmClient instead.
 */
using System.Runtime.InteropServices;

namespace ScriptingSystem
{
    /// <summary>Wraps around native REInput interface</summary>
	public class MInput
	{
		/* Singleton classes */
		public static MInput Instance = new MInput();

		/* Functions */
		[return: MarshalAs(UnmanagedType.U1)]
		public static unsafe bool ControlDown(int ControlHandle)
		{
			// Joystick index 0 is passed, so this is equivalent to
			// ControlDownJoyIndex(ControlHandle, 0).
			return InternalUtilityMethods.NativeReInput_ControlDown( InternalUtilityMethods.NativeREInputPointer(), ControlHandle, 0);
		}
		[return: MarshalAs(UnmanagedType.U1)]
		public static unsafe bool ControlDownJoyIndex(int ControlHandle, int joyIndex)
		{
			return InternalUtilityMethods.NativeReInput_ControlDown( InternalUtilityMethods.NativeREInputPointer(), ControlHandle, joyIndex);
		}
		[return: MarshalAs(UnmanagedType.U1)]
		public static unsafe bool ControlJustPressed(int ControlHandle)
		{
			return InternalUtilityMethods.NativeReInput_ControlJustPressed( InternalUtilityMethods.NativeREInputPointer(), ControlHandle, 0);
		}
		[return: MarshalAs(UnmanagedType.U1)]
		public static unsafe bool ControlJustReleased(int ControlHandle)
		{
			// There is no joystick-index variant for releases, so this always queries index 0.
			return InternalUtilityMethods.NativeReInput_ControlJustReleased( InternalUtilityMethods.NativeREInputPointer(), ControlHandle, 0);
		}
		[return: MarshalAs(UnmanagedType.U1)]
		public static unsafe bool ControlJustPressedJoyIndex(int ControlHandle, int joyIndex)
		{
			return InternalUtilityMethods.NativeReInput_ControlJustPressed( InternalUtilityMethods.NativeREInputPointer(), ControlHandle, joyIndex);
		}
		public static unsafe void FlushKeyboardBuffer()
		{
			InternalUtilityMethods.NativeReInput_FlushKeyboardBuffer( InternalUtilityMethods.NativeREInputPointer() );
		}
        /// <summary>
        /// Write-only: true starts relative mouse input and false stops it; with no getter, callers
        /// must track the current mode themselves.
        /// </summary>
        public static unsafe bool UpdateMouseInput { [param: MarshalAs(UnmanagedType.U1)] set { if (value) InternalUtilityMethods.NativeReInput_StartRelativeMouseInput(InternalUtilityMethods.NativeREInputPointer()); else InternalUtilityMethods.NativeReInput_StopRelativeMouseInput(InternalUtilityMethods.NativeREInputPointer()); } }
		/// <summary>
		/// MouseInvertPitch is the only bool setting here and is marshalled as a single byte in
		/// both directions.
		/// </summary>
		public static unsafe bool MouseInvertPitch { [return: MarshalAs(UnmanagedType.U1)] get { return InternalUtilityMethods.NativeReInput_MouseInvertPitch(InternalUtilityMethods.NativeREInputPointer()); } [param: MarshalAs(UnmanagedType.U1)] set { InternalUtilityMethods.NativeReInput_SetMouseInvertPitch(InternalUtilityMethods.NativeREInputPointer(), value); } }
		/// <summary>
		/// Sensitivity values pass through unchanged, with no range check on this side.
		/// </summary>
		public static unsafe float MouseSensitivity { get { return InternalUtilityMethods.NativeReInput_GetMouseSensitivity(InternalUtilityMethods.NativeREInputPointer()); } set { InternalUtilityMethods.NativeReInput_SetMouseSensitivity(InternalUtilityMethods.NativeREInputPointer(), value); } }
		public static unsafe float JoystickSensitivity { get { return InternalUtilityMethods.NativeReInput_GetJoystickSensitivity(InternalUtilityMethods.NativeREInputPointer()); } set { InternalUtilityMethods.NativeReInput_SetJoystickSensitivity(InternalUtilityMethods.NativeREInputPointer(), value); } }
		/// <summary>
		/// mouseYaw and mousePitch are adjacent floats at bytes 1712 and 1716, read and written
		/// directly in memory with no native call.
		/// </summary>
		public static unsafe float mouseYaw { get { return *((float*)(((byte*)InternalUtilityMethods.NativeREInputPointer()) + 1712)); } set { *((float*)(((byte*)InternalUtilityMethods.NativeREInputPointer()) + 1712)) = value; } }
		public static unsafe float mousePitch { get { return *((float*)(((byte*)InternalUtilityMethods.NativeREInputPointer()) + 1716)); } set { *((float*)(((byte*)InternalUtilityMethods.NativeREInputPointer()) + 1716)) = value; } }
		/* Methods */
		public static unsafe float GetJoyX(int joyIndex)
		{
			// The six axis getters differ only in which native routine they call, and each takes
			// the joystick index as given.
			return InternalUtilityMethods.NativeReInput_GetJoyX(InternalUtilityMethods.NativeREInputPointer(), joyIndex);
		}
		public static unsafe float GetJoyY(int joyIndex)
		{
			return InternalUtilityMethods.NativeReInput_GetJoyY(InternalUtilityMethods.NativeREInputPointer(), joyIndex);
		}
		public static unsafe float GetJoyZ1(int joyIndex)
		{
			return InternalUtilityMethods.NativeReInput_GetJoyZ1(InternalUtilityMethods.NativeREInputPointer(), joyIndex);
		}
		public static unsafe float GetJoyZ2(int joyIndex)
		{
			return InternalUtilityMethods.NativeReInput_GetJoyZ2(InternalUtilityMethods.NativeREInputPointer(), joyIndex);
		}
		public static unsafe float GetJoyXRot(int joyIndex)
		{
			return InternalUtilityMethods.NativeReInput_GetJoyXRot(InternalUtilityMethods.NativeREInputPointer(), joyIndex);
		}
		public static unsafe float GetJoyYRot(int joyIndex)
		{
			return InternalUtilityMethods.NativeReInput_GetJoyYRot(InternalUtilityMethods.NativeREInputPointer(), joyIndex);
		}
        public static unsafe void Client_SendKey(byte NetworkHandleID, [MarshalAs(UnmanagedType.U1)] bool isDown)
        {
            // Goes to the native client object from NativeREDmClient, not the input object;
            // NetworkHandleID and isDown are forwarded as given.
            InternalUtilityMethods.NativeREDmClient_SendKey(InternalUtilityMethods.NativeREDmClient(), NetworkHandleID, isDown);
        }
        public static unsafe void Client_SendMouseUpdate(MActor avatar)
        {
            // A null avatar is allowed and sends a null actor pointer; otherwise the avatar's
            // native actor is passed.
            if (avatar != null)
                InternalUtilityMethods.NativeREDmClient_SendMouseUpdate(InternalUtilityMethods.NativeREDmClient(), avatar.m_actor);
            else
                InternalUtilityMethods.NativeREDmClient_SendMouseUpdate(InternalUtilityMethods.NativeREDmClient(), null);
        }
        public static unsafe void LoadInputConfig(MConfigFile config)
        {
            // config must be non-null, since its m_configfile field is read before the call,
            // whereas SaveInputConfig takes no argument at all.
            InternalUtilityMethods.NativeReInput_LoadInputConfig(InternalUtilityMethods.NativeREInputPointer(), config.m_configfile);
        }
        public static unsafe void SaveInputConfig()
        {
            InternalUtilityMethods.NativeReInput_SaveInputConfig(InternalUtilityMethods.NativeREInputPointer());
        }
	}
}
