/*
 * Lets remote callers open or create registry keys under a chosen root through one
 * Utility_Registry_Lib instance, returning that library's RegistryKey unchanged.
 */
using System;
using Microsoft.Win32;
using Framework.Model.ControllerInterface;
using Framework.Utility.CommonFunctions;
using Framework.Library.Struct;
using Framework.Library.Enum;

namespace Framework.Model.Controller
{
    public class RegistryAccessCtrl : MarshalByRefObject, IRegistryAccessCtrl
    {
        Utility_Registry_Lib instRegLib = new Utility_Registry_Lib();

        public RegistryKey OpenSubKey(RegistryRoot regRoot, string name, bool writeable)
        {
            return instRegLib.OpenSubKey(regRoot, name, writeable);
        }

        public RegistryKey CreateSubKey(RegistryRoot regRoot, string subkey)
        {
            return instRegLib.CreateSubKey(regRoot, subkey);
        }

        /// <summary>
        /// An initial lease time of zero means the lease never expires, so the lease manager never
        /// releases this object.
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
