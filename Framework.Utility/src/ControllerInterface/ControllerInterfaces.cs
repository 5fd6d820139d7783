/*
 * Declares the contracts of the framework service's controllers and the callback delegates their
 * events use. Clients reach an implementation through ServiceChannel.Connect, which looks it up
 * under the interface's own name, so renaming an interface changes the URI it is served under. The
 * events cross the IPC channel into the subscriber's process, which must have registered its
 * callback channel first, as Notification does.
 */
using System;
using System.Collections;
using System.IO;
using Microsoft.Win32;
using Framework.Library.Enum;
using Framework.Library.Struct;

namespace Framework.Model.ControllerInterface
{
    /// <summary>
    /// Notification forwards every argument except sender and passes id on as its session id.
    /// </summary>
    public delegate void NotifyArrivedEventHandler(object sender, uint id, string message, string iconPath, string fileName, string workingDirectory, string arguments, int severity);
    public delegate void OnServiceStopEventHandler();
    public delegate void OnOBRPushedEventHandler();

    /// <summary>
    /// The tests' fixture calls Exist on this interface to find out whether the service is serving
    /// yet.
    /// </summary>
    public interface IConfigCtrl
    {
        void Write(string eAPName, SettingScope GlobalSetting, string VariableName, string VariableValue, ArrayList aryParams);
        bool Exist(string eAPName, SettingScope GlobalSetting, string VariableName);
        void Remove(string eAPName, SettingScope GlobalSetting, string VariableName);
    }

    public interface IFileAccessCtrl
    {
        StreamWriter CreateText(string path);
        FileStream Open(string path, FileMode mode, FileAccess access, FileShare share);
        FileStream OpenRead(string path);
        StreamReader OpenText(string path);
        FileStream OpenWrite(string path);
        bool DeleteFile(string path);
        bool DeleteDIR(string path, bool recursive);
        bool SetHiddenPartPassHint(string szPass, string szHint);
        bool UnMountHiddenPartition(string m_szTmpHid);
    }

    /// <summary>
    /// Matches the static methods of Utility_Process_Lib one for one.
    /// </summary>
    public interface IProcessCtrl
    {
        void ExecuteProcess(ProcessRunType RunType, ProcessParam startInfo);
        void KillProcess(string ProcessName);
    }

    /// <summary>
    /// Matches the instance methods of Utility_Registry_Lib, whose OpenSubKey gives null for a
    /// missing key.
    /// </summary>
    public interface IRegistryAccessCtrl
    {
        RegistryKey OpenSubKey(RegistryRoot regRoot, string name, bool writeable);
        RegistryKey CreateSubKey(RegistryRoot regRoot, string subkey);
    }

    public interface INotificationCtrl
    {
        /// <summary>
        /// The click action is given either as a command string or as a ProcessParam that carries a
        /// file name, arguments and a working folder.
        /// </summary>
        void SetNotification(string Message, string IconPath, string ClickAction, NotifySeverity Severity);
        void SetNotification(string Message, string IconPath, ProcessParam ClickAction, NotifySeverity Severity);
        event NotifyArrivedEventHandler OnNotifyArrivedEvent;
        event OnServiceStopEventHandler OnServiceStop;
        void ServiceStop();
        void LaunchNotificationCenter();
    }

    public interface IINT15Ctrl
    {
        event OnOBRPushedEventHandler OnOBRPushed;
        void OBRPushed();
        bool GetInt15Instance();
        IntPtr GetSerPortState(int indOfSerPort);
        IntPtr GetParPortState(int indOfParPort);
        bool EnDisablePassword(bool bEnable, PasswordType PasswordType);
        bool CheckPasswordExistence(PasswordType PasswordType);
        bool SetPassword(PasswordType PasswordType, string strPassword);
        bool CheckPassword(PasswordType PasswordType, string strPassword);
        bool RemoveBIOSPassword(PasswordType PasswordType);
        int[] GetBootSequence();
        bool SetBootSequence(int[] aryBootSequence);
        string GetAssetTag();
        bool SetAssetTag(string AssetTag);
        bool GetFastBootStatus();
        bool SetFastBootStatus(bool FastBootStatus);
        bool GetD2DEnableStatus();
        bool EnableOBREvent(bool bEnable);
    }
}
