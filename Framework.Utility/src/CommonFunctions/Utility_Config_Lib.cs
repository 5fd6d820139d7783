using System.Collections;
using Microsoft.Win32;
using Framework.Library.Enum;

namespace Framework.Utility.CommonFunctions
{
    /// <summary>
    /// Settings of the framework's applications: values of the key
    /// Software\Alririo\Empowering Technology 3.0\&lt;application&gt; in HKLM or HKCU.
    /// </summary>
    public class Utility_Config_Lib
    {
        private const string SettingsRoot = @"Software\Alririo\Empowering Technology 3.0\";

        private static RegistryKey Hive(SettingScope scope)
        {
            return scope == SettingScope.LocalMachine ? Registry.LocalMachine : Registry.CurrentUser;
        }

        /// <summary>
        /// Writes the setting; aryParams is taken for callers that pass extra parameters and is not stored.
        /// </summary>
        public static void Write(string eAPName, SettingScope GlobalSetting, string VariableName, string VariableValue, ArrayList aryParams)
        {
            using (RegistryKey key = Hive(GlobalSetting).CreateSubKey(SettingsRoot + eAPName))
            {
                key.SetValue(VariableName, VariableValue);
            }
        }

        public static bool Exist(string eAPName, SettingScope GlobalSetting, string VariableName)
        {
            using (RegistryKey key = Hive(GlobalSetting).OpenSubKey(SettingsRoot + eAPName, false))
            {
                return key != null && key.GetValue(VariableName) != null;
            }
        }

        public static void Remove(string eAPName, SettingScope GlobalSetting, string VariableName)
        {
            using (RegistryKey key = Hive(GlobalSetting).OpenSubKey(SettingsRoot + eAPName, true))
            {
                if (key != null)
                    key.DeleteValue(VariableName, false);
            }
        }
    }
}
