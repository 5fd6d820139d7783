/*
 * Drives the launcher bar end to end against the fixture's running service. Before each test, the
 * constructor writes a two-entry application list into the binaries folder. Each test then builds
 * the bar and its presenter on the shared UI thread and clicks buttons or context-menu items. It
 * checks the results through the scripts' run logs, the open forms and the registry. Dispose
 * removes the list file and the bar, so every test starts from the same two applications. Clicks
 * that may open a modal window go through Ui.Post, and results that appear later are polled with
 * FrameworkFixture.WaitFor.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Serialization;
using Microsoft.Win32;
using Framework.AppBar.Dialog;
using Framework.Host;
using Framework.Library.Enum;
using Framework.PluginInterface;
using Framework.UIComponent;
using Xunit;

namespace Framework.Tests
{
    /// <summary>
    /// The menu plug-in of the tests' application list: this assembly (file version 1.2.3.4).
    /// </summary>
    public class TestSlideMenu : ISlideMenu
    {
    }

    [Collection("Framework")]
    public class LauncherTests : IDisposable
    {
        private readonly FrameworkFixture fixture;
        /// <summary>
        /// This is the binaries folder, where the launcher reads the list. The constructor writes
        /// it, Dispose deletes it, and one test also deletes it partway through.
        /// </summary>
        private readonly string listPath = Path.Combine(FrameworkFixture.Bin, AppHost.ApplicationListFile);
        private readonly string notes;
        private AppBar.AppBar bar;

        public LauncherTests(FrameworkFixture fixture)
        {
            this.fixture = fixture;
            notes = FrameworkFixture.Script(fixture.Temp, "notes.exe");
            Framework.Host.Application withMenu = new Framework.Host.Application();
            withMenu.ID = "notes";
            withMenu.AppName = "Notes";
            withMenu.FileName = notes;
            withMenu.Arguments = "--new";
            withMenu.MenuPluginAssemblyFilePath = typeof(TestSlideMenu).Assembly.Location;
            Framework.Host.Application withService = new Framework.Host.Application();
            withService.ID = "calc";
            withService.AppName = "Calc";
            // This file is never created, so the test can check that a program that fails to start
            // is passed over.
            withService.FileName = Path.Combine(fixture.Temp, "missing.exe");
            withService.ServicePluginAssemblyFilePath = Path.Combine(FrameworkFixture.Bin, "Framework.Library.dll");
            using (FileStream stream = File.Create(listPath))
            {
                new XmlSerializer(typeof(Framework.Host.Application[])).Serialize(stream, new[] { withMenu, withService });
            }
        }

        public void Dispose()
        {
            File.Delete(listPath);
            if (bar != null)
                Ui.Run(() => bar.Dispose());
        }

        /// <summary>
        /// Starts the launcher as its Main does.
        /// </summary>
        private void Start()
        {
            // The bar is built on the shared UI thread, whose message loop drives the forms
            // afterwards.
            bar = Ui.Run(() =>
            {
                AppBar.AppBar appBar = new AppBar.AppBar();
                Presenter.Presenter presenter = new Presenter.Presenter(appBar);
                presenter.AttachApps();
                appBar.Show();
                return appBar;
            });
        }

        private void Menu(string item)
        {
            // The click is posted rather than run, because the item may open a modal dialog and
            // Invoke would wait until that dialog closed.
            Ui.Post(() => bar.ContextMenuStrip.Items.Cast<ToolStripItem>().First(i => i.Text == item).PerformClick());
        }

        private static Form OpenDialog<T>()
        {
            Form dialog = null;
            // Polls for up to ten seconds and gives null if no form of type T has opened by then.
            FrameworkFixture.WaitFor(() => (dialog = Ui.Run(() => System.Windows.Forms.Application.OpenForms.OfType<T>().Cast<Form>().FirstOrDefault())) != null);
            return dialog;
        }

        [Fact]
        public void TheBarDocksAtTheSavedEdgeWithAButtonPerApplicationAndTheirMenus()
        {
            Start();
            Rectangle area = Screen.PrimaryScreen.WorkingArea;
            // The bar is a 64-pixel-wide strip along the left edge of the working area, matching
            // the ABE_LEFT that the fixture saved.
            Assert.Equal(new Rectangle(area.Left, area.Top, 64, area.Height), Ui.Run(() => bar.Bounds));
            Assert.Equal(new[] { "notes", "calc" }, bar.AppBtnCollection.Select(b => b.AppID));
            // Buttons stack downward 64 pixels apart, so the second one, at index 1, sits at y 64.
            Assert.Equal(new Point(0, 64), Ui.Run(() => bar.AppBtnCollection[1].Location));
            Assert.True(FrameworkFixture.WaitFor(() => bar.AppBtnCollection[0].Tag is TestSlideMenu));
            Assert.Null(bar.AppBtnCollection[1].Tag);

            // With the list file gone, a new bar has no buttons but still docks the same way.
            Ui.Run(() => bar.Dispose());
            File.Delete(listPath);
            Start();
            Assert.Empty(bar.AppBtnCollection);
            Assert.Equal(new Rectangle(area.Left, area.Top, 64, area.Height), Ui.Run(() => bar.Bounds));
        }

        [Fact]
        public void AButtonStartsItsProgramAndAMissingOneIsPassedOver()
        {
            Start();
            // Calc's program is missing, so its click must neither throw nor log a run, which
            // leaves notes.exe's log with only the one line for --new.
            Ui.Run(() => bar.AppBtnCollection[1].PerformClick());
            Ui.Run(() => bar.AppBtnCollection[0].PerformClick());
            Assert.Equal(new[] { "--new" }, FrameworkFixture.Runs(notes));
        }

        [Fact]
        public void AboutListsThePlugInVersionsAndOpensAgainAfterClosing()
        {
            Start();
            // The loop runs twice to show that the dialog opens again after its first instance is
            // closed.
            for (int i = 0; i < 2; i++)
            {
                Menu("About");
                Form about = OpenDialog<AboutDialog>();
                Assert.NotNull(about);
                ListView list = Ui.Run(() => about.Controls.OfType<ListView>().First());
                Assert.Equal(new[] { "Notes 1.2.3.4", "Calc 1.0.0.0" },
                    Ui.Run(() => list.Items.Cast<ListViewItem>().Select(item => item.Text + " " + item.SubItems[1].Text).ToArray()));
                Ui.Run(() => about.Close());
                // The test waits until the closed form leaves Application.OpenForms, so the next
                // round finds a new dialog.
                Assert.True(FrameworkFixture.WaitFor(() => !Ui.Run(() => System.Windows.Forms.Application.OpenForms.Cast<Form>().Contains(about))));
            }
        }

        [Fact]
        public void HelpOpensTheHelpFileOfTheCultureOrEnglishElseSaysItIsMissing()
        {
            // A help file that records its start: Mono's Process.Start runs an executable file and
            // finds no viewer for others.
            string help = FrameworkFixture.Script(System.Windows.Forms.Application.StartupPath, "ETFramework_en.chm");
            Start();
            try
            {
                Menu("Help");
                // One log line means the English help file was started once, since the fixture
                // sets the culture to de-DE.
                Assert.Single(FrameworkFixture.Runs(help));
            }
            finally
            {
                File.Delete(help);
                File.Delete(help + ".log");
            }
            // With the file deleted, Help has nothing to open and shows a message box instead.
            Menu("Help");
            Form message = null;
            Assert.True(FrameworkFixture.WaitFor(() => (message = FrameworkFixture.MessageBoxForm()) != null));
            Assert.Equal("Alririo Empowering Technology", Ui.Run(() => message.Text));
            Ui.Run(() => message.Close());
        }

        [Fact]
        public void OnlineSupportOpensTheDefaultBrowserWithTheSupportUrl()
        {
            Start();
            Menu("Online Support");
            // The fixture registers browser.exe as the HTTP open command, so the default browser
            // started here is that script.
            Assert.Equal(new[] { "http://websupport.vendor.example/et2/support/et.asp" },
                FrameworkFixture.Runs(Path.Combine(fixture.Temp, "browser.exe")));
        }

        [Fact]
        public void ExitSavesTheDockEdgeAndEnds()
        {
            Start();
            // DockEdge is static and shared by every bar in this process, so the finally block
            // puts back ABE_LEFT for the later tests.
            AppBar.AppBar.DockEdge = ABEdge.ABE_BOTTOM;
            try
            {
                Menu("Exit");
                Assert.True(FrameworkFixture.WaitFor(() => bar.IsDisposed));
                using (RegistryKey key = Registry.CurrentUser.OpenSubKey(FrameworkFixture.FrameworkKey))
                {
                    // Exit writes the edge's name under the fixture's current-user framework key.
                    Assert.Equal("ABE_BOTTOM", key.GetValue("Dock"));
                }
            }
            finally
            {
                AppBar.AppBar.DockEdge = ABEdge.ABE_LEFT;
            }
        }
    }
}
