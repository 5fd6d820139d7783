/*
 * Paints a 32-bit ARGB bitmap onto a layered window at a given screen point. It rejects other
 * pixel formats, then selects a GDI copy of the bitmap into a memory DC compatible with the screen
 * DC. It passes both DCs to UpdateLayeredWindow with the whole bitmap's size and a (0,0) source
 * origin. The finally block runs whether or not the update throws, and releases what was acquired.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;

namespace Framework.Library
{
	public class DrawingHelper
	{
		public static void ApplyAlphaBlendedMap(IntPtr hwnd, Bitmap bitmap, Struct.POINT LTPos)
		{
			if (bitmap.PixelFormat != PixelFormat.Format32bppPArgb &&
				bitmap.PixelFormat != PixelFormat.Format32bppArgb)
			{
				throw new Exception("Invalid bitmap format. Bitmap format should embed alpha channel.");
			}

			IntPtr screenDC = Win32Lib.GetDC(IntPtr.Zero);
			IntPtr memDC = Win32Lib.CreateCompatibleDC(screenDC);
			IntPtr hBitmap = IntPtr.Zero;
			IntPtr oldBitmap = IntPtr.Zero;

			try
			{
				hBitmap = bitmap.GetHbitmap(Color.FromArgb(0));  // grab a GDI handle from this GDI+ bitmap
				oldBitmap = Win32Lib.SelectObject(memDC, hBitmap);

				Struct.Size size = new Struct.Size(bitmap.Width, bitmap.Height);
				Struct.POINT pointSource = new Struct.POINT(0, 0);
				Struct.POINT topPos = LTPos;
				Struct.BLENDFUNCTION blend = new Struct.BLENDFUNCTION();
				blend.BlendOp = 0;
				blend.BlendFlags = 0;
				blend.SourceConstantAlpha = 255;
				blend.AlphaFormat = 1;
				Win32Lib.UpdateLayeredWindow(hwnd, screenDC, ref topPos, ref size, memDC, ref pointSource, 0, ref blend, 0x2);
			}
			finally
			{
				Win32Lib.ReleaseDC(IntPtr.Zero, screenDC);
				if (hBitmap != IntPtr.Zero)
				{
					// The previous bitmap is selected back before DeleteObject because GDI cannot
					// delete a bitmap that is still selected into a DC.
					Win32Lib.SelectObject(memDC, oldBitmap);
					Win32Lib.DeleteObject(hBitmap);
				}
				Win32Lib.DeleteDC(memDC);
			}
		}
	}
}
