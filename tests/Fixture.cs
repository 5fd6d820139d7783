using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Win32;
using Framework.Library.Enum;
using Framework.Model.ControllerInterface;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Framework.Tests
{
    [CollectionDefinition("Framework")]
    public class FrameworkCollection : ICollectionFixture<FrameworkFixture>
    {
    }

    /// <summary>
    /// The framework as installed for the tests: the registry keys (in the test run's own Mono
    /// registry, see build.sh), the programs in the tests' folder, and the running service.
    /// </summary>
    public class FrameworkFixture : IDisposable
    {
        public const string FrameworkKey = @"Software\Alririo\Empowering Technology 3.0\Framework";
        public static readonly string Bin = AppDomain.CurrentDomain.BaseDirectory.TrimEnd('/');
        public readonly string Temp = Path.Combine(Path.GetTempPath(), "framework-tests-" + Guid.NewGuid().ToString("N"));
        public readonly string NotificationLoc;
        private Process service;

        public FrameworkFixture()
        {
            NotificationLoc = Directory.CreateDirectory(Path.Combine(Temp, "nc")).FullName;
            Script(NotificationLoc, "Framework.NotificationCenter.exe");
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(FrameworkKey))
            {
                key.SetValue("BaseFolder", Bin);
                key.SetValue("NotificationLoc", NotificationLoc);
                key.SetValue("LanguageOverride", "de-DE");
                key.SetValue("EnableLog", 1);
                key.SetValue("AppearanceChange", 1);
                key.SetValue("MachineType", 1);
            }
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(@"Software\Classes\HTTP\shell\open\command"))
            {
                key.SetValue("", "\"" + Script(Temp, "browser.exe") + "\" -- \"%1\"");
            }
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(FrameworkKey))
            {
                key.SetValue("Dock", "ABE_LEFT");
            }
            Environment.SetEnvironmentVariable("MONO_PATH", Bin);
            Environment.SetEnvironmentVariable("WIN32_DEVICE_ROOT", Path.Combine(Temp, "devices"));
            Environment.SetEnvironmentVariable("PUBLIC", Path.Combine(Temp, "Public"));
            StartService();
        }

        /// <summary>
        /// Starts the framework service the way the README does, and waits until it serves.
        /// </summary>
        public void StartService()
        {
            ProcessStartInfo info = new ProcessStartInfo("sh", string.Format("-c \"exec mono-service --no-daemon -l:{0}/service.lock -d:{0} {1}/Framework.Service.exe >> {0}/service.log 2>&1\"", Temp, Bin));
            info.UseShellExecute = false;
            service = Process.Start(info);
            Assert.True(WaitFor(() =>
            {
                try
                {
                    return !((IConfigCtrl)ServiceChannel.Connect(typeof(IConfigCtrl))).Exist("Tests", SettingScope.CurrentUser, "None");
                }
                catch (Exception)
                {
                    return false;
                }
            }, 30000), "the service did not start");
        }

        /// <summary>
        /// Stops the service as the system does (SIGTERM to mono-service), which calls OnStop.
        /// </summary>
        public void StopService()
        {
            Process.Start("kill", service.Id.ToString()).WaitForExit();
            Assert.True(service.WaitForExit(15000), "the service did not stop");
        }

        public void RestartService()
        {
            StopService();
            StartService();
        }

        public void Dispose()
        {
            StopService();
        }

        /// <summary>
        /// Writes an executable script that appends its arguments as a line to &lt;path&gt;.log.
        /// </summary>
        public static string Script(string folder, string name)
        {
            string path = Path.Combine(folder, name);
            File.WriteAllText(path, "#!/bin/sh\necho \"$@\" >> \"" + path + ".log\"\n");
            Process.Start("chmod", "+x \"" + path + "\"").WaitForExit();
            return path;
        }

        /// <summary>
        /// The lines the script at path was started with, once it has been started.
        /// </summary>
        public static string[] Runs(string path, int timeout = 10000)
        {
            WaitFor(() => File.Exists(path + ".log"), timeout);
            return File.Exists(path + ".log") ? File.ReadAllLines(path + ".log") : new string[0];
        }

        public static bool WaitFor(Func<bool> condition, int timeout = 10000)
        {
            Stopwatch watch = Stopwatch.StartNew();
            while (!condition())
            {
                if (watch.ElapsedMilliseconds > timeout)
                    return false;
                Thread.Sleep(100);
            }
            return true;
        }

        /// <summary>
        /// Acts on the X display as a user would: "key Scroll_Lock", "mousemove 10 10".
        /// </summary>
        public static void XDo(string arguments)
        {
            Process.Start("xdotool", arguments).WaitForExit();
        }

        public static T Field<T>(object owner, string name)
        {
            return (T)owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(owner);
        }

        public static void Call(object owner, string method, params object[] args)
        {
            owner.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(owner, args);
        }

        /// <summary>
        /// The open message box of this process, if any.
        /// </summary>
        public static Form MessageBoxForm()
        {
            return Ui.Run(() => System.Windows.Forms.Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name == "MessageBoxForm"));
        }
    }

    /// <summary>
    /// The tests' UI thread: one message loop on which the tests create and drive the forms.
    /// </summary>
    public static class Ui
    {
        private static readonly Control invoker;

        static Ui()
        {
            ManualResetEvent ready = new ManualResetEvent(false);
            Control control = null;
            Thread thread = new Thread(() =>
            {
                control = new Control();
                control.CreateControl();
                ready.Set();
                System.Windows.Forms.Application.Run();
            });
            thread.SetApartmentState(ApartmentState.STA);
            thread.IsBackground = true;
            thread.Start();
            ready.WaitOne();
            invoker = control;
        }

        public static T Run<T>(Func<T> function)
        {
            return (T)invoker.Invoke(function);
        }

        public static void Run(Action action)
        {
            invoker.Invoke(action);
        }

        /// <summary>
        /// Runs the action on the UI thread without waiting: for actions that open a modal window.
        /// </summary>
        public static void Post(Action action)
        {
            invoker.BeginInvoke(action);
        }
    }
}
