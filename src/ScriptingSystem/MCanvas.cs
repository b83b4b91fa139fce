/*
 * Holds font index constants for canvas text and the screen size. Width and Height are read from
 * the object MC_Get returns on every access, so nothing is cached here.
 */
using static ScriptingSystem.NativeMethods;

namespace ScriptingSystem
{
	public class MCanvas
	{
		public static int SystemFont = 0;
		public static int SmallFont = 1;
		public static int MediumFont = 2;
		public static int LargeFont = 3;
		// HUD font
		public static int HUDFont = 4;
		public static int CustomFontBaseIndex = 16;

		public static int Width { get { unsafe { return MC_Get()->screenWidth; } } }
		public static int Height { get { unsafe { return MC_Get()->screenHeight; } } }
	}
}
