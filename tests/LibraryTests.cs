/*
 * Exercises the library's helpers from inside the test process against a prepared registry and
 * file system. The areas covered are registry-backed settings under the local-machine and
 * current-user keys, the admin and notebook checks, single-instance detection, window placement,
 * logging and the composition wrappers. RecordingForm gives the window tests a real top-level
 * window whose received messages can be awaited. Each such form is opened with Open and closed in
 * a finally block with CloseOnUi. SetHklm writes or deletes a value under
 * FrameworkFixture.FrameworkKey, so the assertions after each call read the state it has just set.
 * The class is in the "Framework" collection, so its tests share the FrameworkFixture passed to
 * the constructor and do not run in parallel with other tests of that collection.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Win32;
using Framework.Library;
using Framework.Library.Enum;
using Framework.Library.Struct;
using Xunit;

namespace Framework.Tests
{
    /// <summary>
    /// A form that records the messages its window procedure receives.
    /// </summary>
    public class RecordingForm : Form
    {
        /// <summary>
        /// WndProc appends to Messages on the window's thread while Received reads it from the test
        /// thread, so both lock the list itself.
        /// </summary>
        public readonly List<Message> Messages = new List<Message>();

        /// <summary>
        /// Open creates, places and shows the form inside Ui.Run and returns it. The manual
        /// position at 100,100 gives the window tests a fixed starting point.
        /// </summary>
        public static RecordingForm Open(string caption)
        {
            return Ui.Run(() =>
            {
                RecordingForm form = new RecordingForm();
                form.Text = caption;
                form.StartPosition = FormStartPosition.Manual;
                form.Location = new Point(100, 100);
                form.Show();
                return form;
            });
        }

        /// <summary>
        /// Received passes a predicate to FrameworkFixture.WaitFor that is true once any recorded
        /// message has the given id, and returns WaitFor's answer; the timeout is in milliseconds
        /// and defaults to 10 seconds.
        /// </summary>
        public bool Received(int message, int timeout = 10000)
        {
            return FrameworkFixture.WaitFor(() => { lock (Messages) return Messages.Exists(m => m.Msg == message); }, timeout);
        }

        public void CloseOnUi()
        {
            Ui.Run(Close);
        }

        /// <summary>
        /// Every message is recorded before the base procedure handles it.
        /// </summary>
        protected override void WndProc(ref Message m)
        {
            lock (Messages)
                Messages.Add(m);
            base.WndProc(ref m);
        }
    }

    [Collection("Framework")]
    public class LibraryTests
    {
        private readonly FrameworkFixture fixture;

        public LibraryTests(FrameworkFixture fixture)
        {
            this.fixture = fixture;
        }

        /// <summary>
        /// CreateSubKey opens the key and creates it if it is absent. A null value deletes the
        /// name, and the false argument makes deleting an absent value no error.
        /// </summary>
        private static void SetHklm(string name, object value)
        {
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(FrameworkFixture.FrameworkKey))
            {
                if (value == null)
                    key.DeleteValue(name, false);
                else
                    key.SetValue(name, value);
            }
        }

        [Fact]
        public void HklmValuesAndDefaultsReachTheHelpers()
        {
            // The first answers must match what the fixture provides: its bin folder and its
            // NotificationLoc.
            Assert.Equal(FrameworkFixture.Bin, Helper.BaseFolder);
            Assert.Equal(fixture.NotificationLoc, Helper.NotificationLoc);
            Assert.Equal(1, Helper.AppearanceChangeValue);
            Assert.Equal("de-DE", ETFRegistryConfig.HKLM.LanguageOverride.Name);
            Assert.Equal(ComputerType.MachineType_DT, Helper.CheckComputerType());
            // The machine type follows the Alririo value: 1 gives GlobalSpace.MachineType.Alririo
            // and 0 gives Pelravo. Once the value is deleted, reading MachineTypeValue throws
            // AlririoKeyNotExistException.
            SetHklm("Alririo", 1);
            Assert.Equal((int)GlobalSpace.MachineType.Alririo, Helper.MachineTypeValue);
            SetHklm("Alririo", 0);
            Assert.Equal((int)GlobalSpace.MachineType.Pelravo, Helper.MachineTypeValue);
            SetHklm("Alririo", null);
            Assert.Throws<ETFRegistryConfig.HKLM.AlririoKeyNotExistException>(() => Helper.MachineTypeValue);

            // Values that are not set give their defaults.
            Assert.Equal("http://websupport.vendor.example/et2/support/et.asp", ETFRegistryConfig.HKLM.SupportURL);
            Assert.True(Helper.CheckOpposition());
            Assert.False(ETFRegistryConfig.HKLM.EnableProtection);
            Assert.Equal(ACERBRANDENUM.ALRIRIO, ETFRegistryConfig.HKLM.Brand);
            // Once set, the values win over the defaults. A zero Opposition turns CheckOpposition
            // false, the string "true" turns protection on, and the brand string selects the
            // matching brand member.
            SetHklm("Opposition", 0);
            SetHklm("EnableProtection", "true");
            SetHklm("Brand", "Gateway");
            Assert.False(Helper.CheckOpposition());
            Assert.True(ETFRegistryConfig.HKLM.EnableProtection);
            Assert.Equal(ACERBRANDENUM.GATEWAY, ETFRegistryConfig.HKLM.Brand);
        }

        [Fact]
        public void HkcuValuesAreWrittenReadAndRemoved()
        {
            // UserAccount is written both ways and read back. eTabPosX keeps a negative number as
            // well as a positive one.
            ETFRegistryConfig.HKCU.UserAccount = true;
            Assert.True(ETFRegistryConfig.HKCU.UserAccount);
            ETFRegistryConfig.HKCU.UserAccount = false;
            Assert.False(ETFRegistryConfig.HKCU.UserAccount);
            ETFRegistryConfig.HKCU.eTabPosX = 120;
            Assert.Equal(120, ETFRegistryConfig.HKCU.eTabPosX);
            ETFRegistryConfig.HKCU.eTabPosX = -1;
            Assert.Equal(-1, ETFRegistryConfig.HKCU.eTabPosX);
            // Dock is stored as the enum member's name, which the raw registry read confirms. It
            // is set back to ABE_LEFT at the end.
            ETFRegistryConfig.HKCU.Dock = ABEdge.ABE_BOTTOM;
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(FrameworkFixture.FrameworkKey))
            {
                Assert.Equal("ABE_BOTTOM", key.GetValue("Dock"));
            }
            Assert.Equal(ABEdge.ABE_BOTTOM, ETFRegistryConfig.HKCU.Dock);
            ETFRegistryConfig.HKCU.Dock = ABEdge.ABE_LEFT;
        }

        [Fact]
        public void IsAdminFindsTheAdministratorsGroupOfTheToken()
        {
            // IsAdmin must be true exactly when the tests run as root.
            Assert.Equal(Environment.UserName == "root", Helper.IsAdmin);
        }

        [Fact]
        public void ADesktopWithoutBatteriesIsNoNotebook()
        {
            // The battery device class must resolve its name and description and list no devices,
            // and with no batteries IsNB answers false.
            DeviceClass batteries = new DeviceClass(Constant.SetupAPI.BatteryGUID);
            Assert.Equal("Battery", batteries.ClassName);
            Assert.Equal("Batteries", batteries.ClassDesc);
            Assert.Empty(batteries.Devices);
            Assert.False(Helper.IsNB);
        }

        [Fact]
        public void ASecondInstanceFindsTheFirstAndSignalsIt()
        {
            RecordingForm first = RecordingForm.Open("Empowering Technology");
            try
            {
                // On the test thread, which owns the open form, the helpers report a first
                // instance. Run on a fresh thread through OnOtherThread they report a second
                // instance, and the first form must then receive message 2309.
                Assert.True(Helper.IsSingleInstance());
                Assert.False(OnOtherThread(() => Helper.IsSingleInstance()));
                Assert.True(first.Received(2309));

                // IsRunning returns IntPtr.Zero to the first caller and the open form's handle to
                // a caller on another thread. SingleInstance answers true and false in the same
                // pattern, each helper with its own second argument.
                Assert.Equal(IntPtr.Zero, Helper.IsRunning("Empowering Technology", "LibraryTests.IsRunning", null));
                Assert.Equal(first.Handle, OnOtherThread(() => Helper.IsRunning("Empowering Technology", "LibraryTests.IsRunning", null)));

                Assert.True(Helper.SingleInstance("Empowering Technology", "LibraryTests.SingleInstance", null));
                Assert.False(OnOtherThread(() => Helper.SingleInstance("Empowering Technology", "LibraryTests.SingleInstance", null)));
            }
            finally
            {
                first.CloseOnUi();
            }
        }

        /// <summary>
        /// OnOtherThread runs the function on a new thread and waits with Join, so the captured
        /// result has been assigned before it is returned.
        /// </summary>
        private static T OnOtherThread<T>(Func<T> function)
        {
            T result = default(T);
            Thread thread = new Thread(() => result = function());
            thread.Start();
            thread.Join();
            return result;
        }

        [Fact]
        public void OsAndMachineChecks()
        {
            // When the Alririo value is set, IsAlririoMachine follows it.
            Assert.True(Helper.IsOSSupported());
            SetHklm("Alririo", 1);
            Assert.True(Helper.IsAlririoMachine());
            SetHklm("Alririo", 0);
            Assert.False(Helper.IsAlririoMachine());
            // Without the value the manufacturer comes from WMI's Win32_ComputerSystem.
            SetHklm("Alririo", null);
            // With the value deleted, the expected answer is whether this host's DMI vendor file
            // exists and contains "alririo" in any letter case.
            string vendorFile = "/sys/class/dmi/id/sys_vendor";
            bool alririo = File.Exists(vendorFile) && File.ReadAllText(vendorFile).ToLower().Contains("alririo");
            Assert.Equal(alririo, Helper.IsAlririoMachine());
        }

        [Fact]
        public void SlideMovesTheWindowToItsNewPlace()
        {
            RecordingForm form = RecordingForm.Open("Slide");
            try
            {
                // After Slide to 300,200, the top-left corner of the window rectangle must be
                // exactly there.
                Helper.Slide(form.Handle, true, 300, 200);
                RECT rect;
                Assert.True(Win32Lib.GetWindowRect(form.Handle, out rect));
                Assert.Equal(300, rect.left);
                Assert.Equal(200, rect.top);
            }
            finally
            {
                form.CloseOnUi();
            }
        }

        [Fact]
        public void BrowserAndFolders()
        {
            // The default browser is the quoted path of browser.exe in the fixture's temporary
            // folder. The public folder is its Public subfolder, and the log folder is that
            // folder's Documents\Log with a trailing backslash.
            Assert.Equal("\"" + Path.Combine(fixture.Temp, "browser.exe") + "\"", Helper.GetDefaultBrowser());
            string publicFolder = Path.Combine(fixture.Temp, "Public");
            Assert.Equal(publicFolder, Helper.SystemPublicFolder());
            Assert.Equal(publicFolder + "\\Documents\\Log\\", Helper.LogFolderPath);
        }

        [Fact]
        public void LoggerWritesThroughLog4netWhenLogIsEnabled()
        {
            // A program of its own (an application domain) whose log4net is set up by its config file alone.
            string log = Path.Combine(fixture.Temp, "logger.log");
            // The config file declares the log4net section and sends every level to a file
            // appender that writes each message alone on its line.
            string config = Path.Combine(fixture.Temp, "logger.config");
            File.WriteAllText(config, "<configuration><configSections><section name=\"log4net\" type=\"log4net.Config.Log4NetConfigurationSectionHandler, log4net\"/></configSections>"
                + "<log4net><appender name=\"file\" type=\"log4net.Appender.FileAppender\"><file value=\"" + log + "\"/>"
                + "<layout type=\"log4net.Layout.PatternLayout\"><conversionPattern value=\"%message%newline\"/></layout></appender>"
                + "<root><level value=\"ALL\"/><appender-ref ref=\"file\"/></root></log4net></configuration>");
            // The domain's base is the bin folder so that the library loads there, and its
            // configuration is the file just written. The log is read only after the domain has
            // been unloaded.
            AppDomain program = AppDomain.CreateDomain("Logger", null, new AppDomainSetup { ApplicationBase = FrameworkFixture.Bin, ConfigurationFile = config });
            program.DoCallBack(LogTwoLines);
            AppDomain.Unload(program);
            // Both the information line and the debug line must appear, in that order.
            Assert.Equal(new[] { "one", "debug line" }, File.ReadAllLines(log));
        }

        private static void LogTwoLines()
        {
            // LogTwoLines runs inside the new domain through DoCallBack, so this Logger sees only
            // that domain's configuration.
            Logger logger = new Logger("Framework.Tests");
            logger.DoLogging(Logger.DebugLevel.LOGINFORMATION, "one");
            logger.DoLogging(Logger.DebugLevel.LOGDEBUG, "debug line");
        }

        [Fact]
        public void WithoutCompositionTheDwmCallsStillAnswer()
        {
            // With composition off the wrappers must still answer. Extending the frame and
            // blurring report failure, and EnableMMCSS reports success. The timing info is zero
            // apart from Size, which equals the marshalled size of DwmTimingInfo.
            Assert.False(LibDWMWrapper.Enabled);
            Assert.False(Win32Lib.DwmIsCompositionEnabled());
            LibDWMWrapper.NativeMethods.Margins margins = new LibDWMWrapper.NativeMethods.Margins();
            Assert.False(LibDWMWrapper.ExtendFrame(IntPtr.Zero, ref margins));
            Assert.False(LibDWMWrapper.SetBlurBehindClientArea(IntPtr.Zero, LibDWMWrapper.NativeMethods.BlurBehindWindowFlag.DWM_BB_ENABLE, true, IntPtr.Zero, false));
            Assert.True(LibDWMWrapper.EnableMMCSS(true));
            Assert.Equal(0u, LibDWMWrapper.GetTimingInfo(IntPtr.Zero).RefreshRate.Numerator);
            Assert.Equal((uint)Marshal.SizeOf(typeof(LibDWMWrapper.NativeMethods.DwmTimingInfo)), LibDWMWrapper.GetTimingInfo(IntPtr.Zero).Size);
        }

        [Fact]
        public void AlphaBlendedMapPlacesTheWindowAndNeedsAnAlphaChannel()
        {
            RecordingForm form = RecordingForm.Open("Layered");
            try
            {
                // A 40x30 ARGB bitmap placed at 50,60 must give the window the rectangle from
                // 50,60 to 90,90, its size taken from the bitmap.
                using (Bitmap bitmap = new Bitmap(40, 30, PixelFormat.Format32bppArgb))
                {
                    DrawingHelper.ApplyAlphaBlendedMap(form.Handle, bitmap, new POINT(50, 60));
                }
                RECT rect;
                Assert.True(Win32Lib.GetWindowRect(form.Handle, out rect));
                Assert.Equal(new[] { 50, 60, 90, 90 }, new[] { rect.left, rect.top, rect.right, rect.bottom });
                // A 24-bit bitmap has no alpha channel. Assert.Throws checks the exact type, so
                // the call must throw a plain Exception whose message starts with "Invalid bitmap
                // format".
                using (Bitmap noAlpha = new Bitmap(40, 30, PixelFormat.Format24bppRgb))
                {
                    Exception error = Assert.Throws<Exception>(() => DrawingHelper.ApplyAlphaBlendedMap(form.Handle, noAlpha, new POINT(0, 0)));
                    Assert.StartsWith("Invalid bitmap format", error.Message);
                }
            }
            finally
            {
                form.CloseOnUi();
            }
        }
    }
}
