/*
 * Connects the app bar view to an application host model that the constructor creates, subscribing
 * to the view's handle-created, menu-click and launch-process events and to the host's update
 * event. AttachApps fills the bar with one button per hosted application. Later host updates
 * attach a slide menu to the matching button. Context menu items lead to an about dialog that
 * lists plugin file versions, a help viewer that is reused if its window already exists, an online
 * support page, and exit. Exit closes help, stores the tab position and dock edge in the HKCU
 * configuration and disposes the view. The help process and its lock are static, so all Presenter
 * instances share them.
 */
using System;
using System.IO;
using System.Drawing;
using System.Reflection;
using System.Xml.Serialization;
using System.Collections.Generic;
using System.Diagnostics;
using System.ComponentModel;
using System.Windows.Forms;

using Framework.Host;
using Framework.Utility;
using Framework.Library;
using Framework.Library.Enum;
using Framework.Library.Struct;
using Framework.PluginInterface;
using Framework.AppBar;
using Framework.AppBar.Dialog;
using Framework.UIComponent;

namespace Framework.Presenter
{
    /// <summary>
    /// MVP Component
    /// </summary>
    public class Presenter
    {
        #region Member Varaible(s)
        /// <summary>
        /// Appbar view
        /// </summary>
        private AppBar.AppBar appBarView = null;
        /// <summary>
        /// AppHost model
        /// </summary>
        private AppHost appHost = null;
        /// <summary>
        /// About Dialog
        /// </summary>
        private AboutDialog aboutDialog = null;
        /// <summary>
        /// Window handle of the help viewer, if it is already open.
        /// </summary>
        private IntPtr helpProcHwnd = IntPtr.Zero;
        /// <summary>
        /// The help viewer process.
        /// </summary>
        public static Process helpFileProcess = null;
        /// <summary>
        /// Guards every read and replacement of the static help process, in both LaunchHelp and
        /// CloseHelpFile.
        /// </summary>
        private static readonly object helpFileProcessLock = new object();
        /// <summary>
        /// Holds the collection count as of the last AttachApps call, or whatever a caller assigns
        /// through AppsCount.
        /// </summary>
        private int appsCount = 0;
        #endregion

        #region Public Propert(ies)
        public int AppsCount
        {
            get
            {
                return appsCount;
            }
            set
            {
                appsCount = value;
            }
        }
        #endregion

        #region Constructor(s)
        /// <summary>
        /// A null view is replaced by a new AppBar, so appBarView is set once construction
        /// finishes.
        /// </summary>
        public Presenter(Framework.AppBar.AppBar appbar)
        {
            if (appbar == null)
            {
                appbar = new Framework.AppBar.AppBar();
            }

            appBarView = appbar;
            appHost = new AppHost();

            // Subscriptions are made before any handle exists, so the handle-created event cannot
            // be missed by a bar created here.
            appBarView.OnPortalHandleCreated += new EventHandler(appBarView_OnHandleCreated);
            appBarView.OnMenuItemClicked += new Framework.AppBar.AppBar.ContextMenuItemClickHandler(appBarView_OnMenuItemClicked);
            appBarView.OnLaunchProcess += new Framework.AppBar.AppBar.LaunchProcessHandler(appBarView_OnLaunchProcess);
            appHost.OnAppUpdate += new UpdateHandler(appHost_OnAppUpdate);
        }
        #endregion

        #region Other Method(s)
        /// <summary>
        /// Skips everything when the host has no collection. An empty collection only positions the
        /// bar and returns before layout is suspended.
        /// </summary>
        public void AttachApps()
        {
            //Load Saved Applications List and MenuPlugin information
            if (appBarView != null && appHost != null && appHost.ApplicationsCollection != null)
            {
                appsCount = appHost.ApplicationsCollection.Count;
                if (appsCount == 0)
                {
                    appBarView.CalculatePosition();
                    return;
                }
                    
                // Layout stays suspended while buttons are added, so the bar lays them out once
                // after CalculatePosition instead of once per button.
                appBarView.SuspendLayout();

                for (int i = 0; i < appsCount; ++i)
                {
                    //Load Local and Orgnization Application List
                    Framework.Host.Application app = appHost.ApplicationsCollection[i];
                    // Null entries get no button, but the loop index still goes to AddApps, so
                    // each button keeps its collection position (entries 0 and 2 give buttons at 0
                    // and 2).
                    if(app == null) continue;
                    appBarView.AddApps(i, app);
                }
                appBarView.CalculatePosition();
                appBarView.ResumeLayout();

                
            }
        }
        #endregion

        #region Event Handler(s)
        /// <summary>
        /// BeginInvoke needs a window handle, so plugin initialisation is posted from here and runs
        /// later on the view's UI thread.
        /// </summary>
        private void appBarView_OnHandleCreated(object sender, EventArgs e)
        {
            // This portion is for our infomation monitor that needs our portal be created
            appBarView.BeginInvoke(new MethodInvoker(appHost.InitMenuPluginInstance));
        }
        /// <summary>
        /// For the first button whose AppID matches the update, each AppBtn update stores the
        /// sender, if it is an ISlideMenu, in the button's Tag.
        /// </summary>
        private void appHost_OnAppUpdate(object sender, UpdateEventArgs args)
        {
            if (appBarView != null && appBarView.AppBtnCollection != null)
            {
                foreach (AppButton appbtn in appBarView.AppBtnCollection)
                {
                    if (appbtn.AppID == args.ID)
                    {
                        foreach (UpdateObject uobj in args.UpdateObjects)
                        {
                            if (uobj != UpdateObject.AppBtn) continue;
                            ISlideMenu imenu = sender as ISlideMenu;
                            if (imenu != null)
                            {
                                appbtn.Tag = imenu;
                                POINT ptMouse;
                                // The cursor comes back in screen coordinates and is converted to
                                // the bar's client coordinates before the bounds test, so only a
                                // button under the mouse is repainted as hovered.
                                Win32Lib.GetCursorPos(out ptMouse);
                                if (appbtn.Bounds.Contains(appBarView.PointToClient((Point)ptMouse)))
                                {
                                    appBarView.OnPaintHoveredAppBtn(appbtn, new EventArgs());
                                }
                            }
                        }
                        // Stops at the first matching button, so later buttons with the same ID
                        // are not touched.
                        break;
                    }
                }
            }
        }
        private void appBarView_OnLaunchProcess(object sender, ProcEventArgs args)
        {
            // A request for a file that does not exist is dropped, and launch errors are swallowed
            // without telling the user.
            if (File.Exists(args.FileName))
            {
                try
                {
                    LaunchProcess(args.FileName, args.Arguments);
                }
                catch
                {
                }
            }
        }
        private void appBarView_OnMenuItemClicked(object sender, AppBar.AppBar.ContextMenuItemEnum item)
        {
            switch (item)
            {
                case AppBar.AppBar.ContextMenuItemEnum.About:
                    OpenAbout();
                    break;
                case AppBar.AppBar.ContextMenuItemEnum.Help:
                    LaunchHelp();
                    break;
                case AppBar.AppBar.ContextMenuItemEnum.OnlineSupport:
                    LaunchOnlineSupport();
                    break;
                case AppBar.AppBar.ContextMenuItemEnum.Exit:
                    Exit();
                    break;
            }
        }
        #endregion

        #region Method(s) for Event Handlers
        private void LaunchProcess(String fileName, String arguments)
        {
            // An empty file name returns without creating a process.
            if (fileName == string.Empty) return;
            Process proc = new Process();
            // Quotes at either end are removed, so a quoted path read from configuration can still
            // be started.
            proc.StartInfo.FileName = fileName.Trim('"');
            proc.StartInfo.Arguments = arguments;
            try
            {
                proc.Start();
            }
            finally
            {
                // Disposing releases only this Process component; the started program keeps
                // running.
                proc.Dispose();
            }
        }
        private void LaunchOnlineSupport()
        {
            try
            {
                // Starts the default browser program with the support URL as its argument. Any
                // failure shows its message, then tries explorer.exe with the same URL, and errors
                // from that second try are ignored.
                LaunchProcess(Helper.GetDefaultBrowser(), ETFRegistryConfig.HKLM.SupportURL);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                try
                {
                    LaunchProcess("explorer.exe", ETFRegistryConfig.HKLM.SupportURL);
                }
                catch
                {
                }
            }
        }
        /// <summary>
        /// While the dialog is open the same instance is reused. The closed handler clears the
        /// field, so the next call builds a new one.
        /// </summary>
        private void OpenAbout()
        {
            if (aboutDialog == null)
            {
                aboutDialog = new AboutDialog();
                aboutDialog.OnDialogClosed += new EventHandler(OnDialogClosedHandler);
            }
            foreach (Framework.Host.Application app in appHost.ApplicationsCollection)
            {
                // An application with a menu reports its menu plugin's version. Otherwise its
                // service plugin's version is listed, but only when that path is not empty.
                if (app.HasMenu)
                {
                    aboutDialog.AddItem(app.AppName, GetFileVersionInfo( app.MenuPluginAssemblyFilePath));
                    continue;
                }
                if (app.ServicePluginAssemblyFilePath != "")
                    aboutDialog.AddItem(app.AppName, GetFileVersionInfo(app.ServicePluginAssemblyFilePath));
            }
            aboutDialog.ShowDialog();
        }
        /// <summary>
        /// Returns the file's version string, or an empty string when the file does not exist.
        /// </summary>
        private string GetFileVersionInfo(string filepath)
        {
            if (File.Exists(filepath))
            {
                FileVersionInfo fvi = FileVersionInfo.GetVersionInfo(filepath);
                return fvi.FileVersion;
            }
            return "";
        }
        private void OnDialogClosedHandler(object sender, EventArgs e)
        {
            if (sender.GetType() == typeof(AboutDialog))
            {
                aboutDialog = null;
            }
        }
        private void LaunchHelp()
        {
            // Looks for an open help viewer by window class and title. When one is found it is
            // restored and brought forward instead of starting another copy.
            helpProcHwnd = Win32Lib.FindWindow("HH Parent", "Alririo Empowering Technology Framework");

            if (helpProcHwnd == IntPtr.Zero)
            {
                string Pattern = "{0}\\ETFramework_{1}.chm";
                System.Globalization.CultureInfo ci = eAPHelper.GetCurrentUICulture();
                // A specific culture uses its parent's name, so de-DE gives ETFramework_de.chm. A
                // culture whose parent name is empty uses its own name.
                string uiCulture = ci.Parent.Name == string.Empty ? ci.Name : ci.Parent.Name;
                string helpFile = string.Format(Pattern, System.Windows.Forms.Application.StartupPath, uiCulture);
                if (!File.Exists(helpFile))
                {
                    // Falls back to the English help file. If that is missing too, the user is
                    // told and nothing is started.
                    helpFile = string.Format(Pattern, System.Windows.Forms.Application.StartupPath, "en");
                    if (!File.Exists(helpFile))
                    {
                        MessageBox.Show("Sorry! Help file is missing. Please reinstall Empowering Technology Framework to solve this problem.", "Alririo Empowering Technology", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                        return;
                    }
                }
                lock (helpFileProcessLock)
                {
                    // Each launch replaces the shared reference, so CloseHelpFile acts only on the
                    // most recently started viewer. Start failures are ignored.
                    helpFileProcess = new Process();
                    helpFileProcess.StartInfo.FileName = helpFile;
                    try
                    {
                        helpFileProcess.Start();
                    }
                    catch
                    {
                    }
                }

            }
            else
            {
                Win32Lib.ShowWindow(helpProcHwnd, GlobalSpace.ShowWindowType.SW_RESTORE); //Restore preivous size
                Win32Lib.SetForegroundWindow(helpProcHwnd);
            }
        }
        /// <summary>
        /// Asks the last started help viewer to close its main window. Exceptions are swallowed, so
        /// a viewer that already exited does no harm.
        /// </summary>
        public void CloseHelpFile()
        {
            lock (helpFileProcessLock)
            {
                if (helpFileProcess != null)
                {
                    try
                    {
                        helpFileProcess.CloseMainWindow();
                    }
                    catch
                    {
                    }
                }
            }
        }
        private void Exit()
        {
            // Help is closed before the view is disposed.
            CloseHelpFile();
            // Only LowStart machines save the tab position. A tab centred on the primary monitor
            // is saved as -1, for example X = 900 with width 1920 and tab width 120; a tab that
            // was moved saves its X.
            if (this.appBarView.AlririoMachineType == ComputerType.LowStart)
            {
                if (this.appBarView.showTab.Location.X == (SystemInformation.PrimaryMonitorSize.Width-this.appBarView.showTab.Size.Width)/2)
                {
                    ETFRegistryConfig.HKCU.eTabPosX = -1;
                }
                else if (this.appBarView.showTab.isTabChangedPos)
                    ETFRegistryConfig.HKCU.eTabPosX = this.appBarView.showTab.Location.X;
            }
            // The dock edge is saved on every exit, whatever the machine type.
            ETFRegistryConfig.HKCU.Dock = AppBar.AppBar.DockEdge;
            if (appBarView != null) appBarView.Dispose();
        }
        #endregion
    }
}
