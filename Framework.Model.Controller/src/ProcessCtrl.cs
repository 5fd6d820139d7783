/*
 * Remotable wrapper that forwards process start and kill requests to Utility_Process_Lib
 * unchanged; NotificationCtrl uses ExecuteProcess to start its notification center as the current
 * user.
 */
using System;
using System.Security.Principal;

using Framework.Model.ControllerInterface;
using Framework.Utility.CommonFunctions;
using Framework.Library.Struct;
using Framework.Library.Enum;

namespace Framework.Model.Controller
{
    public class ProcessCtrl : MarshalByRefObject, IProcessCtrl
    {

        public void ExecuteProcess(ProcessRunType RunType, ProcessParam startInfo)
        {
            Utility_Process_Lib.ExecuteProcess(RunType, startInfo);
        }

        public void KillProcess(string ProcessName)
        {
            Utility_Process_Lib.KillProcess(ProcessName);
        }

        /// <summary>
        /// Zero initial lease time keeps this remoted object alive without lease renewal.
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
