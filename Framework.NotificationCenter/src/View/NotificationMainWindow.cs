/*
 * Hidden host form that owns the tray icon and its one-item context menu. It creates the main
 * controller and forwards icon clicks and menu picks to it. It stays invisible and zero-sized, and
 * it disposes itself when the Windows session ends.
 */
using Framework.NotificationCenter.Controller;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
namespace Framework.NotificationCenter.View
{
	public class NotificationMainWindow : Form
	{
		private ContextMenuStrip notifyIconContextMenu;
		private ToolStripMenuItem ContextMenuShowNotification;
		public NotifyIcon notifyIcon;
		private NotificationMainControl mainController = null;
		private IContainer components = null;
		private const int WS_EX_TOOLWINDOW = 0x00000080;
		public NotificationMainWindow()
		{
			// InitializeComponent must run first, because the controller's constructor sets
			// TrayIconVisible, which needs notifyIcon.
			this.InitializeComponent();
			Microsoft.Win32.SystemEvents.SessionEnding += new Microsoft.Win32.SessionEndingEventHandler(this.SystemEvents_SessionEnding);
			this.mainController = new NotificationMainControl(this);
			base.Visible = false;
		}
		internal bool TrayIconVisible
		{
			get
			{
				if (this.notifyIcon != null)
				{
					return this.notifyIcon.Visible;
				}
				return false;
			}
			set
			{
				if (this.notifyIcon != null)
				{
					this.notifyIcon.Visible = value;
				}
			}
		}
		protected override CreateParams CreateParams
		{
			get
			{
				CreateParams createParams = base.CreateParams;
				// The value replaces every extended style from the base parameters rather than
				// adding to them.
				createParams.ExStyle = WS_EX_TOOLWINDOW;
				return createParams;
			}
		}
		private void SystemEvents_SessionEnding(object sender, EventArgs myArgs)
		{
			this.mainController.SessionEnd();
			// The controller drops its window reference before the form is disposed.
			base.Dispose();
		}
		private void MainEntry_Activated(object sender, EventArgs e)
		{
			// Runs on every activation, so the host form never shows even when it is activated.
			if (base.Visible)
			{
				base.Visible = false;
			}
			if (base.Size.Width > 0 || base.Size.Height > 0)
			{
				base.Size = new Size(0, 0);
			}
		}
		private void notifyIcon_MouseClick(object sender, MouseEventArgs e)
		{
			this.mainController.TrayIconClicked(e.Button);
		}
		private void contextMenuShowNotification_Click(object sender, EventArgs e)
		{
			this.mainController.ContextMenuShowNotificationClicked();
		}
		private void NotificationMainWindow_FormClosed(object sender, FormClosedEventArgs e)
		{
			// The icon is hidden before it is disposed, so it leaves the tray as soon as the form
			// closes.
			this.notifyIcon.Visible = false;
			this.notifyIcon.Dispose();
		}
		protected override void Dispose(bool disposing)
		{
			// components owns the tray icon and the context menu, so disposing it frees both.
			if (disposing && this.components != null)
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}
		private void InitializeComponent()
		{
			this.components = new Container();
			ComponentResourceManager componentResourceManager = new ComponentResourceManager(typeof(NotificationMainWindow));
			this.notifyIcon = new NotifyIcon(this.components);
			this.notifyIconContextMenu = new ContextMenuStrip(this.components);
			this.ContextMenuShowNotification = new ToolStripMenuItem();
			this.notifyIconContextMenu.SuspendLayout();
			base.SuspendLayout();
			componentResourceManager.ApplyResources(this.notifyIcon, "notifyIcon");
			this.notifyIcon.ContextMenuStrip = this.notifyIconContextMenu;
			this.notifyIcon.MouseClick += new MouseEventHandler(this.notifyIcon_MouseClick);
			this.notifyIconContextMenu.AccessibleDescription = null;
			this.notifyIconContextMenu.AccessibleName = null;
			componentResourceManager.ApplyResources(this.notifyIconContextMenu, "notifyIconContextMenu");
			this.notifyIconContextMenu.BackgroundImage = null;
			this.notifyIconContextMenu.Font = null;
			this.notifyIconContextMenu.Items.AddRange(new ToolStripItem[]
			{
				this.ContextMenuShowNotification
			});
			this.notifyIconContextMenu.Name = "contextMenuStrip1";
			this.ContextMenuShowNotification.AccessibleDescription = null;
			this.ContextMenuShowNotification.AccessibleName = null;
			componentResourceManager.ApplyResources(this.ContextMenuShowNotification, "ContextMenuShowNotification");
			this.ContextMenuShowNotification.BackgroundImage = null;
			this.ContextMenuShowNotification.Name = "ContextMenuShowNotification";
			this.ContextMenuShowNotification.ShortcutKeyDisplayString = null;
			this.ContextMenuShowNotification.Click += new EventHandler(this.contextMenuShowNotification_Click);
			this.AccessibleDescription = null;
			this.AccessibleName = null;
			componentResourceManager.ApplyResources(this, "$this");
			base.AutoScaleMode = AutoScaleMode.Dpi;
			this.BackColor = SystemColors.ActiveCaption;
			this.BackgroundImage = null;
			this.Font = null;
			base.FormBorderStyle = FormBorderStyle.None;
			base.Icon = null;
			base.MaximizeBox = false;
			base.MinimizeBox = false;
			base.Name = "NotificationMainWindow";
			base.ShowIcon = false;
			base.ShowInTaskbar = false;
			base.Activated += new EventHandler(this.MainEntry_Activated);
			base.FormClosed += new FormClosedEventHandler(this.NotificationMainWindow_FormClosed);
			this.notifyIconContextMenu.ResumeLayout(false);
			base.ResumeLayout(false);
		}
	}
}
