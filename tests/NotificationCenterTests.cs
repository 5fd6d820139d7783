/*
 * Drives the notification center's main window inside this process and checks its popup, tray icon
 * and lifetime against the running service. Center builds and shows a NotificationMainWindow and
 * reaches its controller, core, popup control and popup view through private fields with
 * FrameworkFixture.Field. It wraps the steps the tests repeat: delivering notices, waiting for the
 * popup, clicking its buttons and ending the center. Each test creates a Center and ends it in a
 * finally block with End, which restarts the service and waits for the window to be disposed. That
 * way the next test starts with a fresh service. Most reads and changes of window state go through
 * Ui.Run or Ui.Post.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Framework.Library.Enum;
using Framework.Model.ControllerInterface;
using Framework.NotificationCenter;
using Framework.NotificationCenter.Controller;
using Framework.NotificationCenter.Core;
using Framework.NotificationCenter.View;
using Framework.UIComponent;
using Framework.Utility;
using Xunit;

namespace Framework.Tests
{
    /// <summary>
    /// A notification center started in this process as Program.Main starts it, connected to the
    /// running service.
    /// </summary>
    public class Center
    {
        /// <summary>
        /// Window is the only reference held. Everything else is reached from it by private field
        /// name, so renaming those fields breaks these helpers.
        /// </summary>
        public readonly NotificationMainWindow Window;

        public Center()
        {
            Window = Ui.Run(() =>
            {
                NotificationMainWindow window = new NotificationMainWindow();
                window.Show();
                return window;
            });
        }

        /// <summary>
        /// The controller is typed as object because only its fields are used.
        /// </summary>
        private object MainControl
        {
            get { return FrameworkFixture.Field<object>(Window, "mainController"); }
        }

        public NotificationCore Core
        {
            get { return FrameworkFixture.Field<NotificationCore>(MainControl, "notificationCore"); }
        }

        public PopUpControl Popup
        {
            get { return FrameworkFixture.Field<PopUpControl>(MainControl, "popupControl"); }
        }

        public NotificationPopUpEx View
        {
            get { return FrameworkFixture.Field<NotificationPopUpEx>(MainControl, "notificationPopUp"); }
        }

        public bool TrayIcon
        {
            get { return Ui.Run(() => Window.notifyIcon.Visible); }
        }

        public bool PopupShows(string index)
        {
            // PopupShows waits until the view exists, is visible and its Index counter reads the
            // given text, such as "2/3".
            return FrameworkFixture.WaitFor(() => View != null && Ui.Run(() => View.Visible && View.Index == index));
        }

        public bool PopupHidden()
        {
            // Hidden, and out of its modal loop, so that it can be shown again.
            return FrameworkFixture.WaitFor(() => !Ui.Run(() => View.Visible || View.Modal));
        }

        public void Click(string button)
        {
            // Click looks up the named ImageButton field of the view and clicks it with
            // PerformClick.
            Ui.Run(() => FrameworkFixture.Field<ImageButton>(View, button).PerformClick());
        }

        /// <summary>
        /// Delivers a notice as the service does: through the center's callback, on another thread.
        /// </summary>
        public void Arrives(string message, int severity, string iconPath = "", string appPath = "", string argument = "", uint session = 1)
        {
            // The count is taken first, so the wait ends once the list holds more notices than
            // before. A notice that is never added, such as one for another session, lets the
            // 3-second wait run out without failing, because its result is ignored.
            int count = Core.Notifications.Count;
            // The notice goes through the core's own utilNotify client, with null as the first
            // argument and an empty working folder.
            Notification client = FrameworkFixture.Field<Notification>(Core, "utilNotify");
            ThreadPool.QueueUserWorkItem(state => client.OnNotifyArrived(null, session, message, iconPath, appPath, "", argument, severity));
            FrameworkFixture.WaitFor(() => Core.Notifications.Count > count, 3000);
        }

        public string[] Messages()
        {
            // Messages lists the core's notices in its order and appends "(read)" to read ones.
            return Core.Notifications.Select(n => n.Message + (n.IsRead ? "(read)" : "")).ToArray();
        }

        /// <summary>
        /// Ends the center the way a stopping service does, and starts the service again.
        /// </summary>
        public void End(FrameworkFixture fixture)
        {
            // If the window is not disposed within WaitFor's default time, the assertion fails
            // with the given message.
            fixture.RestartService();
            Assert.True(FrameworkFixture.WaitFor(() => Window.IsDisposed), "the center did not close");
        }
    }

    [Collection("Framework")]
    public class NotificationCenterTests
    {
        private readonly FrameworkFixture fixture;

        public NotificationCenterTests(FrameworkFixture fixture)
        {
            this.fixture = fixture;
        }

        [Fact]
        public void StartsHiddenWithoutTrayIconInItsCultureAndASecondCopyExits()
        {
            // Holding a mutex named after the Program assembly's full name makes the invoked Main
            // act as a second copy. It runs on an STA thread, as Windows Forms requires. It must
            // return within 10 seconds with the thread's UI culture set to "de".
            using (Mutex firstCopy = new Mutex(true, typeof(Program).Assembly.FullName))
            {
                string culture = null;
                Thread secondCopy = new Thread(() =>
                {
                    typeof(Program).GetMethod("Main", BindingFlags.Static | BindingFlags.NonPublic).Invoke(null, null);
                    culture = Thread.CurrentThread.CurrentUICulture.Name;
                });
                secondCopy.SetApartmentState(ApartmentState.STA);
                secondCopy.Start();
                Assert.True(secondCopy.Join(10000));
                Assert.Equal("de", culture);
                // ReleaseMutex is called on the owning thread before the using block disposes the
                // mutex.
                firstCopy.ReleaseMutex();
            }

            Center center = new Center();
            try
            {
                // A fresh center with no notices shows no tray icon.
                Assert.False(center.TrayIcon);
                // Without a window manager nothing activates a window here: raise its Activated handler.
                Ui.Run(() => FrameworkFixture.Call(center.Window, "MainEntry_Activated", center.Window, EventArgs.Empty));
                Assert.False(Ui.Run(() => center.Window.Visible));
            }
            finally
            {
                center.End(fixture);
            }
        }

        [Fact]
        public void ServiceNoticesOpenThePopupWithTheHighOneFirstNextToTheTaskbarEdge()
        {
            Center center = new Center();
            try
            {
                // Notices sent through the service's INotificationCtrl may take up to 60 seconds
                // to reach the core. The popup then starts on the high notice, and the core keeps
                // the order "high", "low", "normal".
                INotificationCtrl service = (INotificationCtrl)ServiceChannel.Connect(typeof(INotificationCtrl));
                service.SetNotification("normal", "", "", NotifySeverity.NORMAL);
                service.SetNotification("high", "", "", NotifySeverity.HIGH);
                service.SetNotification("low", "", "", NotifySeverity.LOW);
                Assert.True(FrameworkFixture.WaitFor(() => center.Core.Notifications.Count == 3, 60000));
                Assert.True(center.PopupShows("1/3"));
                Assert.Equal(new[] { "high", "low", "normal" }, center.Messages());
                Assert.Equal("high", Ui.Run(() => center.View.Message));
                Assert.True(center.TrayIcon);
                // No taskbar window is found here, so the popup stands at the left edge.
                Rectangle area = Screen.GetWorkingArea(Point.Empty);
                // The expected place is x 0 and 131 pixels above the bottom of the working area of
                // the screen holding point 0,0.
                Assert.Equal(new Point(0, area.Height - 131), Ui.Run(() => center.View.Location));
                Assert.Equal(ABEdge.ABE_LEFT, center.View.Edge);

                // A notice for session 2 is not added, so the count stays at 3.
                center.Arrives("another session", 0, session: 2);
                Assert.Equal(3, center.Core.Notifications.Count);

                // A reader of the list is not disturbed by notices arriving meanwhile.
                foreach (var held in center.Core.Notifications)
                    center.Arrives("after " + held.Message, 2);
                Assert.Equal(6, center.Core.Notifications.Count);
            }
            finally
            {
                center.End(fixture);
            }
        }

        [Fact]
        public void PagingShowsCounterMessageIconAndArrowsAndMarksTheNoticeLeftRead()
        {
            // A blank 48x48 PNG serves as the icon of notice B only.
            string icon = Path.Combine(fixture.Temp, "icon.png");
            using (Bitmap bitmap = new Bitmap(48, 48))
                bitmap.Save(icon);
            Center center = new Center();
            try
            {
                // B, with severity 0, is shown first, as the high notice is in the service test.
                // The expected list order is B, C, A.
                center.Arrives("A", 1);
                center.Arrives("B", 0, icon);
                center.Arrives("C", 2);
                Assert.True(center.PopupShows("1/3"));
                Assert.Equal("B", Ui.Run(() => center.View.Message));
                Assert.NotNull(Ui.Run(() => center.View.ApIcon));
                // On the first page only the next arrow is active, in the middle both are, and on
                // the last only the previous one. The icon appears only for the notice that has
                // one.
                Assert.False(Ui.Run(() => center.View.Previous));
                Assert.True(Ui.Run(() => center.View.Next));

                center.Click("nextArrow");
                Assert.True(center.PopupShows("2/3"));
                Assert.Null(Ui.Run(() => center.View.ApIcon));
                Assert.True(Ui.Run(() => center.View.Previous && center.View.Next));
                center.Click("nextArrow");
                Assert.True(center.PopupShows("3/3"));
                Assert.True(Ui.Run(() => center.View.Previous && !center.View.Next));
                center.Click("previousArrow");
                Assert.True(center.PopupShows("2/3"));
                // Every page viewed, including the one returned to, is marked read, so no notice
                // stays unread.
                Assert.Equal(new[] { "B(read)", "C(read)", "A(read)" }, center.Messages());
                Assert.False(center.Core.NotificationsUnread);
            }
            finally
            {
                center.End(fixture);
            }
        }

        [Fact]
        public void CloseMarksReadHidesAndPurgesAndTheTrayIconFollows()
        {
            Center center = new Center();
            try
            {
                // Closing on page 1/2 removes X, the notice that was shown, but keeps the unseen Y
                // and the tray icon. Closing again on Y empties the list and hides the tray icon.
                center.Arrives("X", 0);
                center.Arrives("Y", 1);
                Assert.True(center.PopupShows("1/2"));
                center.Click("closeBtn");
                Assert.True(center.PopupHidden());
                Assert.Equal(new[] { "Y" }, center.Messages());
                Assert.True(center.TrayIcon);

                Ui.Post(() => center.Popup.Show());
                Assert.True(center.PopupShows("1/1"));
                center.Click("closeBtn");
                Assert.True(center.PopupHidden());
                Assert.Empty(center.Messages());
                Assert.False(center.TrayIcon);
            }
            finally
            {
                center.End(fixture);
            }
        }

        [Fact]
        public void OnlyNoticesOfLowerSeverityHideThemselvesAndHoveringPausesThem()
        {
            Center center = new Center();
            try
            {
                // The pointer is parked at 1270,10 before the notice arrives.
                FrameworkFixture.XDo("mousemove 1270 10");
                center.Arrives("Y", 1);
                Assert.True(center.PopupShows("1/1"));
                // A severity-1 notice hides itself: it is not topmost and its timer is running.
                Assert.True(Ui.Run(() => center.View.EnableAutoHide && !center.View.TopMost && center.View.Timer.Enabled));
                Label message = FrameworkFixture.Field<Label>(center.View, "messageBox");
                Rectangle bounds = Ui.Run(() => message.RectangleToScreen(message.ClientRectangle));
                // Hovering over the message stops the timer within 3 seconds, and leaving restarts
                // it. The popup must then hide within 9 seconds while the notice stays in the list
                // unread.
                FrameworkFixture.XDo(string.Format("mousemove {0} {1}", bounds.X + 20, bounds.Y + 20));
                Assert.True(FrameworkFixture.WaitFor(() => !Ui.Run(() => center.View.Timer.Enabled), 3000));
                FrameworkFixture.XDo("mousemove 1270 10");
                Assert.True(FrameworkFixture.WaitFor(() => Ui.Run(() => center.View.Timer.Enabled), 3000));
                Assert.True(FrameworkFixture.WaitFor(() => !Ui.Run(() => center.View.Visible), 9000));
                Assert.Equal(new[] { "Y" }, center.Messages());

                // A severity-0 notice turns auto-hide off and makes the popup topmost, so the
                // popup is still visible after 7 seconds.
                center.Arrives("X", 0);
                Assert.True(center.PopupShows("1/2"));
                Assert.True(Ui.Run(() => !center.View.EnableAutoHide && center.View.TopMost));
                Thread.Sleep(7000);
                Assert.True(Ui.Run(() => center.View.Visible));
            }
            finally
            {
                center.End(fixture);
            }
        }

        [Fact]
        public void ClickingAMessageStartsItsProgramAndHides()
        {
            // FrameworkFixture.Script makes a program in the temporary folder, and Runs is
            // expected to list the argument string of each of its starts.
            string viewer = FrameworkFixture.Script(fixture.Temp, "viewer.exe");
            Center center = new Center();
            try
            {
                center.Arrives("Report ready", 0, appPath: viewer, argument: "--open report");
                Assert.True(center.PopupShows("1/1"));
                // Clicking the message of a notice that names a program starts that program with
                // the notice's argument, hides the popup and removes the notice.
                Ui.Run(() => FrameworkFixture.Call(center.View, "messageBox_Click", null, EventArgs.Empty));
                Assert.True(center.PopupHidden());
                Assert.Equal(new[] { "--open report" }, FrameworkFixture.Runs(viewer));
                Assert.Empty(center.Messages());

                // A notice with no program also hides on click but starts nothing, so the viewer
                // still has exactly one run.
                center.Arrives("Nothing to open", 0);
                Assert.True(center.PopupShows("1/1"));
                Ui.Run(() => FrameworkFixture.Call(center.View, "messageBox_Click", null, EventArgs.Empty));
                Assert.True(center.PopupHidden());
                Assert.Single(FrameworkFixture.Runs(viewer));
            }
            finally
            {
                center.End(fixture);
            }
        }

        [Fact]
        public void TrayLeftClickAndTheMenuItemReopenThePopup()
        {
            Center center = new Center();
            try
            {
                center.Arrives("X", 0);
                Assert.True(center.PopupShows("1/1"));
                // AutoCloseTick is called directly to hide the popup.
                Ui.Run(() => center.Popup.AutoCloseTick());
                Assert.True(center.PopupHidden());

                // After a right click on the tray icon the popup is still hidden a second later,
                // while a left click reopens it on the same notice.
                Ui.Post(() => FrameworkFixture.Call(center.Window, "notifyIcon_MouseClick", null, new MouseEventArgs(MouseButtons.Right, 1, 0, 0, 0)));
                Thread.Sleep(1000);
                Assert.False(Ui.Run(() => center.View.Visible));
                Ui.Post(() => FrameworkFixture.Call(center.Window, "notifyIcon_MouseClick", null, new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0)));
                Assert.True(center.PopupShows("1/1"));
                Ui.Run(() => center.Popup.AutoCloseTick());
                Assert.True(center.PopupHidden());

                // The context menu's show item also reopens the popup.
                Ui.Post(() => FrameworkFixture.Field<ToolStripMenuItem>(center.Window, "ContextMenuShowNotification").PerformClick());
                Assert.True(center.PopupShows("1/1"));
            }
            finally
            {
                center.End(fixture);
            }
        }

        [Fact]
        public void ServiceStopClosesTheCenterAndSessionEndDisposesIt()
        {
            // End already checks that a stopping service closes the center.
            Center stopped = new Center();
            stopped.End(fixture);

            Center ending = new Center();
            // Raising SessionEnding must dispose the window before Ui.Run returns. The service is
            // then restarted, as End would do.
            Ui.Run(() => FrameworkFixture.Call(ending.Window, "SystemEvents_SessionEnding", null, EventArgs.Empty));
            Assert.True(ending.Window.IsDisposed);
            fixture.RestartService();
        }
    }
}
