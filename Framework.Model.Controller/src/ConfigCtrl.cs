/*
 * Exposes configuration write, existence check and removal as a remotable object, passing each
 * call and its arguments straight to Utility_Config_Lib with no checks of its own.
 */
using System;
using System.Collections.Generic;
using Framework.Model.ControllerInterface;
using Framework.Library;
using Framework.Utility.CommonFunctions;
using Framework.Library.Enum;

namespace Framework.Model.Controller
{
    public class ConfigCtrl : MarshalByRefObject, IConfigCtrl
    {
        public void Write(string eAPName, SettingScope GlobalSetting, string VariableName, string VariableValue, System.Collections.ArrayList aryParams)
        {
            Utility_Config_Lib.Write(eAPName, GlobalSetting, VariableName, VariableValue, aryParams);
        }

        public bool Exist(string eAPName, SettingScope GlobalSetting, string VariableName)
        {
            return Utility_Config_Lib.Exist(eAPName, GlobalSetting, VariableName);
        }

        public void Remove(string eAPName, SettingScope GlobalSetting, string VariableName)
        {
            Utility_Config_Lib.Remove(eAPName, GlobalSetting, VariableName);
        }

        /// <summary>
        /// Setting a zero initial lease time while the lease is still in its Initial state makes
        /// the remoting lease never expire, so the object stays reachable for as long as the host
        /// process runs.
        /// </summary>
        public override object InitializeLifetimeService()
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
