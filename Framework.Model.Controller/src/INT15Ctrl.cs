/*
 * Reads and changes firmware settings through methods of a WMI object in root\WMI: passwords, boot
 * order, asset tag, fast boot, a status flag and an event switch. GetInt15Instance has to run
 * first. It finds the SystemSetting instance named ACPI\PNP0C14\0_0, stores it in the static
 * tempInstance that the other methods call into, and records in the registry whether it was found.
 * Each call fills inParams from GetMethodParameters, runs InvokeMethod and reads uErrorCode or
 * another out field. inParams and outParams are instance fields shared by all these methods. OBR
 * notifications fan out asynchronously to subscribers.
 */
using System;
using System.Security.Permissions;
using System.Security.Principal;
using Microsoft.Win32;
using System.Management;//" System.Management.dll"
using System.Runtime.InteropServices;
using Framework.Model.ControllerInterface;
using Framework.Library;
using Framework.Library.Enum;
using Framework.Library.Struct;

namespace Framework.Model.Controller
{
    public class INT15Ctrl : MarshalByRefObject, IINT15Ctrl
    {
        /// <summary>
        /// Hold the input and output of the most recent WMI call; each method overwrites them
        /// before reading.
        /// </summary>
        ManagementBaseObject inParams = null;
        ManagementBaseObject outParams = null;
        InvokeMethodOptions invokeOptions = new InvokeMethodOptions();
        /// <summary>
        /// Static, so the instance found by GetInt15Instance serves every INT15Ctrl object; before
        /// that it has no path set.
        /// </summary>
        public static ManagementObject tempInstance = new ManagementObject();

        public INT15Ctrl()
        {

        }

        public delegate void LocalOBRPushedHandler();

        /// <summary>
        /// Maps a character to its OEM scan code; the low word of the result is the scan code and
        /// the high word the shift state.
        /// </summary>
        [DllImport("user32.dll")]
        private static extern uint OemKeyScan(UInt16 wOemChar);

        private OnOBRPushedEventHandler m_OnOBRPushed;
        /// <summary>
        /// Add and remove are serialized with lock(this) so concurrent subscriptions don't lose
        /// handlers.
        /// </summary>
        public event OnOBRPushedEventHandler OnOBRPushed
        {
            add
            {
                lock (this)
                {
                    this.m_OnOBRPushed += value;
                }
            }
            remove
            {
                lock (this)
                {
                    this.m_OnOBRPushed -= value;
                }
            }
        }

        /// <summary>
        /// Looping over an invocation-list snapshot lets a handler be removed mid-loop; each
        /// handler runs asynchronously through BeginInvoke, and one whose BeginInvoke throws is
        /// unsubscribed.
        /// </summary>
        public void OBRPushed()
        {
            if (this.m_OnOBRPushed != null)
            {
                foreach (OnOBRPushedEventHandler handler in this.m_OnOBRPushed.GetInvocationList())
                {
                    try
                    {
                        handler.BeginInvoke(null, null);
                    }
                    catch
                    {
                        // remove dead destinations in processing the target notify
                        this.OnOBRPushed -= handler;
                    }
                }
            }
        }

        /// <summary>
        /// Returns true and keeps the matching object in tempInstance when found, writing
        /// Int15UserWMI = UseWMI under the framework's HKLM key; otherwise it writes UseDriver and
        /// returns false.
        /// </summary>
        public bool GetInt15Instance()
        {

            RegistryKey InstanceKey = Registry.LocalMachine.OpenSubKey("Software\\Alririo\\Empowering Technology 3.0\\Framework", true);
            try
            {
                ConnectionOptions options = new ConnectionOptions();
                // WMI calls run under the caller's identity with its privileges enabled.
                options.Impersonation = ImpersonationLevel.Impersonate;
                options.EnablePrivileges = true;
                ManagementScope msc = new ManagementScope("\\root\\WMI", options); //Management scope for WMI
                msc.Connect();

                // Every SystemSetting instance is scanned; ToUpper makes the InstanceName match
                // case-insensitive.
                WqlObjectQuery oq = new WqlObjectQuery("select * from SystemSetting");
                ManagementObjectSearcher mbs = new ManagementObjectSearcher(msc, oq);

                string strInstance = "";
                foreach (ManagementObject mo in mbs.Get())
                {
                    if (mo != null)
                    {
                        if (mo["InstanceName"] != null)
                        {
                            strInstance = mo["InstanceName"].ToString();
                            if (strInstance.ToUpper().Equals("ACPI\\PNP0C14\\0_0"))
                            {
                                INT15Ctrl.tempInstance = mo;
                                InstanceKey.SetValue("Int15UserWMI", IsInt15UseWMI.UseWMI);
                                InstanceKey.Close();
                                mbs.Dispose();
                                return true;
                            }
                        }
                    }
                }
                mbs.Dispose();
                InstanceKey.Close();
                // The key was closed just above, so it is reopened to record the UseDriver
                // fallback.
                InstanceKey = Registry.LocalMachine.OpenSubKey("Software\\Alririo\\Empowering Technology 3.0\\Framework", true);
                InstanceKey.SetValue("Int15UserWMI", IsInt15UseWMI.UseDriver);
                InstanceKey.Close();
                return false;
            }
            catch
            {
                // Any exception from Connect, the query or the registry ends here. The
                // null-conditional calls cope with a missing key, and the method returns false,
                // recording UseDriver where the key can be opened.
                InstanceKey?.Close();
                InstanceKey = Registry.LocalMachine.OpenSubKey("Software\\Alririo\\Empowering Technology 3.0\\Framework", true);
                InstanceKey?.SetValue("Int15UserWMI", IsInt15UseWMI.UseDriver);
                InstanceKey?.Close();
                return false;
            }

        }

        /// <summary>
        /// Returns IntPtr.Zero for every index; no WMI call is made.
        /// </summary>
        public IntPtr GetSerPortState(int indOfSerPort)
        {
            return IntPtr.Zero;
        }

        public IntPtr GetParPortState(int indOfParPort)
        {
            return IntPtr.Zero;
        }

        /// <summary>
        /// Always returns false without calling the firmware.
        /// </summary>
        public bool EnDisablePassword(bool bEnable, PasswordType PasswordType)
        {
            return false;
        }

        /// <summary>
        /// Sends uSupervisor 1 for a supervisor password and 0 otherwise. The result is true only
        /// when uErrorCode is 0 and uExist is 1, so an error reads as no password.
        /// </summary>
        public bool CheckPasswordExistence(PasswordType PasswordType)
        {
            Boolean bResult = false;

            inParams = tempInstance.GetMethodParameters("IsPasswordExist");
            if (PasswordType == PasswordType.Supervisor)
            {
                inParams.SetPropertyValue("uSupervisor", 0x1u);
            }
            else
            {
                inParams.SetPropertyValue("uSupervisor", 0x0u);
            }
            outParams = tempInstance.InvokeMethod("IsPasswordExist", inParams, invokeOptions);

            if (Convert.ToInt32(outParams["uErrorCode"].ToString()) == 0)
            {
                if (Convert.ToInt32(outParams["uExist"].ToString()) == 1)
                {
                    bResult = true;
                }
            }

            return bResult;
        }

        /// <summary>
        /// The password is sent as 32 UInt32 slots of OEM scan codes, not as text: characters past
        /// 32 are dropped and unused slots stay zero. Example: "ab" gives uPasswordLen 2, slots 0
        /// and 1 hold the scan codes of 'a' and 'b', and slots 2 to 31 are zero.
        /// </summary>
        public bool SetPassword(PasswordType PasswordType, string strPassword)
        {
            int iPassWordLen = 0;
            char[] passwordch = new char[32];
            UInt32[] setPass = new UInt32[32];

            iPassWordLen = strPassword.ToCharArray().Length;
            if (iPassWordLen > 32)
            {
                iPassWordLen = 32;
            }
            passwordch = strPassword.ToCharArray();

            inParams = tempInstance.GetMethodParameters("SetPassword");
            if (PasswordType == PasswordType.Supervisor)
            {
                inParams.SetPropertyValue("uSupervisor", 0x1u);
            }
            else
            {
                inParams.SetPropertyValue("uSupervisor", 0x0u);
            }
            // Length is taken after the cap, so it never exceeds 32 even when more characters were
            // supplied.
            inParams.SetPropertyValue("uPasswordLen", iPassWordLen);
            for (int i = 0; i < 32; i++)
            {
                if (i < iPassWordLen)
                {
                    setPass[i] = OemKeyScan(Convert.ToUInt16(passwordch[i]));
                }
                else
                {
                    setPass[i] = 0x0;
                }
            }
            inParams.SetPropertyValue("szPassword", setPass);

            outParams = tempInstance.InvokeMethod("SetPassword", inParams, invokeOptions);
            if (Convert.ToInt32(outParams["uErrorCode"].ToString()) == 0)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Uses the same scan-code encoding as SetPassword; success is read from uCheckResult being
        /// 0, and uErrorCode is not consulted.
        /// </summary>
        public bool CheckPassword(PasswordType PasswordType, string strPassword)
        {
            int iPassWordLen = 0;
            char[] passwordch = new char[32];
            UInt32[] setPass = new UInt32[32];

            iPassWordLen = strPassword.ToCharArray().Length;
            if (iPassWordLen > 32)
            {
                iPassWordLen = 32;
            }
            passwordch = strPassword.ToCharArray();
            inParams = tempInstance.GetMethodParameters("CheckPassword");
            if (PasswordType == PasswordType.Supervisor)
            {
                inParams.SetPropertyValue("uSupervisor", 0x1u);  //0x1 Supper, 0x0 Normal
            }
            else
            {
                inParams.SetPropertyValue("uSupervisor", 0x0u);
            }
            inParams.SetPropertyValue("uPasswordLen", iPassWordLen);
            for (int i = 0; i < 32; i++)
            {
                if (i < iPassWordLen)
                {
                    setPass[i] = OemKeyScan(Convert.ToUInt16(passwordch[i]));
                }
                else
                {
                    setPass[i] = 0x0;
                }
            }
            inParams.SetPropertyValue("szPassword", setPass);
            outParams = tempInstance.InvokeMethod("CheckPassword", inParams, invokeOptions);
            if (Convert.ToInt32(outParams["uCheckResult"].ToString()) == 0x0)
            {
                return true;
            }
            else
            {
                return false;
            }
        }


        /// <summary>
        /// Clears a password by calling SetPassword with length 0 and all 32 slots zero.
        /// </summary>
        public bool RemoveBIOSPassword(PasswordType PasswordType)
        {
            UInt32[] setPass = new UInt32[32];

            inParams = tempInstance.GetMethodParameters("SetPassword");
            if (PasswordType == PasswordType.Supervisor)
            {
                inParams.SetPropertyValue("uSupervisor", 0x1u);
            }
            else
            {
                inParams.SetPropertyValue("uSupervisor", 0x0u);
            }
            inParams.SetPropertyValue("uPasswordLen", 0);
            for (int i = 0; i < 32; i++)
            {
                setPass[i] = 0x0;
            }
            inParams.SetPropertyValue("szPassword", setPass);
            outParams = tempInstance.InvokeMethod("SetPassword", inParams, invokeOptions);
            if (Convert.ToInt32(outParams["uErrorCode"].ToString()) == 0)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// uBootSequence comes back as bytes in which 0xFF ends the list, and the first loop counts
        /// the entries before it to size the result. Example: {2,0,1,0xFF,...} yields {2,0,1}. On a
        /// nonzero uErrorCode the array keeps that size, but every entry stays 0.
        /// </summary>
        public int[] GetBootSequence()
        {
            Int32 iCountSqu = 0;

            inParams = tempInstance.GetMethodParameters("GetBootSequence");
            outParams = tempInstance.InvokeMethod("GetBootSequence", inParams, invokeOptions);
            int[] Sqe;
            byte[] getSqe = (byte[])outParams["uBootSequence"];//byte[16]
            for (int i = 0; i < getSqe.Length; i++)
            {
                if (getSqe[i] == 0xFF)
                {
                    // Setting i to Length ends the loop at the first terminator.
                    i = getSqe.Length;
                }
                else
                    iCountSqu++;
            }
            Sqe = new int[iCountSqu];
            if (Convert.ToInt32(outParams["uErrorCode"].ToString()) == 0)
            {
                byte[] SequenceBoot = (byte[])outParams["uBootSequence"];
                for (int i = 0; i < SequenceBoot.Length; i++)
                {
                    if (SequenceBoot[i] == 0xFF)
                    {
                        return Sqe;
                    }
                    Sqe[i] = SequenceBoot[i];
                }
            }
            return Sqe;
        }

        /// <summary>
        /// Copies the caller's list into a 16-entry array and writes 0xFF after the last entry when
        /// there is room. A full 16-entry list gets no terminator, and more than 16 entries makes
        /// the copy throw IndexOutOfRangeException.
        /// </summary>
        public bool SetBootSequence(int[] aryBootSequence)
        {
            inParams = tempInstance.GetMethodParameters("SetBootSequence");
            int[] setBootSqe = new int[16];

            for (int i = 0; i < aryBootSequence.Length; i++)
            {
                setBootSqe[i] = aryBootSequence[i];
            }
            if (aryBootSequence.Length < 16)
                setBootSqe[aryBootSequence.Length] = 0xFF;
            inParams.SetPropertyValue("uBootSequence", setBootSqe);
            outParams = tempInstance.InvokeMethod("SetBootSequence", inParams, invokeOptions);
            if (Convert.ToInt32(outParams["uErrorCode"].ToString()) == 0)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Returns null on a nonzero uErrorCode or when szAssetTag is null.
        /// </summary>
        public string GetAssetTag()
        {
            inParams = tempInstance.GetMethodParameters("GetAssetTag");
            outParams = tempInstance.InvokeMethod("GetAssetTag", inParams, invokeOptions);
            if (Convert.ToInt32(outParams["uErrorCode"].ToString()) == 0)
            {
                if (outParams["szAssetTag"] != null)
                {
                    return (string)outParams["szAssetTag"];
                }
                else
                {
                    return null;
                }
            }
            else
                return null;
        }

        public bool SetAssetTag(string AssetTag)
        {
            inParams = tempInstance.GetMethodParameters("SetAssetTag");
            inParams.SetPropertyValue("szAssetTag", AssetTag);
            outParams = tempInstance.InvokeMethod("SetAssetTag", inParams, invokeOptions);
            if (Convert.ToInt32(outParams["uErrorCode"].ToString()) == 0)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Any nonzero uBootFlag counts as enabled; uErrorCode is not read here.
        /// </summary>
        public bool GetFastBootStatus()
        {
            inParams = tempInstance.GetMethodParameters("GetFastBoot");
            outParams = tempInstance.InvokeMethod("GetFastBoot", inParams, invokeOptions);
           
            if (Convert.ToInt32(outParams["uBootFlag"].ToString()) == 0)
            {
                return false;
            }
            else
            {
                return true;
            }
        }

        public bool SetFastBootStatus(bool FastBootStatus)
        {
            inParams = tempInstance.GetMethodParameters("SetFastBoot");
            if (FastBootStatus)
            {
                inParams.SetPropertyValue("uFastBootFlag", 1u);
            }
            else
            {
                inParams.SetPropertyValue("uFastBootFlag", 0u);
            }

            outParams = tempInstance.InvokeMethod("SetFastBoot", inParams, invokeOptions);
            
            // The string comparison with "0" accepts the same single success value as the
            // Convert.ToInt32 checks elsewhere.
            if (outParams["uErrorCode"].ToString().Equals("0"))
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// True only when the call succeeds and uStatus is nonzero.
        /// </summary>
        public bool GetD2DEnableStatus()
        {
            inParams = tempInstance.GetMethodParameters("GetD2DStatus");
            outParams = tempInstance.InvokeMethod("GetD2DStatus", inParams, invokeOptions);
            if (outParams["uErrorCode"].ToString().Equals("0"))
            {
                if (outParams["uStatus"].ToString().Equals("0"))
                {
                    return false;
                }
                else
                {
                    return true;
                }

            }
            else
            {
                return false; //@ Driver unexist or unavaliable, treat as non-exist.
            }
        }

        /// <summary>
        /// Sends uEnable 1 to turn OBR event reporting on and 0 to turn it off; true when
        /// uErrorCode is 0.
        /// </summary>
        public bool EnableOBREvent(bool bEnable)
        {
            inParams = tempInstance.GetMethodParameters("EnableOBREvent");
            if (bEnable)
            {
                inParams.SetPropertyValue("uEnable", 0x1u);
            }
            else
            {
                inParams.SetPropertyValue("uEnable", 0x0u);
            }
            outParams = tempInstance.InvokeMethod("EnableOBREvent", inParams, invokeOptions);
            if (outParams["uErrorCode"].ToString().Equals("0"))
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Zero initial lease time keeps this remoted object alive without renewal.
        /// </summary>
        public override Object InitializeLifetimeService()
        {
            System.Runtime.Remoting.Lifetime.ILease lease =
                (System.Runtime.Remoting.Lifetime.ILease)base.InitializeLifetimeService();

            if (lease.CurrentState == System.Runtime.Remoting.Lifetime.LeaseState.Initial)
            {
                lease.InitialLeaseTime = System.TimeSpan.Zero;
            }
            return lease;
        }

    }
}
