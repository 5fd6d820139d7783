/*
 * Calls the service's controllers from this process through interfaces obtained with
 * ServiceChannel.Connect, and checks their effects on the registry, the file system and started
 * processes. The tests cover notices and their subscribers, starting and ending programs, settings
 * in both scopes, file access with the hidden partition hint, registry keys under each root, and
 * the BIOS controller with its OBR callback. The one test that stops the service starts it again
 * in a finally block, so the shared FrameworkFixture finds it running.
 */
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Microsoft.Win32;
using Framework.Library.Enum;
using Framework.Library.Struct;
using Framework.Model.ControllerInterface;
using Framework.Utility;
using Xunit;

namespace Framework.Tests
{
    /// <summary>
    /// The controllers, called from this process through their interfaces on the running service.
    /// </summary>
    [Collection("Framework")]
    public class ServiceTests
    {
        private readonly FrameworkFixture fixture;

        public ServiceTests(FrameworkFixture fixture)
        {
            this.fixture = fixture;
        }

        /// <summary>
        /// Controller connects anew on each call and casts the returned object to the requested
        /// interface.
        /// </summary>
        private static T Controller<T>()
        {
            return (T)ServiceChannel.Connect(typeof(T));
        }

        [Fact]
        public void NoticesReachSubscribersAndServiceStopToo()
        {
            BlockingCollection<string> received = new BlockingCollection<string>();
            Notification subscriber = new Notification();
            // Each notice is joined into one pipe-separated line, so a whole notice is compared as
            // a single string.
            subscriber.NotificationArrivedEvent += (id, msg, icon, app, work, arg, severity) =>
                received.Add(string.Join("|", id, msg, icon, app, work, arg, severity));
            subscriber.ServiceStoppedEvent += () => received.Add("stopped");
            INotificationCtrl notification = Controller<INotificationCtrl>();

            // A notice given a plain program path arrives with the working folder "Temp" and the
            // argument "None". One given a ProcessParam arrives with its name, folder and
            // arguments as set. NORMAL arrives as 1 and HIGH as 0.
            notification.SetNotification("Disk full", "/icons/disk.png", "/usr/bin/cleanup", NotifySeverity.NORMAL);
            ProcessParam action = new ProcessParam();
            action.FileName = "backup";
            action.WorkingDirectory = "/opt/backup";
            action.Arguments = "--now";
            notification.SetNotification("Backup due", "/icons/backup.png", action, NotifySeverity.HIGH);

            string notice;
            // Each notice may take up to 40 seconds to arrive.
            Assert.True(received.TryTake(out notice, 40000));
            Assert.Equal("1|Disk full|/icons/disk.png|/usr/bin/cleanup|Temp|None|1", notice);
            Assert.True(received.TryTake(out notice, 40000));
            Assert.Equal("1|Backup due|/icons/backup.png|backup|/opt/backup|--now|0", notice);
            // Each notice first starts the notification center from NotificationLoc.
            Assert.NotEmpty(FrameworkFixture.Runs(Path.Combine(fixture.NotificationLoc, "Framework.NotificationCenter.exe")));

            // Stopping the service must raise ServiceStoppedEvent within 10 seconds. The finally
            // block starts the service again even if that check fails.
            fixture.StopService();
            try
            {
                Assert.True(received.TryTake(out notice, 10000));
                Assert.Equal("stopped", notice);
            }
            finally
            {
                fixture.StartService();
            }
        }

        [Fact]
        public void ProgramsAreStartedForEachRunTypeAndKilledByName()
        {
            // Each run type starts the same script with the type's name as its argument. The three
            // sorted run records therefore show that each type started it once.
            string program = FrameworkFixture.Script(fixture.Temp, "program.exe");
            foreach (ProcessRunType runType in new[] { ProcessRunType.Administrator, ProcessRunType.CurrentUser, ProcessRunType.Normal })
            {
                ProcessParam startInfo = new ProcessParam();
                startInfo.FileName = "program.exe";
                startInfo.WorkingDirectory = fixture.Temp;
                startInfo.Arguments = runType.ToString();
                Controller<IProcessCtrl>().ExecuteProcess(runType, startInfo);
            }
            Assert.True(FrameworkFixture.WaitFor(() => FrameworkFixture.Runs(program).Length == 3));
            string[] runs = FrameworkFixture.Runs(program);
            Array.Sort(runs);
            Assert.Equal(new[] { "Administrator", "CurrentUser", "Normal" }, runs);

            // A sleep under a name of this run's own, so that no other program's process is ended.
            string name = "sleep-" + Guid.NewGuid().ToString("N");
            // The copy runs under that unique name, so GetProcessesByName finds it, and after
            // KillProcess no process of that name may remain.
            File.Copy("/bin/sleep", Path.Combine(fixture.Temp, name));
            ProcessParam sleeper = new ProcessParam();
            sleeper.FileName = Path.Combine(fixture.Temp, name);
            sleeper.Arguments = "300";
            Controller<IProcessCtrl>().ExecuteProcess(ProcessRunType.Normal, sleeper);
            Assert.True(FrameworkFixture.WaitFor(() => Process.GetProcessesByName(name).Length > 0));
            Controller<IProcessCtrl>().KillProcess(name);
            Assert.True(FrameworkFixture.WaitFor(() => Process.GetProcessesByName(name).Length == 0));
        }

        [Fact]
        public void SettingsAreWrittenFoundAndRemovedInBothScopes()
        {
            IConfigCtrl config = Controller<IConfigCtrl>();
            foreach (SettingScope scope in new[] { SettingScope.LocalMachine, SettingScope.CurrentUser })
            {
                // In each scope the setting starts absent and is written under the "Tests"
                // section. It must be found through the controller and directly in that hive's
                // registry, and be gone after Remove.
                Assert.False(config.Exist("Tests", scope, "Color"));
                config.Write("Tests", scope, "Color", "blue", null);
                Assert.True(config.Exist("Tests", scope, "Color"));
                RegistryKey hive = scope == SettingScope.LocalMachine ? Registry.LocalMachine : Registry.CurrentUser;
                using (RegistryKey key = hive.OpenSubKey(@"Software\Alririo\Empowering Technology 3.0\Tests"))
                {
                    Assert.Equal("blue", key.GetValue("Color"));
                }
                config.Remove("Tests", scope, "Color");
                Assert.False(config.Exist("Tests", scope, "Color"));
            }
        }

        [Fact]
        public void FilesAreCreatedReadAndDeletedAndTheHintIsWrittenOnTheHiddenPartition()
        {
            IFileAccessCtrl files = Controller<IFileAccessCtrl>();
            string folder = Directory.CreateDirectory(Path.Combine(fixture.Temp, "files")).FullName;
            string path = Path.Combine(folder, "note.txt");
            // The file is written and read back, then a "!" is appended. The length of 6 bytes
            // shows that append mode kept the five letters.
            using (StreamWriter writer = files.CreateText(path))
            {
                writer.Write("first");
            }
            using (StreamReader reader = files.OpenText(path))
            {
                Assert.Equal("first", reader.ReadToEnd());
            }
            using (FileStream stream = files.Open(path, FileMode.Append, FileAccess.Write, FileShare.None))
            {
                stream.WriteByte((byte)'!');
            }
            using (FileStream stream = files.OpenRead(path))
            {
                Assert.Equal(6, stream.Length);
            }
            // Deleting reports true once and false when the file or folder is already gone.
            Assert.True(files.DeleteFile(path));
            Assert.False(files.DeleteFile(path));
            Assert.True(files.DeleteDIR(folder, true));
            Assert.False(files.DeleteDIR(folder, true));

            // Only the latest password and hint survive in the data file under the temporary
            // devices tree. No D: entry is left in the temporary folder afterwards.
            Assert.True(files.SetHiddenPartPassHint("secret", "my pet"));
            Assert.True(files.SetHiddenPartPassHint("secret2", "my cat"));
            string dat = Path.Combine(fixture.Temp, "devices", "Device", "Harddisk0", "Partition1", "aimdrs.dat");
            Assert.Equal(new[] { "[MyData]", "PD=secret2", "HT=my cat" }, File.ReadAllLines(dat));
            Assert.False(File.Exists(Path.Combine(fixture.Temp, "D:")));

            // With every drive letter in use the partition is not mounted, and that is reported.
            string[] letters = Enumerable.Range('D', 23).Select(c => Path.Combine(fixture.Temp, (char)c + ":")).ToArray();
            try
            {
                // The range from 'D' with 23 letters covers D through Z, and a file for each
                // letter marks it used. The call must then fail and leave the data file as it was.
                foreach (string letter in letters)
                    File.WriteAllText(letter, "");
                Assert.False(files.SetHiddenPartPassHint("secret3", "my dog"));
                Assert.Equal(new[] { "[MyData]", "PD=secret2", "HT=my cat" }, File.ReadAllLines(dat));
            }
            finally
            {
                // The letter files are deleted even if the assertions fail.
                foreach (string letter in letters)
                    File.Delete(letter);
            }
        }

        [Fact]
        public void KeysAreCreatedAndOpenedUnderEachRoot()
        {
            IRegistryAccessCtrl registry = Controller<IRegistryAccessCtrl>();
            // Under each listed root a key is created and given a value naming the root, then
            // reopened read-only to read it back. Opening a subkey that does not exist gives null.
            foreach (RegistryRoot root in new[] { RegistryRoot.CLASSESROOT, RegistryRoot.CURRENTCONFIG, RegistryRoot.LOCALMACHINE, RegistryRoot.CURRENTUSER })
            {
                RegistryKey created = registry.CreateSubKey(root, @"Software\FrameworkTests");
                created.SetValue("Root", root.ToString());
                created.Close();
                RegistryKey opened = registry.OpenSubKey(root, @"Software\FrameworkTests", false);
                Assert.Equal(root.ToString(), opened.GetValue("Root"));
                opened.Close();
            }
            Assert.Null(registry.OpenSubKey(RegistryRoot.CURRENTUSER, @"Software\FrameworkTests\None", false));
        }

        [Fact]
        public void TheBiosSettingsAreKeptAndTheObrButtonReachesSubscribers()
        {
            IINT15Ctrl bios = Controller<IINT15Ctrl>();
            // GetInt15Instance must succeed, and afterwards the framework key under the local
            // machine must hold "UseWMI" in Int15UserWMI.
            Assert.True(bios.GetInt15Instance());
            using (RegistryKey key = Controller<IRegistryAccessCtrl>().OpenSubKey(RegistryRoot.LOCALMACHINE, FrameworkFixture.FrameworkKey, false))
            {
                Assert.Equal("UseWMI", key.GetValue("Int15UserWMI"));
            }

            // Passwords are checked by exact case and by type. The supervisor password fails in
            // lower case and as the user password, and removing it leaves none.
            Assert.False(bios.CheckPasswordExistence(PasswordType.Supervisor));
            Assert.True(bios.SetPassword(PasswordType.Supervisor, "Open Sesame1"));
            Assert.True(bios.CheckPasswordExistence(PasswordType.Supervisor));
            Assert.False(bios.CheckPasswordExistence(PasswordType.User));
            Assert.True(bios.CheckPassword(PasswordType.Supervisor, "Open Sesame1"));
            Assert.False(bios.CheckPassword(PasswordType.Supervisor, "open sesame1"));
            Assert.False(bios.CheckPassword(PasswordType.User, "Open Sesame1"));
            Assert.True(bios.RemoveBIOSPassword(PasswordType.Supervisor));
            Assert.False(bios.CheckPasswordExistence(PasswordType.Supervisor));

            // The boot sequence, the asset tag and the fast boot status each read back what was
            // written.
            Assert.True(bios.SetBootSequence(new[] { 2, 0, 1 }));
            Assert.Equal(new[] { 2, 0, 1 }, bios.GetBootSequence());
            Assert.True(bios.SetAssetTag("ASSET-0042"));
            Assert.Equal("ASSET-0042", bios.GetAssetTag());
            Assert.True(bios.SetFastBootStatus(true));
            Assert.True(bios.GetFastBootStatus());
            Assert.True(bios.SetFastBootStatus(false));
            Assert.False(bios.GetFastBootStatus());
            Assert.True(bios.GetD2DEnableStatus());
            Assert.True(bios.EnableOBREvent(true));

            // A callback object the service can load: the notification client's handler of the same shape.
            BlockingCollection<string> pushed = new BlockingCollection<string>();
            Notification subscriber = new Notification();
            subscriber.ServiceStoppedEvent += () => pushed.Add("OBR");
            // The handler is the subscriber's OnServiceStop, so OBRPushed must raise
            // ServiceStoppedEvent, which adds "OBR" to the collection within 10 seconds.
            bios.OnOBRPushed += new OnOBRPushedEventHandler(subscriber.OnServiceStop);
            bios.OBRPushed();
            string item;
            Assert.True(pushed.TryTake(out item, 10000));
        }
    }
}
