/*
 * Exposes the native console returned by GetGUIConsole to scripts through static members that keep
 * no managed state. The field properties read and write raw values at fixed byte offsets from that
 * pointer, which is fetched again on every access. Each method instead passes the pointer advanced
 * by 20 bytes to a native routine. MHistoryLine is a plain field record declared alongside.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;

namespace ScriptingSystem
{
    public class MHistoryLine
    {
        public int Type;
        public int Team;
        public String Text;
        public uint Color;
    }

	/// <summary>Wraps around native GUIConsole.</summary>
	public class MGUIConsole
	{
		/* Getter and Setter */
		public static unsafe int RecentLines { get { return *((int*)(((byte*)InternalUtilityMethods.GetGUIConsole()) + 448)); } set { *((int*)(((byte*)InternalUtilityMethods.GetGUIConsole()) + 448)) = value; } }

		/* Functions */
		public static unsafe void Show()
		{
			// Shows the console by calling the toggle routine with false, whereas Hide uses a
			// separate native hide call rather than the same toggle.
			InternalUtilityMethods.RE_ConsoleToggled((GUIConsole*)(((byte*)InternalUtilityMethods.GetGUIConsole()) + 20), false);
		}
		public static unsafe void Hide()
		{
			InternalUtilityMethods.NativeGUIConsole_Hide((GUIConsole*)(((byte*)InternalUtilityMethods.GetGUIConsole()) + 20));
		}
		/// <summary>
		/// This flag at byte 457 and DrawChatLines at byte 456 occupy single adjacent bytes, each
		/// read and written through a bool pointer.
		/// </summary>
		public static unsafe bool AllowConsoleToggling { [return:MarshalAs(UnmanagedType.U1)]get { return *((bool*)(((byte*)InternalUtilityMethods.GetGUIConsole()) + 457)); } 
            [param:MarshalAs(UnmanagedType.U1)]set { *((bool*)(((byte*)InternalUtilityMethods.GetGUIConsole()) + 457)) = value; } }
		/// <summary>
		/// Float stored at byte 452, between RecentLines at 448 and the flag bytes at 456.
		/// </summary>
		public static unsafe float FadeLineOpacityFactor { get { return *((float*)(((byte*)InternalUtilityMethods.GetGUIConsole()) + 452)); } set { *((float*)(((byte*)InternalUtilityMethods.GetGUIConsole()) + 452)) = value; } }
		public static unsafe bool DrawChatLines { [return:MarshalAs(UnmanagedType.U1)]get { return *((bool*)(((byte*)InternalUtilityMethods.GetGUIConsole()) + 456)); } 
            [param:MarshalAs(UnmanagedType.U1)]set { *((bool*)(((byte*)InternalUtilityMethods.GetGUIConsole()) + 456)) = value; } }
		/// <summary>
		/// Int at byte 520, well past the other fields; the setter writes the value unchecked, so
		/// no range clamping happens here.
		/// </summary>
		public static unsafe int CursorPosition { get { return *((int*)(((byte*)InternalUtilityMethods.GetGUIConsole()) + 520)); } set { *((int*)(((byte*)InternalUtilityMethods.GetGUIConsole()) + 520)) = value; } }
        [return:MarshalAs(UnmanagedType.U1)]
        public static unsafe bool IsTeamChat()
        {
            return InternalUtilityMethods.NativeGUIConsole_IsTeamChat((GUIConsole*)(((byte*)InternalUtilityMethods.GetGUIConsole()) + 20));
        }
        [return:MarshalAs(UnmanagedType.U1)]
        public static unsafe bool IsChatLineOn()
        {
            return InternalUtilityMethods.NativeGUIConsole_IsChatLineOn((GUIConsole*)(((byte*)InternalUtilityMethods.GetGUIConsole()) + 20));
        }
        [return:MarshalAs(UnmanagedType.U1)]
        public static unsafe bool IsConsoleOn()
        {
            return InternalUtilityMethods.NativeGUIConsole_IsConsoleOn((GUIConsole*)(((byte*)InternalUtilityMethods.GetGUIConsole()) + 20));
        }
        public static unsafe void ClearHistory()
        {
            InternalUtilityMethods.NativeGUIConsole_ClearHistory((GUIConsole*)(((byte*)InternalUtilityMethods.GetGUIConsole()) + 20));
        }
        /// <summary>
        /// Team is passed through unchanged to the native routine, with no check on this side.
        /// </summary>
        public static unsafe void ReAdjustTeamMessages(int Team)
        {
            InternalUtilityMethods.NativeGUIConsole_ReAdjustTeamMessages((GUIConsole*)(((byte*)InternalUtilityMethods.GetGUIConsole()) + 20), Team);
        }
        public static unsafe void ClearWaitingTeamChat()
        {
            InternalUtilityMethods.NativeGUIConsole_ClearWaitingTeamChat((GUIConsole*)(((byte*)InternalUtilityMethods.GetGUIConsole()) + 20));
        }
	}
}
