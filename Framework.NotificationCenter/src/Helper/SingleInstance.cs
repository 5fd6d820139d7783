/*
 * Keeps a single copy running with a mutex named after the assembly's full name, which the first
 * process owns until Close releases it. BringToFront restores and activates an existing window
 * found by its caption.
 */
using Framework.NotificationCenter.View;
using System;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
namespace Framework.NotificationCenter.Helper
{
	internal class SingleInstance
	{
		private static Mutex mutex = null;
		public static bool IsSingleInstance()
		{
			return SingleInstance.IsSingleInstance(Assembly.GetExecutingAssembly().FullName);
		}
		public static bool IsSingleInstance(string mutexName)
		{
			bool result;
			try
			{
				// The out value is true only when this call created the mutex, so a second copy
				// gets false.
				SingleInstance.mutex = new Mutex(true, mutexName, out result);
			}
			catch (ArgumentException)
			{
				return true;
			}
			catch (ApplicationException)
			{
				return true;
			}
			catch (UnauthorizedAccessException)
			{
				return true;
			}
			catch (IOException)
			{
				return true;
			}
			return result;
		}
		public static void Close()
		{
			SingleInstance.mutex.ReleaseMutex();
			SingleInstance.mutex = null;
		}
		public static void BringToFront(string caption)
		{
			IntPtr window = NativeMethods.FindWindow(null, caption);
			NativeMethods.ShowWindow(window, NativeMethods.WM.SW_RESTORE);
			NativeMethods.SetForegroundWindow(window);
		}
	}
}
