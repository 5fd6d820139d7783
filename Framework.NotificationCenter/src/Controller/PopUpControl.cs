/*
 * Drives the notice popup over the core's notification list, keeping the current position in
 * curIndex. Show places the view next to the taskbar, fills it and opens it modally. Paging and
 * clicks mark the current notice read, and Hide purges the core, rewinds to the first notice and
 * raises TrayChange. AttachCore and Attach must both run before any member that reads the core or
 * the view.
 */
using Framework.NotificationCenter.Core;
using Framework.NotificationCenter.View;
using Framework.Library.Struct;
using Framework.Utility;
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Framework.Library.Enum;
using Framework.Library;
using Framework.Model.Controller;

namespace Framework.NotificationCenter.Controller
{
	public class PopUpControl
	{
		/// <summary>
		/// Zero-based index of the notice on screen; it is reset to 0 on every hide.
		/// </summary>
		private int curIndex = 0;
		private string indexFmt = "{0}/{1}";
		private NotificationCore notificationCore;
		private NotificationPopUpEx popUpView = null;
		public event PopUpControl.TrayStateChangeHandler TrayChange;
		private ProcessCtrl processCtrl = new ProcessCtrl();
		public bool HasAction
		{
			get
			{
				if (this.notificationCore.Notifications.Count > 0)
				{
					NotificationMessage notificationMessage = this.notificationCore.Notifications[this.curIndex];
					// A notice has an action only when its AppPath is not empty.
					return notificationMessage.AppPath != string.Empty;
				}
				return false;
			}
		}
		public void Attach(NotificationPopUpEx view)
		{
			this.popUpView = view;
			this.UpdateView();
		}
		public void UpdateView()
		{
			if (!this.popUpView.InvokeRequired)
			{
				// Nothing is redrawn while the list is empty or the index is out of range; the
				// view keeps its last content.
				if (this.notificationCore.Notifications.Count > 0 && this.curIndex >= 0 && this.curIndex < this.notificationCore.Notifications.Count)
				{
					NotificationMessage notificationMessage = this.notificationCore.Notifications[this.curIndex];
					// Shown one-based, e.g. curIndex 2 of 5 notices gives "3/5".
					this.popUpView.Index = string.Format(this.indexFmt, this.curIndex + 1, this.notificationCore.Notifications.Count);
					this.popUpView.Message = notificationMessage.Message;
					// Severity 0 keeps the popup on top and open until the user acts; any other
					// severity lets the auto-hide timer close it.
					if (notificationMessage.Severity == 0)
					{
						this.popUpView.TopMost = true;
						this.popUpView.EnableAutoHide = false;
					}
					else
					{
						this.popUpView.TopMost = false;
						this.popUpView.EnableAutoHide = true;
					}
					Image shownIcon = this.popUpView.ApIcon;
					if (File.Exists(notificationMessage.IconPath))
					{
						this.popUpView.ApIcon = Image.FromFile(notificationMessage.IconPath);
					}
					else
					{
						this.popUpView.ApIcon = null;
					}
					if (shownIcon != null)
					{
						shownIcon.Dispose();
					}
					this.UpdateArrows();
				}
			}
			else
			{
				this.popUpView.Invoke(new MethodInvoker(this.UpdateView));
			}
		}
		private void UpdateArrows()
		{
			if (!this.popUpView.InvokeRequired)
			{
				if (this.notificationCore.Notifications.Count > 0)
				{
					if (this.notificationCore.Notifications.Count == 1)
					{
						this.popUpView.Previous = false;
						this.popUpView.Next = false;
					}
					// Traced with 3 notices: index 0 gives Previous off and Next on, index 1 gives
					// both on, and index 2 gives Previous on and Next off.
					if (this.curIndex == 0)
					{
						this.popUpView.Previous = false;
					}
					else
					{
						this.popUpView.Previous = true;
					}
					if (this.curIndex == this.notificationCore.Notifications.Count - 1)
					{
						this.popUpView.Next = false;
					}
					else
					{
						this.popUpView.Next = true;
					}
					if (this.curIndex > 0 && this.curIndex < this.notificationCore.Notifications.Count - 1)
					{
						this.popUpView.Previous = true;
						this.popUpView.Next = true;
					}
				}
			}
			else
			{
				this.popUpView.Invoke(new MethodInvoker(this.UpdateArrows));
			}
		}

        public void NextMessage()
        {
            // The notice being left is marked read before moving; at the last notice the index
            // stays put and only the read flag changes.
            setRead(curIndex);
            if (curIndex < notificationCore.Notifications.Count - 1)
            {
                curIndex++;
            }
            UpdateView();
        }

        private void setRead(int index)
        {
            if (!notificationCore.Notifications[index].IsRead)
            {
                notificationCore.Notifications[index].IsRead = true;
            }
        }
		public void PreviousMessage()
		{
			this.setRead(this.curIndex);
			if (this.curIndex > 0)
			{
				this.curIndex--;
			}
			this.UpdateView();
		}
		public void Close()
		{
            this.setRead(this.curIndex);
			this.Hide();
		}
		public void Hide()
		{
			if (!this.popUpView.InvokeRequired)
			{
				this.popUpView.Hide();
				// The timer only runs when auto-hide is on, because Show started it under the same
				// condition.
				if (this.popUpView.EnableAutoHide)
				{
					this.popUpView.Timer.Stop();
				}
				// Purge runs before the tray update, so the tray visibility is worked out from the
				// list as it is after the purge.
				this.notificationCore.Purge();
				this.curIndex = 0;
                this.updateTray();
			}
			else
			{
				this.popUpView.Invoke(new MethodInvoker(this.Hide));
			}
		}

        private void updateTray()
        {
            // The event has no subscribers until the main controller attaches, so it is checked
            // for null.
            if (TrayChange != null)
            {
                TrayChange();
            }
        }
		public void Show()
		{
			if (!this.popUpView.InvokeRequired)
			{
				this.genPopupLocationEx();
				this.UpdateView();
				// The timer is started before ShowDialog because ShowDialog blocks until the popup
				// closes.
				if (this.popUpView.EnableAutoHide)
				{
					this.popUpView.Timer.Start();
				}
				// While the popup is already open, Show only moves it and refreshes its content.
				if (!this.popUpView.Visible)
				{
					this.popUpView.ShowDialog();
				}
			}
			else
			{
				this.popUpView.Invoke(new MethodInvoker(this.Show));
			}
		}
		private void genPopupLocationEx()
		{
			if (!this.popUpView.InvokeRequired)
			{
				// Shell_TrayWnd is the Windows taskbar's window class; its rectangle tells which
				// screen edge it sits on.
				IntPtr taskbar = Win32Lib.FindWindow("Shell_TrayWnd", "");
				RECT taskbarRect;
				Win32Lib.GetWindowRect(taskbar, out taskbarRect);
				Rectangle workingArea = Screen.GetWorkingArea(default(Rectangle));
				int taskbarWidth = taskbarRect.right - taskbarRect.left;
				int taskbarHeight = taskbarRect.bottom - taskbarRect.top;
				int x;
				int y;
				// A taskbar wider than it is tall lies along the top or bottom. Example: a
				// 1920x1080 working area, a taskbar rectangle (0,1040)-(1920,1080) and a 300x150
				// popup give x 1620, bottom edge, y 1040-150 = 890.
				if (taskbarWidth > taskbarHeight)
				{
					x = workingArea.Width - this.popUpView.Width;
					if (taskbarRect.top <= 0)
					{
						this.popUpView.Edge = ABEdge.ABE_TOP;
						y = taskbarRect.bottom;
					}
					else
					{
						this.popUpView.Edge = ABEdge.ABE_BOTTOM;
						y = taskbarRect.top - this.popUpView.Height;
					}
				}
				else
				{
					y = workingArea.Height - this.popUpView.Height;
					if (taskbarRect.left <= 0)
					{
						this.popUpView.Edge = ABEdge.ABE_LEFT;
						x = taskbarRect.right;
					}
					else
					{
						this.popUpView.Edge = ABEdge.ABE_RIGHT;
						x = taskbarRect.left - this.popUpView.Width;
					}
				}
				this.popUpView.Location = new Point(x, y);
			}
			else
			{
				this.popUpView.Invoke(new MethodInvoker(this.genPopupLocationEx));
			}
		}
		public void AttachCore(NotificationCore core)
		{
			this.notificationCore = core;
		}
		/// <summary>
		/// Unlike Close, a timer hide does not mark the current notice read.
		/// </summary>
		public void AutoCloseTick()
		{
			this.Hide();
		}
		public void MessageClick()
		{
			this.setRead(this.curIndex);
			NotificationMessage notificationMessage = this.notificationCore.Notifications[this.curIndex];
			// The program is started with the notice's Argument only when a path is set; the popup
			// hides either way.
			if (notificationMessage.AppPath != string.Empty)
			{
				ProcessParam processParam = default(ProcessParam);
				processParam.FileName = notificationMessage.AppPath;
				processParam.Arguments = notificationMessage.Argument;
				this.processCtrl.ExecuteProcess(ProcessRunType.Normal, processParam);
			}
			this.Hide();
		}
        public delegate void TrayStateChangeHandler();
    }
}
