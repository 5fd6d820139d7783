/*
 * Runs as an invisible window that turns Scroll Lock into a global hotkey for starting or focusing
 * another program. Each press reaches WndProc, which reads the install folder from the registry
 * and then either starts the launcher executable or brings its existing window to the front. If a
 * handle to that window is known, it also posts a custom message to it. A power broadcast sets
 * StopeKey and starts a one-shot timer that clears it, so presses are ignored for a short while.
 * Working-set trimming runs at construction, at load and on every press.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using Microsoft.Win32;
using System.Diagnostics;
using System.IO;

namespace SysMonitor
{
	public class SysMonitorForm : System.Windows.Forms.Form
	{
#region DllImport
		[DllImport("user32.dll")]
		private static extern IntPtr FindWindow(string lpClassName, string lpWindowName);

		[DllImport("user32.dll")]
		private static extern int SetForegroundWindow(IntPtr hwnd);

		[DllImport("user32.dll")]
		private static extern bool ShowWindow(IntPtr hWnd, int nCmdShow);

		[DllImport("user32.dll")]
		private static extern bool RegisterHotKey(IntPtr hWnd, int id, int fsModifiers, int vlc);
	
		[DllImport("user32.dll")]
		private static extern bool UnregisterHotKey(IntPtr hWnd, int id);

		[DllImport("user32.dll")]
		private static extern bool PostMessage(IntPtr hWnd, uint Msg, int wParam, int lParam);

		[DllImport("kernel32.dll")]
		internal static extern bool SetProcessWorkingSetSize(IntPtr proc, IntPtr min, IntPtr max);
#endregion DllImport

		/// <summary>
		/// Hotkey id used by both RegisterHotKey and UnregisterHotKey, so the two calls must use
		/// the same value.
		/// </summary>
		private const int ScrollLockID = 6666;
		private const int ACEREKEY = 200630;

		private const int WM_POWERBROADCAST = 0x0218;
		private const int WM_USER = 0x0400;
		private const int WM_VKEKEY		= WM_USER + 0x0506;

		private const int WM_HOTKEY = 0x0312;
		private const int VK_SCROLL = 0x91;

		private const int SW_RESTORE = 9;

		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Timer timer;

		string ETFREG  = @"SOFTWARE\Alririo\Empowering Technology 3.0\Framework";
		string executableFile = @"Framework.Launcher.exe";
		IntPtr ETFHandle = IntPtr.Zero;
		
		/// <summary>
		/// Set on a power broadcast so that hotkey presses skip the launch, and cleared by the
		/// timer's tick.
		/// </summary>
		bool StopeKey = false;

		public SysMonitorForm()
		{
			InitializeComponent();
			// Registers Scroll Lock with no modifiers against this form's handle, so WM_HOTKEY
			// arrives in WndProc.
			RegisterHotKey(this.Handle, ScrollLockID, 0, VK_SCROLL);

			timer = new System.Windows.Forms.Timer();
			// With 5000 ms, presses are ignored for about five seconds after a power broadcast.
			timer.Interval = 5000;
			timer.Enabled = false;
			timer.Tick += new EventHandler(timer_Tick);

			OptMemWorkingSet();
		}

		protected override void Dispose( bool disposing )
        {
			UnregisterHotKey(this.Handle, ScrollLockID);

            if( disposing )
			{
                if (components != null) 
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }
		
		private void InitializeComponent()
		{
            this.ClientSize = new System.Drawing.Size(0, 0);
            this.ControlBox = false;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SysMonitorForm";
            this.Opacity = 0;
			this.ShowInTaskbar = false;
			this.Text = "Monitor";
			this.Closed += new EventHandler(SysMonitorForm_Closed);
        }

		[STAThread]
		static void Main() 
		{
			// The title matches the Text set in InitializeComponent, so a second copy exits
			// without creating a form.
			IntPtr mainWindow = FindWindow(null, "Monitor");
			if (mainWindow == IntPtr.Zero)
			{
				Application.Run(new SysMonitorForm());
			}
		}
		
		protected override void WndProc(ref Message m)
		{
			switch(m.Msg)
			{
			#region WM_HOTKEY
				case WM_HOTKEY:
				{
					if(StopeKey == false)
					{
						LaunchETF();
						// ETFHandle is set only when an existing window was found, so a press that
						// just started the launcher posts only if an earlier press stored a
						// handle.
						if(ETFHandle != IntPtr.Zero)
						{
							PostMessage(ETFHandle, WM_VKEKEY, ACEREKEY, 0);
						}
					}

					OptMemWorkingSet();
				}
				break;
			#endregion WM_HOTKEY

			#region WM_POWERBROADCAST
                case WM_POWERBROADCAST:
					StopeKey = true;
					timer.Enabled = true;
                    break;
            #endregion WM_POWERBROADCAST

				default:
					break;
			}
			// Every message, handled or not, still goes to the base handler.
			base.WndProc (ref m);
		}

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad (e);
			OptMemWorkingSet();
		}

		private void LaunchETF()
		{
			try
			{
				RegistryKey Key = Registry.LocalMachine.OpenSubKey(ETFREG, false);
				if(Key != null)
				{
					object baseFolder = Key.GetValue("BaseFolder", null);
					// If BaseFolder is missing or empty, the path stays empty, File.Exists returns
					// false and the "doesn't exist" message is shown.
					string executable = string.Empty;
					if(baseFolder != null && baseFolder.ToString() != string.Empty)
						executable = string.Format(@"{0}\{1}", baseFolder.ToString(), executableFile);
					
					Key.Close();
					if(File.Exists(executable))
					{
						if(FindWindow(null, "Alririo Empowering Technology") == IntPtr.Zero)
						{
							Process p = new Process();
							p.StartInfo.FileName = executable;
							p.Start();
							p.Dispose();
						}
						else
						{
							ETFHandle = FindWindow(null, "Alririo Empowering Technology");
							SetForegroundWindow(ETFHandle);							
							ShowWindow(ETFHandle, SW_RESTORE);
						}
					}
					else
						MessageBox.Show("Alririo.Empowering.Framework.Launcher.exe doesn't exist!");
				}
			}
			catch(Exception)
			{
				// Any exception, such as a failed registry read or process start, shows this
				// message.
				MessageBox.Show("Please install Empowering Technology Framework!");
			}
		}

		private void OptMemWorkingSet()
		{
			// Passing -1 for both sizes asks Windows to trim this process's working set as far as
			// it can.
			SetProcessWorkingSetSize(System.Diagnostics.Process.GetCurrentProcess().Handle, (IntPtr)(-1), (IntPtr)(-1));
		}

		private void SysMonitorForm_Closed(object sender, EventArgs e)
		{
			UnregisterHotKey(this.Handle, ScrollLockID);
		}

		private void timer_Tick(object sender, EventArgs e)
		{
			// Clears the flag and stops the timer, so each power broadcast gives one tick.
			StopeKey = false;
			timer.Enabled = false;
		}
	}
}
