/*
 * Win32 user32 imports used to find a window by class or caption, restore it, bring it to the
 * foreground and animate it. The typed AnimateWindow overload lets callers combine the flags enum
 * instead of passing raw integers.
 */
using System;
using System.Runtime.InteropServices;
namespace Framework.NotificationCenter.Helper
{
	internal class NativeMethods
	{
		public class WM
		{
			/// <summary>
			/// Passed as the nCmdShow argument of ShowWindow by SingleInstance.BringToFront.
			/// </summary>
			public static int SW_RESTORE = 9;
		}

		/// <summary>
		/// With SetLastError set, Marshal.GetLastWin32Error can read the failure code after the
		/// call.
		/// </summary>
		[DllImport("USER32.DLL", SetLastError = true)]
		public static extern bool ShowWindow(IntPtr hwnd, int nCmdShow);
		[DllImport("USER32.DLL", SetLastError = true)]
		public static extern uint SetForegroundWindow(IntPtr hwnd);

		/// <summary>
		/// A null argument matches any class or caption; BringToFront searches by caption alone.
		/// </summary>
		[DllImport("user32.dll")]
		public static extern IntPtr FindWindow(string lpClassName, string lpWindowName);

		[DllImport("user32.dll", CharSet = CharSet.Auto)]
		public static extern int AnimateWindow(IntPtr hwnd, int dwTime, int dwFlags);

		[Flags]
		public enum AnimateWindowEnums
		{
			AW_HOR_POSITIVE = 1, // animates the window from left to right. This flag can be used with roll or slide animation.
			AW_HOR_NEGATIVE = 2, // animates the window from right to left. This flag can be used with roll or slide animation.
			AW_VER_POSITIVE = 4, // animates the window from top to bottom. This flag can be used with roll or slide animation.
			AW_VER_NEGATIVE = 8, // animates the window from bottom to top. This flag can be used with roll or slide animation.
			AW_CENTER = 16, // makes the window appear to collapse such as inward if the AW_HIDE flag is used or expand outward if the AW_HIDE flag is not used. 
			AW_HIDE = 65536, // hides the window
			AW_ACTIVATE = 131072, // activates the window
			AW_SLIDE = 262144, // uses a slide animation
			AW_BLEND = 524288, // uses a fade effect
		}

		/// <summary>
		/// The flags are cast to int for the raw import, e.g. AW_SLIDE | AW_HOR_NEGATIVE gives
		/// 262146.
		/// </summary>
		public static int AnimateWindow(IntPtr hwnd, int dwTime, AnimateWindowEnums dwFlags)
		{
			return AnimateWindow(hwnd, dwTime, (int)dwFlags);
		}
	}
}
