/*
 * Static helpers shared across the application: settings read through ETFRegistryConfig.HKLM, an
 * administrator test over the process token, a battery-count test built on DeviceClass,
 * single-instance detection with named mutexes and window activation, a Windows version test, a
 * vertical window slide and path lookups. Several members keep their first result in static
 * fields: the battery count, the browser path, the public folder and the log folder, plus the OS
 * flag once it is true. Later calls return the stored value. IsRunning and SingleInstance both
 * write the static mutex field, so each call replaces the Mutex reference the previous one stored.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Security.Principal;
using System.Threading;
using System.Globalization;
using Microsoft.Win32;
using System.ServiceProcess;
using System.Management;
using Framework.Library.Struct;
using Framework.Library.Enum;

namespace Framework.Library
{
    public class Helper
    {
        #region Machine Type
        /// <summary>
        /// Maps the boolean registry flag to the int value of one of two GlobalSpace.MachineType
        /// members.
        /// </summary>
        public static int MachineTypeValue
        {
            get
            {
                if (ETFRegistryConfig.HKLM.Alririo == true)
                    return (int)GlobalSpace.MachineType.Alririo;
                else
                    return (int)GlobalSpace.MachineType.Pelravo;
            }
        }

        #endregion

        #region Applearance
        public static int AppearanceChangeValue
        {
            get
            {
                return ETFRegistryConfig.HKLM.AppearanceChange;
            }
        }
        #endregion

        #region BaseFolder
        public static string BaseFolder
        {
            get
            {
                return ETFRegistryConfig.HKLM.BaseFolder;
            }
        }
        #endregion

        #region IsAdmin
        /// <summary>
        /// This method is to verify the user is administrator or not.
        /// </summary>
        /// <returns>Return the value to verify the user is administrator or not.</returns>
        public static bool IsAdmin
        {
            get
            {
                // This changes the principal policy for the whole application domain, not just for
                // this check.
                AppDomain.CurrentDomain.SetPrincipalPolicy(PrincipalPolicy.WindowsPrincipal);
                using (WindowsIdentity identity = WindowsIdentity.GetCurrent())
                {
                    uint i = 0;
                    // The first call, with a null buffer and zero length, is a size query that
                    // writes the required byte count into i. The buffer is then allocated with
                    // that size.
                    Win32Lib.GetTokenInformation(identity.Token, TOKEN_INFORMATION_CLASS.TokenGroup, IntPtr.Zero, i, out i);
                    IntPtr pTokenInformation = Marshal.AllocHGlobal((int)i);
                    SID_IDENTIFIER_AUTHORITY pIdentifierAuthority = new SID_IDENTIFIER_AUTHORITY();
                    pIdentifierAuthority.value = new byte[6];
                    // The identifier authority is a six-byte big-endian value, so only the last
                    // byte is set.
                    pIdentifierAuthority.value[5] = (byte)SECURITY_PREDEFINED_IDENTIFIER_AUTHORITIES.SECURITY_NT_AUTHORITY;
                    IntPtr pSid = IntPtr.Zero;
                    // Two sub-authorities, built-in domain then admins alias, form the well-known
                    // BUILTIN\Administrators SID that each token group is compared with.
                    Win32Lib.AllocateAndInitializeSid(ref pIdentifierAuthority, 2, (int)SECURITY_RELATIVE_IDENTIFIER.SECURITY_BUILTIN_DOMAIN_RID, (int)SECURITY_BUILTIN_DOMAIN_IDENTIFIER.DOMAIN_ALIAS_RID_ADMINS, 0, 0, 0, 0, 0, 0, out pSid);
                    if (Win32Lib.IsValidSid(pSid)
                        && Win32Lib.GetTokenInformation(identity.Token, TOKEN_INFORMATION_CLASS.TokenGroup, pTokenInformation, i, out i))
                    {
                        // TOKEN_GROUPS starts with a 32-bit group count. The Groups array begins
                        // at that field's marshalled offset, which includes any alignment padding.
                        uint tokenGroupsCount = (uint)Marshal.ReadInt32(pTokenInformation);
                        IntPtr pTokenGroups = (IntPtr)(pTokenInformation.ToInt64() + Marshal.OffsetOf(typeof(TOKEN_GROUPS), "Groups").ToInt64());
                        // Steps through the array by the marshalled SID_AND_ATTRIBUTES size. Group
                        // attributes are not examined, so any entry whose SID matches counts.
                        for (uint k = 0; k < tokenGroupsCount; k++)
                        {
                            SID_AND_ATTRIBUTES attribute = (SID_AND_ATTRIBUTES)Marshal.PtrToStructure(pTokenGroups, typeof(SID_AND_ATTRIBUTES));
                            if (Win32Lib.IsValidSid(attribute.Sid) && Win32Lib.EqualSid(attribute.Sid, pSid))
                            {
                                // Both allocations are released before the early return, as they
                                // are on the false path below.
                                Win32Lib.FreeSid(pSid);
                                Marshal.FreeHGlobal(pTokenInformation);
                                return true;
                            }
                            pTokenGroups = (IntPtr)(pTokenGroups.ToInt64() + Marshal.SizeOf(typeof(SID_AND_ATTRIBUTES)));
                        }
                    }

                    Win32Lib.FreeSid(pSid);
                    Marshal.FreeHGlobal(pTokenInformation);
                    return false;
                }
            }
        }
        #endregion

        #region IsNB
        /// <summary>
        /// -1 means the batteries have not been counted yet. The count is taken once per process.
        /// </summary>
        private static int batteryNumber = -1;
        /// <summary>
        /// To judge dual battery
        /// </summary>
        public static bool IsNB
        {
            get
            {
                if (batteryNumber == -1)
                {
                    DeviceClass batteryClass = new DeviceClass(Constant.SetupAPI.BatteryGUID);
                    if (batteryClass != null && batteryClass.Devices != null)
                        batteryNumber = batteryClass.Devices.Count;
                    else
                        batteryNumber = 0;
                }
                // True only for two or more present battery-class devices: a count of 1 gives
                // false.
                return (batteryNumber > 1 ? true : false);
            }
         }
        #endregion

        #region NotificationLoc
        public static string NotificationLoc
        {
            get
            {
                return ETFRegistryConfig.HKLM.NotificationLoc;
            }
        }
        #endregion

        #region Single Instance Application detect
        /// <summary>
        /// Kept in a static field so the Mutex object stays reachable after IsSingleInstance
        /// returns.
        /// </summary>
        private static Mutex mutex1 = null;
        /// <summary>
        /// This method is to detect single application.
        /// </summary>
        /// <returns>If return TRUE, the app is single application. Else not.</returns>
        public static bool IsSingleInstance()
        {
            String appCode = "{9F568459-4663-434d-A2A5-780D81A80B50}";

            try
            {
                // Requests initial ownership of the named mutex. A creation failure is reported as
                // not single.
                mutex1 = new Mutex(true, appCode);
            }
            catch
            {
                return false;
            }

            try
            {
                // A zero timeout returns true at once when this thread owns the mutex. An
                // abandoned mutex throws, and the catch below turns that into false.
                if (mutex1.WaitOne(0, false))
                    return true;

                IntPtr hwnd = IntPtr.Zero;
                
                // IsRunning opens the same mutex name again. Because another process holds it,
                // IsRunning searches by caption alone (the class name is null), restores the
                // window it finds and returns it.
                if ((hwnd = Helper.IsRunning("Empowering Technology", appCode, null)) != IntPtr.Zero)
                {
                    // Posts the fixed message number 2309 with zero parameters to the other
                    // instance's window.
                    Win32Lib.PostMessage(hwnd, 2309u, 0, 0);
                }
               
                // False whether or not a window was found, since another instance holds the mutex.
                return false;
            }
            catch
            {
                return false;
            }
        }
        #endregion

		#region IsRunning
		private static Mutex mutex = null;
		/// <summary>
		/// Returns the existing instance's window handle. It returns IntPtr.Zero when the mutex
		/// cannot be created, when this call acquires it, or when no matching window appears.
		/// </summary>
		public static IntPtr IsRunning(string caption, string mutexName, string wndClassName)
		{
			try
			{
				mutex = new Mutex(true, mutexName);
			}
			catch(ArgumentException)
			{
				return IntPtr.Zero;
			}
			catch(ApplicationException)
			{
				return IntPtr.Zero;
			}
			catch(UnauthorizedAccessException)
			{
				return IntPtr.Zero;
			}
			catch(IOException)
			{
				return IntPtr.Zero;
			}
			// Acquiring the mutex within 1 ms means no other holder exists, so there is no window
			// to look for.
			if(mutex.WaitOne(1,false))
			{
				return IntPtr.Zero;
			}

            IntPtr hWndPtr = Win32Lib.FindWindow(wndClassName, caption);
            // One retry after a one-second sleep, which blocks the calling thread.
            if (hWndPtr == IntPtr.Zero)
            {
                Thread.Sleep(1000);
                hWndPtr = Win32Lib.FindWindow(wndClassName, caption);
            }

            if (hWndPtr != IntPtr.Zero)
            {
                Win32Lib.ShowWindow(hWndPtr, GlobalSpace.ShowWindowType.SW_RESTORE);//since caption of foreground window may be modified
                Win32Lib.SetForegroundWindow(hWndPtr);
            }

            return hWndPtr;
		}
		#endregion

        #region OS checking
        /// <summary>
        /// Only a true result is kept. While it is false, each call queries the version again.
        /// </summary>
        private static bool isOSSupported = false;
        /// <summary>
        /// This method is to detect OS platform. If platform is Vista, return TRUE. Else return FALSE.
        /// </summary>
        /// <returns>If platform is Vista, return TRUE. Else return FALSE.</returns>
        public static bool IsOSSupported()
        {
            if (!isOSSupported)
            {
                OSVERSIONINFO osvi = new OSVERSIONINFO();
                // GetVersionEx requires the size field to be set before the call.
                osvi.dwOSVersionInfoSize = Marshal.SizeOf(osvi);

                bool bIsWindowsVista;
                bool bOsVersionInfoEx = Win32Lib.GetVersionEx(ref osvi);
                // On failure the structure keeps its zeroed fields, so the check below yields
                // false and the result of this fallback stands.
                if (!bOsVersionInfoEx)
                {
                    OperatingSystem os = Environment.OSVersion;
                    if (os.Platform == PlatformID.Win32NT && os.Version.Major == 6 && os.Version.Minor == 0)
                        isOSSupported = true;
                    else
                        isOSSupported = false;
                }
                
                // Check the operating system version.
                bIsWindowsVista = ((osvi.dwPlatformId == 2L)
                         && (osvi.dwMajorVersion == 6)
                         && ((osvi.dwMinorVersion == 0))
                         );
                if (bIsWindowsVista)
                    isOSSupported = true;
            }
            return isOSSupported;
        }
        #endregion

        #region Alririo machine checking
        /// <summary>
        /// Uses the registry flag first. Only when its key is missing does it query WMI, and other
        /// exceptions propagate to the caller.
        /// </summary>
        public static bool IsAlririoMachine()
        {
            try
            {
                return ETFRegistryConfig.HKLM.Alririo;
            }
            catch (ETFRegistryConfig.HKLM.AlririoKeyNotExistException)
            {
                ManagementObjectSearcher mos = new ManagementObjectSearcher("Select * from Win32_ComputerSystem");
                if (mos != null)
                {
                    foreach (ManagementObject mo in mos.Get())
                    {
                        if (mo["Manufacturer"] != null)
                        {
                            string Manufacturer = mo["Manufacturer"].ToString().ToLower(CultureInfo.InvariantCulture);

                            // Decides on the first computer-system object with a Manufacturer, by
                            // searching its lowercase form for a fixed substring. With no such
                            // object the result is false.
                            return Manufacturer.IndexOf("alririo") >= 0 ? true : false;
                        }
                    }
                }
                return false;
            }
        }
        #endregion

        #region Slide windows Effect
        /// <summary>
        /// Moves the window vertically from its current top to newYPos at a fixed x, over 250 ms
        /// when showing and 300 ms when hiding.
        /// </summary>
        public static void Slide(IntPtr hwnd, bool isShown, int newXPos, int newYPos)
        {
            long ToTime;
            int duration = isShown ? 250 : 300;
            long fromTime = Win32Lib.GetTickCount();
            long endTime = fromTime + duration;
            long lastTime = -1;
            RECT r;

            Win32Lib.GetWindowRect(hwnd, out r);

            while ((ToTime = Win32Lib.GetTickCount()) < endTime)
            {
                // Moves the window only when the tick count has changed since the last step.
                if (lastTime != ToTime)
                {
                    lastTime = ToTime;
                    // Linear interpolation, multiplying before dividing in integers. Example: top
                    // 800, target 500, duration 250, elapsed 125 gives 800 - 300*125/250 = 650.
                    int Ypos = r.top - ((r.top - newYPos) * (int)(ToTime - fromTime) / duration);
                    Win32Lib.SetWindowPos(hwnd, IntPtr.Zero, newXPos, Ypos, 0, 0, GlobalSpace.SwpFlags.SWP_NOSIZE | GlobalSpace.SwpFlags.SWP_NOACTIVATE | GlobalSpace.SwpFlags.SWP_NOZORDER);
                    if (isShown)
                        Win32Lib.UpdateWindow(hwnd);
                    else
                    {
                        // While hiding, the desktop window is updated instead of the sliding one.
                        IntPtr deskWnd = Win32Lib.GetDesktopWindow();
                        Win32Lib.UpdateWindow(deskWnd);
                    }
                }
                // Sleeps a tenth of the duration, 25 or 30 ms, so about ten steps run.
                Thread.Sleep(duration / 10);
            }
            // The loop stops before elapsed time reaches the duration, so this last call puts the
            // window exactly at the target.
            Win32Lib.SetWindowPos(hwnd, IntPtr.Zero, newXPos, newYPos, 0, 0, GlobalSpace.SwpFlags.SWP_NOSIZE | GlobalSpace.SwpFlags.SWP_NOACTIVATE | GlobalSpace.SwpFlags.SWP_NOZORDER);
            Win32Lib.UpdateWindow(hwnd);
        }
        #endregion

        #region Get Default Browser Path

        /// <summary>
        /// An empty string means no path has been stored yet. Once stored, the path is returned
        /// wrapped in quotes.
        /// </summary>
        private static string defaultBrowser = "";
        /// <summary>
        /// To  get the default browser install path
        /// </summary>
        /// <returns> If return not null , else return false</returns>
        public static string GetDefaultBrowser()
        {
            if (defaultBrowser == string.Empty)
            {
                String defaultBrowserPath = string.Format("{0}\\Internet Explorer\\iexplore.exe", Environment.ExpandEnvironmentVariables("%ProgramFiles%"));

                RegistryKey defaultBrowserKey = Registry.LocalMachine.OpenSubKey("Software\\Classes\\HTTP\\shell\\open\\command", false);
                // A missing key returns the fallback unquoted and stores nothing, so the next call
                // reads the registry again.
                if (defaultBrowserKey == null) return defaultBrowserPath;
                // Reads the key's default value, with the Internet Explorer path used when that
                // value is absent.
                object defaultBrowserObject = defaultBrowserKey.GetValue("", defaultBrowserPath);
                defaultBrowserKey.Close();

                if (defaultBrowserObject != null && defaultBrowserObject.ToString() != "")
                {
                    defaultBrowser = defaultBrowserObject.ToString();
                    int offset = defaultBrowser.LastIndexOf(".exe");
                    if (offset >= 0)
                    {
                        defaultBrowser = defaultBrowser.Substring(0, offset + 4);
                        if (defaultBrowser.IndexOf("\"") >= 0)
                        {
                            defaultBrowser = defaultBrowser.Replace("\"", "");
                        }
                    }
                }
                else
                    defaultBrowser = defaultBrowserPath;

                defaultBrowser = string.Format("\"{0}\"", defaultBrowser);
            }
            return defaultBrowser;
        }
        #endregion

        #region SystemPublicFolder STU|IU
        private static string systemPublicFolder = "";
        public static string SystemPublicFolder()
        {
            if (systemPublicFolder == string.Empty)
            {
                // ExpandEnvironmentVariables leaves "%PUBLIC%" unchanged when that variable is
                // undefined.
                systemPublicFolder = Environment.ExpandEnvironmentVariables("%PUBLIC%");
            }
            return systemPublicFolder;
        }
        #endregion

        #region Path for Log

        private static string logFolderPath = "";

        /// <summary>
        /// To get the log folder path under the public documents folder
        /// </summary>
        public static string LogFolderPath
        {
            get
            {
                if (logFolderPath == string.Empty)
                {
                    // Ends with a backslash so that callers can append file names directly.
                    logFolderPath = Helper.SystemPublicFolder() + "\\Documents\\Log\\";
                }

                return logFolderPath;
            }
        }
        #endregion

        #region Check Opposition

        public static bool CheckOpposition()
        {
            return ETFRegistryConfig.HKLM.Opposition;
        }
        #endregion

        #region Check Computer Type

        public static ComputerType CheckComputerType()
        {
            return ETFRegistryConfig.HKLM.MachineType;
        }
        #endregion

        #region SingleInstance
        /// <summary>
        /// Same pattern as IsSingleInstance, but with caller-supplied names. It shares the static
        /// mutex with IsRunning and restores the existing window instead of posting a message. It
        /// returns true only when this call obtains the mutex.
        /// </summary>
        public static bool SingleInstance(string caption, string mutexName, string wndClassName)
        {
            try
            {
                mutex = new Mutex(true, mutexName);
            }
            catch
            {
                return false;
            }

            if (mutex.WaitOne(0, false))
            {
                return true;
            }

            IntPtr hWndPtr = Win32Lib.FindWindow(wndClassName, caption);
            if (hWndPtr != IntPtr.Zero)
            {
                Win32Lib.ShowWindow(hWndPtr, GlobalSpace.ShowWindowType.SW_RESTORE);//since caption of foreground window may be modified
                Win32Lib.SetForegroundWindow(hWndPtr);
            }

            return false;
        }
        #endregion
    }
}
