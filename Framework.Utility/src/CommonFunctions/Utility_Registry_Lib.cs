/*
 * Maps a RegistryRoot value to one of the static Registry base keys and opens or creates subkeys
 * under it, so callers choose a hive by enum value rather than by RegistryKey.
 */
using Microsoft.Win32;
using Framework.Library.Enum;

namespace Framework.Utility.CommonFunctions
{
    /// <summary>
    /// Registry keys under the root that RegistryRoot names.
    /// </summary>
    public class Utility_Registry_Lib
    {
        public RegistryKey OpenSubKey(RegistryRoot regRoot, string name, bool writeable)
        {
            // Gives null when the subkey does not exist.
            return Root(regRoot).OpenSubKey(name, writeable);
        }

        public RegistryKey CreateSubKey(RegistryRoot regRoot, string subkey)
        {
            return Root(regRoot).CreateSubKey(subkey);
        }

        private static RegistryKey Root(RegistryRoot regRoot)
        {
            switch (regRoot)
            {
                case RegistryRoot.CLASSESROOT:
                    return Registry.ClassesRoot;
                case RegistryRoot.CURRENTCONFIG:
                    return Registry.CurrentConfig;
                case RegistryRoot.LOCALMACHINE:
                    return Registry.LocalMachine;
                // Any other value, including one that is not defined in the enum, falls to
                // HKEY_CURRENT_USER.
                default:
                    return Registry.CurrentUser;
            }
        }
    }
}
