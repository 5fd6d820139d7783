/*
 * These tests check the system monitor, either by running SysMonitor.exe under mono as a separate
 * process or by creating a SysMonitorForm in-process through Ui.Run. They drive it with simulated
 * key presses through XDo or with window messages posted to its handle. Results are read back from
 * window lookups by caption, xprop output, or the runs of a fake launcher script. Tests that
 * change the BaseFolder value under the framework's HKLM key put it back to FrameworkFixture.Bin
 * in a finally block, so later tests find the real launcher.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using Microsoft.Win32;
using Framework.Library;
using SysMonitor;
using Xunit;

namespace Framework.Tests
{
    /// <summary>
    /// xUnit does not run tests in the same collection in parallel, so these tests and others in
    /// "Framework" never race for the same windows, keys or registry value.
    /// </summary>
    [Collection("Framework")]
    public class SysMonitorTests
    {
        private const int WM_HOTKEY = 0x0312;
        private const int WM_POWERBROADCAST = 0x0218;
        /// <summary>
        /// 0x0400 is WM_USER, so this is a private message placed 0x0506 above the user range.
        /// </summary>
        private const int WM_VKEKEY = 0x0400 + 0x0506;
        private const string LauncherCaption = "Alririo Empowering Technology";
        private readonly FrameworkFixture fixture;

        public SysMonitorTests(FrameworkFixture fixture)
        {
            this.fixture = fixture;
        }

        /// <summary>
        /// Setting MONO_REGISTRY_PATH points mono's registry at another folder. The helper returns
        /// only once a window titled "Monitor" exists, waiting up to 20 seconds.
        /// </summary>
        private static Process StartMonitor(string registryPath = null)
        {
            ProcessStartInfo info = new ProcessStartInfo("mono", FrameworkFixture.Bin + "/SysMonitor.exe");
            info.UseShellExecute = false;
            if (registryPath != null)
                info.EnvironmentVariables["MONO_REGISTRY_PATH"] = registryPath;
            Process monitor = Process.Start(info);
            Assert.True(FrameworkFixture.WaitFor(() => Win32Lib.FindWindow(null, "Monitor") != IntPtr.Zero, 20000));
            return monitor;
        }

        private static void Stop(Process process)
        {
            // Waiting for exit after Kill makes sure the old monitor window is gone before the
            // next start looks for one.
            process.Kill();
            process.WaitForExit();
        }

        private static void SetBaseFolder(string folder)
        {
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(FrameworkFixture.FrameworkKey))
                key.SetValue("BaseFolder", folder);
        }

        [Fact]
        public void OneHiddenMonitorRunsAndASecondCopyExits()
        {
            Process first = StartMonitor();
            try
            {
                // Fully transparent (Opacity 0), as a compositing desktop shows it.
                Process xprop = Process.Start(new ProcessStartInfo("xprop", "-name Monitor _NET_WM_WINDOW_OPACITY") { UseShellExecute = false, RedirectStandardOutput = true });
                Assert.Equal("_NET_WM_WINDOW_OPACITY(CARDINAL) = 0", xprop.StandardOutput.ReadToEnd().Trim());
                // A second copy started while the first runs must exit within 15 seconds on its
                // own, and the first must still be alive.
                Process second = Process.Start(new ProcessStartInfo("mono", FrameworkFixture.Bin + "/SysMonitor.exe") { UseShellExecute = false });
                Assert.True(second.WaitForExit(15000));
                Assert.False(first.HasExited);
            }
            finally
            {
                Stop(first);
            }
        }

        [Fact]
        public void ScrollLockStartsTheLauncherOrBringsItForward()
        {
            Process monitor = StartMonitor();
            try
            {
                FrameworkFixture.XDo("key Scroll_Lock");
                Assert.True(FrameworkFixture.WaitFor(() => Win32Lib.FindWindow(null, LauncherCaption) != IntPtr.Zero, 30000));
                // pkill -P kills only the monitor's child processes, which closes the launcher it
                // started while the monitor keeps running.
                Process.Start("pkill", "-P " + monitor.Id).WaitForExit();
                Assert.True(FrameworkFixture.WaitFor(() => Win32Lib.FindWindow(null, LauncherCaption) == IntPtr.Zero));

                // A message-recording window with the launcher's caption now exists, so the next
                // key press should send WM_VKEKEY to it rather than start a new launcher.
                RecordingForm launcher = RecordingForm.Open(LauncherCaption);
                try
                {
                    FrameworkFixture.XDo("key Scroll_Lock");
                    Assert.True(launcher.Received(WM_VKEKEY));
                    // The lock keeps the search from racing with messages that may still be
                    // arriving.
                    lock (launcher.Messages)
                        Assert.Equal(200630, (int)launcher.Messages.Find(m => m.Msg == WM_VKEKEY).WParam);
                }
                finally
                {
                    launcher.CloseOnUi();
                }
            }
            finally
            {
                Stop(monitor);
            }

            // Without the framework's HKLM key the key does nothing.
            monitor = StartMonitor(Directory.CreateDirectory(Path.Combine(fixture.Temp, "empty-registry")).FullName);
            try
            {
                FrameworkFixture.XDo("key Scroll_Lock");
                // Three seconds gives a launcher time to appear, so finding no window means the
                // key was ignored.
                Thread.Sleep(3000);
                Assert.Equal(IntPtr.Zero, Win32Lib.FindWindow(null, LauncherCaption));
            }
            finally
            {
                Stop(monitor);
            }
        }

        [Fact]
        public void AMissingLauncherIsReported()
        {
            SysMonitorForm monitor = Ui.Run(() => new SysMonitorForm());
            SetBaseFolder(Directory.CreateDirectory(Path.Combine(fixture.Temp, "no-launcher")).FullName);
            try
            {
                // Posting WM_HOTKEY straight to the form's handle tests the hotkey path without a
                // real key press. With BaseFolder pointing at an empty folder, a message box is
                // expected.
                Win32Lib.PostMessage(monitor.Handle, WM_HOTKEY, 6666, 0);
                System.Windows.Forms.Form message = null;
                Assert.True(FrameworkFixture.WaitFor(() => (message = FrameworkFixture.MessageBoxForm()) != null));
                Ui.Run(() => message.Close());
            }
            finally
            {
                SetBaseFolder(FrameworkFixture.Bin);
                Ui.Run(() => monitor.Dispose());
            }
        }

        [Fact]
        public void APowerBroadcastMakesTheKeyIdleForFiveSeconds()
        {
            string folder = Directory.CreateDirectory(Path.Combine(fixture.Temp, "fake-launcher")).FullName;
            string launcher = FrameworkFixture.Script(folder, "Framework.Launcher.exe");
            SysMonitorForm monitor = Ui.Run(() => new SysMonitorForm());
            SetBaseFolder(folder);
            try
            {
                Win32Lib.PostMessage(monitor.Handle, WM_POWERBROADCAST, 0, 0);
                Win32Lib.PostMessage(monitor.Handle, WM_HOTKEY, 6666, 0);
                // During the 2000 ms watch the hotkey must not run the launcher. The 3500 ms sleep
                // that follows brings the total past 5000 ms, so the next hotkey must run it
                // exactly once.
                Assert.Empty(FrameworkFixture.Runs(launcher, 2000));
                Thread.Sleep(3500);
                Win32Lib.PostMessage(monitor.Handle, WM_HOTKEY, 6666, 0);
                Assert.Single(FrameworkFixture.Runs(launcher));
            }
            finally
            {
                SetBaseFolder(FrameworkFixture.Bin);
                Ui.Run(() => monitor.Dispose());
            }
        }
    }
}
