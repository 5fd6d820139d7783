/*
 * Wraps Desktop Window Manager calls for WinForms windows: frame extension into the client area,
 * blur behind, composition status, composition timing and MMCSS scheduling. The extend and blur
 * wrappers return true only for an HRESULT of 0 and turn any exception into false, while
 * GetTimingInfo and Enabled let exceptions through. ExtendFrame with dragging saves its margins in
 * one static field and hooks form_MouseDown. That handler hit-tests presses against the same bands
 * Margins.ToRegion builds, and turns a press inside them into a title-bar drag.
 */
using Framework.Library;
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using log4net;

namespace Framework.Library
{
    public class LibDWMWrapper
    {
        /// <summary>
        /// The raw dwmapi and user32 imports and the structs they marshal; the internal members are
        /// reached through the static wrappers of the outer class.
        /// </summary>
        public class NativeMethods
        {
            [DllImport("dwmapi.dll", CharSet = CharSet.Auto)]
            public static extern int DwmExtendFrameIntoClientArea(IntPtr hWnd, ref Margins pMargins);

            [DllImport("dwmapi.dll", CharSet = CharSet.Auto)]
            public static extern void DwmEnableComposition(bool enable);

            //ref : http://msdn.microsoft.com/en-us/library/aero/ee744322(v=VS.85).aspx
            [DllImport("dwmapi.dll", CharSet = CharSet.Auto)]
            internal static extern void DwmIsCompositionEnabled(ref bool isEnabled);

            //ref : http://msdn.microsoft.com/en-us/library/aero/ee744308(v=VS.85).aspx
            [DllImport("dwmapi.dll", CharSet = CharSet.Auto)]
            internal static extern int DwmEnableBlurBehindWindow(
                IntPtr hWnd,
                ref DWM_BLURBEHIND BlurDetails);

            //ref : http://msdn.microsoft.com/en-us/library/aero/ee744286(v=VS.85).aspx
            [DllImport("dwmapi.dll", CharSet = CharSet.Auto)]
            internal static extern void DwmEnableMMCSS(bool fEnableMMCSS);

            //ref : http://msdn.microsoft.com/en-us/library/aero/ee744304(v=VS.85).aspx
            [DllImport("dwmapi.dll", CharSet = CharSet.Auto)]
            internal static extern void DwmGetCompositionTimingInfo(IntPtr hWnd, ref DwmTimingInfo timinginfo);

            //ref : http://msdn.microsoft.com/en-us/library/aero/ee744330(v=VS.85).aspx
            //DLL import see http://www.pinvoke.net/default.aspx/Structures/DWM_BLURBEHIND.html
            [StructLayout(LayoutKind.Sequential)]
            public struct Margins
            {
                /// <summary>
                /// Pixel widths measured in from each window edge, in the order
                /// DwmExtendFrameIntoClientArea reads them; ToRegion and form_MouseDown use them as
                /// band widths.
                /// </summary>
                public int Left;        // width of left border that retains its size
                public int Right;       // width of right border that retains its size
                public int Top;         // height of top border that retains its size
                public int Bottom;      // height of bottom border that retains its size

                /// <summary>
                /// Unions four bands into one region, with the bottom and right bands pulled inward
                /// by 34 and 14 pixels, the same offsets form_MouseDown uses. For example, a
                /// 400x300 form with all margins 10 gives: a top band at (10,0) sized 400x10; a
                /// left band at (0,0) sized 10x300; a bottom band at (10,256) sized 400x10; and a
                /// right band at (376,10) sized 10x300. The caller owns the returned Region.
                /// </summary>
                public System.Drawing.Region ToRegion(Form form)
                {
                    var region = new System.Drawing.Region(new System.Drawing.Rectangle(Left, 0, form.Width, Top));
                    region.Union(new System.Drawing.Rectangle(0, 0, Left, form.Height));
                    region.Union(new System.Drawing.Rectangle(Left, form.Height - Bottom - 34, form.Width, Bottom));
                    region.Union(new System.Drawing.Rectangle(form.Width - Right - 14, Top, Right, form.Height));
                    return region;
                }
            }

            public enum DWMWINDOWATTRIBUTE
            {
                DWMWA_NCRENDERING_ENABLED = 1, // [get] Is non-client rendering enabled/disabled
                DWMWA_NCRENDERING_POLICY,      // [set] Non-client rendering policy
                DWMWA_TRANSITIONS_FORCEDISABLED, // [set] Potentially enable/forcibly disable transitions
                DWMWA_LAST
            }

            public enum DWMNCRENDERINGPOLICY
            {
                DWMNCRP_USEWINDOWSTYLE = 0, // Enable/disable non-client rendering based on window style
                DWMNCRP_DISABLED,           // Disabled non-client rendering; window style is ignored
                DWMNCRP_ENABLED,            // Enabled non-client rendering; window style is ignored
            }

            public struct UnsignedRatio
            {
                public uint Numerator;
                public uint Denominator;
            }

            public enum BlurBehindWindowFlag
            {
                DWM_BB_ENABLE = 0x00000001,
                DWM_BB_BLURREGION = 0x00000002,
                DWM_BB_TRANSITIONONMAXIMIZED = 0x00000004,
            }

            /// <summary>
            /// 设置模糊特效
            /// </summary>
            [StructLayout(LayoutKind.Sequential)]
            internal struct DWM_BLURBEHIND
            {
                /// <summary>
                /// Tells DWM which of the other three fields to read; for example, DWM_BB_ENABLE
                /// alone applies only fEnable.
                /// </summary>
                internal BlurBehindWindowFlag dwFlags;
                internal bool fEnable;
                internal IntPtr hRgnBlur;
                internal bool fTransitionOnMaximized;
            }

            [StructLayout(LayoutKind.Sequential)]
            public struct DwmTimingInfo
            {
                /// <summary>
                /// Must hold the marshaled size of this struct before the call; both GetTimingInfo
                /// overloads set it.
                /// </summary>
                public uint Size;
                public UnsignedRatio RefreshRate;
                public UnsignedRatio CompositionRate;
                public ulong QPCTimeVBlank;
                public ulong RefreshCounter;
                public ulong QPCTimeCompose;
                public ulong QPCTimeComposeRefresh;
                public ulong LastFrameTargetRefresh;
                public uint FlipsOutstanding;
                public ulong LastFrame;
                public ulong AvailableFrames;
                public ulong LastClearedFrame;
                public ulong RecievedFrames;
                public ulong DisplayedFrames;
                public ulong DroppedFrames;
                public ulong MissedFrames;
            }

            [DllImport("user32.dll")]
            internal static extern bool ReleaseCapture();
            [DllImport("user32.dll")]
            internal static extern int SendMessage(IntPtr hWnd, int Msg, int wParam, int lParam);
        }

        /// <summary>
        /// Sent together with WM_NCLBUTTONDOWN by form_MouseDown, so Windows treats a client-area
        /// press as a press on the title bar and starts moving the window.
        /// </summary>
        private const int HTCAPTION = 0x2;
        private const int WM_NCLBUTTONDOWN = 0xA1;

        /// <summary>
        /// Shared by every form hooked through ExtendFrame with dragging. Each such call overwrites
        /// it, so all hooked forms hit-test against the most recent margins.
        /// </summary>
        private static NativeMethods.Margins _extendmouse;

        /// <summary>
        /// The import returns void, so true only means the call did not throw. A missing dwmapi.dll
        /// or entry point raises an exception, which becomes false.
        /// </summary>
        public static bool EnableMMCSS(bool enable)
        {
            try
            {
                NativeMethods.DwmEnableMMCSS(enable);
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// True only for an HRESULT of 0; any other result and any exception both give false.
        /// </summary>
        public static bool ExtendFrame(IntPtr hWnd, ref NativeMethods.Margins margins)
        {
            try
            {
                return NativeMethods.DwmExtendFrameIntoClientArea(hWnd, ref margins) == 0;
            }
            catch (Exception ex)
            {
                return false;
            }
        }

        /// <summary>
        /// Reading form.Handle forces creation of the native window handle if the form has none
        /// yet.
        /// </summary>
        public static bool ExtendFrame(Form form, ref NativeMethods.Margins margins)
        {
            return ExtendFrame(form.Handle, ref margins);
        }

        /// <summary>
        /// The margins are stored and the handler attached only after the extension succeeds; a
        /// failed call leaves both untouched and returns false.
        /// </summary>
        public static bool ExtendFrame(Form form, ref NativeMethods.Margins margins, bool enableDragging)
        {
            try
            {
                if (NativeMethods.DwmExtendFrameIntoClientArea(form.Handle, ref margins) != 0)
                    return false;
                if (enableDragging)
                {
                    _extendmouse = margins;
                    // Unsubscribing first keeps exactly one handler on the form, however many
                    // times this runs.
                    form.MouseDown -= form_MouseDown;
                    form.MouseDown += form_MouseDown;
                }
                return true;
            }
            catch (Exception ex)
            {
                return false;
            }
        }

        /// <summary>
        /// Starts a drag when the press lands in a margin band, using the same 14 and 34 offsets as
        /// ToRegion. For example, with all margins 10 on a 400x300 form, presses at X=5, X=380 (at
        /// least 376), Y=8 or Y=260 (at least 256) drag, while a press at (200,150) is ignored.
        /// </summary>
        internal static void form_MouseDown(object sender, MouseEventArgs e)
        {
            var form = sender as Form;
            if (form != null)
            {
                if (e.X <= _extendmouse.Left || e.X >= form.Width - _extendmouse.Right - 14 || e.Y <= _extendmouse.Top || e.Y >= form.Height - _extendmouse.Bottom - 34)
                {
                    // WinForms captured the mouse for this press; releasing it lets the synthetic
                    // non-client press begin the system move loop.
                    NativeMethods.ReleaseCapture();
                    NativeMethods.SendMessage(form.Handle, WM_NCLBUTTONDOWN, HTCAPTION, 0);
                }
            }
        }

        /// <summary>
        /// The import returns void, so a failed query is not reported and the struct is still
        /// returned; exceptions such as a missing DLL propagate.
        /// </summary>
        public static NativeMethods.DwmTimingInfo GetTimingInfo(IntPtr hWnd)
        {
            var info = new NativeMethods.DwmTimingInfo();
            info.Size = (uint)Marshal.SizeOf(typeof(NativeMethods.DwmTimingInfo));
            NativeMethods.DwmGetCompositionTimingInfo(hWnd, ref info);
            return info;
        }
        public static NativeMethods.DwmTimingInfo GetTimingInfo(Form form)
        {
            var info = new NativeMethods.DwmTimingInfo();
            info.Size = (uint)Marshal.SizeOf(typeof(NativeMethods.DwmTimingInfo));
            NativeMethods.DwmGetCompositionTimingInfo(form.Handle, ref info);
            return info;
        }
        /// <summary>
        /// Starts from false, so false comes back if the call leaves the flag untouched; unlike the
        /// setters, this does not catch exceptions.
        /// </summary>
        public static bool Enabled
        {
            get
            {
                var result = false;
                NativeMethods.DwmIsCompositionEnabled(ref result);
                return result;
            }
        }

        /// <summary>
        /// Returns false only when the OS major version is below 6 and File.Exists finds no
        /// dwmapi.dll relative to the current directory; every other case reports true.
        /// </summary>
        public static bool Supported
        {
            get
            {
                if (Environment.OSVersion.Version.Major < 6 && !File.Exists("dwmapi.dll"))
                {
                    return false;
                }
                return true;
            }
        }

        /// <summary>
        /// Turn on transperent
        /// </summary>
        /// <param name="hWnd">window handler</param>
        /// <param name="flags">effect flags</param>
        /// <param name="enable">enable transperent</param>
        /// <param name="HRGN">blur regin</param>
        public static bool SetBlurBehindClientArea(IntPtr hWnd, NativeMethods.BlurBehindWindowFlag flags, bool enable, IntPtr HRGN, bool transitions)
        {
            // The arguments are copied into the struct, and DWM reads only the fields that flags
            // selects. The result is true only for an HRESULT of 0, and false for any other result
            // or exception.
            var bb = new NativeMethods.DWM_BLURBEHIND();
            bb.dwFlags = flags;
            bb.fEnable = enable;
            bb.hRgnBlur = HRGN;
            bb.fTransitionOnMaximized = transitions;
            try
            {
                return NativeMethods.DwmEnableBlurBehindWindow(hWnd, ref bb) == 0;
            }
            catch (Exception ex)
            {
                return false;
            }
        }

        /// <summary>
        /// Turn on transperent
        /// </summary>
        /// <param name="form">window handler</param>
        /// <param name="flags">effect flags</param>
        /// <param name="enable">enable transperent</param>
        /// <param name="HRGN">blur regin</param>
        public static bool SetBlurBehindClientArea(Form form, NativeMethods.BlurBehindWindowFlag flags, bool enable, IntPtr HRGN, bool transitions)
        {
            // Same as the handle overload, except that reading form.Handle creates the native
            // handle if it does not exist yet.
            var bb = new NativeMethods.DWM_BLURBEHIND();
            bb.dwFlags = flags;
            bb.fEnable = enable;
            bb.hRgnBlur = HRGN;
            bb.fTransitionOnMaximized = transitions;
            try
            {
                return NativeMethods.DwmEnableBlurBehindWindow(form.Handle, ref bb) == 0;
            }
            catch (Exception ex)
            {
                return false;
            }
        }
    }
}
