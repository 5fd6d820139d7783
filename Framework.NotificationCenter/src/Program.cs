/*
 * Sets the UI culture and runs the hidden main window only when this process holds the instance
 * mutex; a second copy exits without showing anything.
 */
using Framework.NotificationCenter.Helper;
using Framework.NotificationCenter.View;
using Framework.Utility;
using System;
using System.Windows.Forms;

namespace Framework.NotificationCenter
{
	internal static class Program
	{
		[STAThread]
		private static void Main()
		{
			// The parent culture drops the region, e.g. "de-DE" becomes "de".
			System.Threading.Thread.CurrentThread.CurrentUICulture = eAPHelper.GetCurrentUICulture().Parent;
			if (SingleInstance.IsSingleInstance())
			{
				Application.EnableVisualStyles();
				Application.SetCompatibleTextRenderingDefault(false);
				Application.Run(new NotificationMainWindow());
				// Application.Run returns once the main window closes, and the mutex is released
				// only then.
				SingleInstance.Close();
			}
		}
	}
}
