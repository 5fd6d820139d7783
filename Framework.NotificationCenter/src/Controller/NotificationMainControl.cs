/*
 * Connects the notification core to the hidden main window and the popup. Core events and tray
 * clicks are moved onto the window's UI thread, where they either refresh the tray icon or show
 * the popup. The popup controller and its view are built once, on the first show, and then reused.
 * The popup reports back through TrayChange so the tray is recomputed after it hides, and a
 * stopped service closes the main window, which ends Application.Run.
 */
using Framework.NotificationCenter.Core;
using Framework.NotificationCenter.View;
using Framework.Library;
using System;
using System.Windows.Forms;
namespace Framework.NotificationCenter.Controller
{
	internal class NotificationMainControl
	{
		private NotificationMainWindow mainWindow = null;
		private PopUpControl popupControl = null;
		private NotificationCore notificationCore = null;
		private NotificationPopUpEx notificationPopUp = null;
		public NotificationMainControl(NotificationMainWindow paramMainWindow)
		{
			this.mainWindow = paramMainWindow;
			this.notificationCore = new NotificationCore();
			this.notificationCore.NotificationArrived += new NotificationCore.NotificationArrivedEventHandler(this.notificationCore_NotificationArrived);
			this.notificationCore.ServiceStopped += new NotificationCore.ServiceStoppedEventHandler(this.notificationCore_ServiceStopped);
			// Sets the icon at start-up, so it appears at once if unread notices already exist.
			this.UpdateTrayState();
		}
		private void notificationCore_ServiceStopped()
		{
			// Every handler here calls itself again through Invoke when it runs off the window's
			// thread, so the form and the tray icon are only touched on the UI thread.
			if (!this.mainWindow.InvokeRequired)
			{
				// Under Mono the popup's modal loop disables the main window and keeps Application.Run
				// from ending: end the popup first, and close the main window once that loop is left.
				if (this.notificationPopUp != null && this.notificationPopUp.Visible)
				{
					this.notificationPopUp.Close();
				}
				Timer closer = new Timer();
				closer.Interval = 50;
				closer.Tick += delegate
				{
					if (this.notificationPopUp != null && this.notificationPopUp.Modal)
					{
						return;
					}
					closer.Dispose();
					this.mainWindow.Enabled = true;
					this.mainWindow.Close();
				};
				closer.Start();
			}
			else
			{
				this.mainWindow.Invoke(new MethodInvoker(this.notificationCore_ServiceStopped));
			}
		}
		private void notificationCore_NotificationArrived()
		{
			if (!this.mainWindow.InvokeRequired)
			{
				this.UpdateTrayState();
				// The tray is refreshed before showing, because Show can block in ShowDialog until
				// the popup closes.
				this.ShowNotificationPopUp();
			}
			else
			{
				this.mainWindow.Invoke(new MethodInvoker(this.notificationCore_NotificationArrived));
			}
		}
		public void UpdateTrayState()
		{
			if (!this.mainWindow.InvokeRequired)
			{
				// The icon stays visible exactly while the core reports unread notices.
				this.mainWindow.TrayIconVisible = this.notificationCore.NotificationsUnread;
			}
			else
			{
				this.mainWindow.Invoke(new MethodInvoker(this.UpdateTrayState));
			}
		}
		private void ShowNotificationPopUp()
		{
			if (!this.mainWindow.InvokeRequired)
			{
				// Built lazily on the first show; later calls reuse the same controller and view
				// and only call Show again.
				if (this.popupControl == null)
				{
					this.popupControl = new PopUpControl();
					this.popupControl.AttachCore(this.notificationCore);
					this.popupControl.TrayChange += new PopUpControl.TrayStateChangeHandler(popupControl_TrayChange);
				    this.notificationPopUp = new NotificationPopUpEx(this.popupControl);
					this.notificationPopUp.Disposed += new EventHandler(this.NotificationPopupClosed);
				}
				this.popupControl.Show();
			}
			else
			{
				this.mainWindow.Invoke(new MethodInvoker(this.ShowNotificationPopUp));
			}
		}

        private void popupControl_TrayChange()
        {
            UpdateTrayState();
        }
		private void NotificationPopupClosed(object obj, EventArgs e)
		{
			this.notificationPopUp = null;
		}
		public void SessionEnd()
		{
			this.mainWindow = null;
		}
		public void ContextMenuShowNotificationClicked()
		{
			this.ShowNotificationPopUp();
		}
		public void TrayIconClicked(MouseButtons button)
		{
			// Only the left button opens the popup; a right click is left to the tray icon's
			// context menu.
			if (button == MouseButtons.Left)
			{
				this.ShowNotificationPopUp();
			}
		}
	}
}
