using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using Framework.Library.Enum;
using Framework.Library.Struct;

namespace Framework.Utility.CommonFunctions
{
    /// <summary>
    /// Starts and ends programs on behalf of the framework's callers.
    /// </summary>
    public class Utility_Process_Lib
    {
        /// <summary>
        /// Starts the program with its arguments in its working folder, where a relative file name
        /// is looked for. The run type names whose rights the program gets; the framework runs in
        /// the user's own session here, so each type starts it the same way. A program that
        /// cannot be started is passed over.
        /// </summary>
        public static void ExecuteProcess(ProcessRunType RunType, ProcessParam startInfo)
        {
            ProcessStartInfo info = new ProcessStartInfo(startInfo.FileName, startInfo.Arguments ?? string.Empty);
            info.UseShellExecute = false;
            if (!string.IsNullOrEmpty(startInfo.WorkingDirectory))
            {
                info.WorkingDirectory = startInfo.WorkingDirectory;
                if (!Path.IsPathRooted(startInfo.FileName))
                    info.FileName = Path.Combine(startInfo.WorkingDirectory, startInfo.FileName);
            }
            try
            {
                Process.Start(info);
            }
            catch (Win32Exception)
            {
            }
        }

        public static void KillProcess(string ProcessName)
        {
            foreach (Process process in Process.GetProcessesByName(ProcessName))
            {
                process.Kill();
            }
        }
    }
}
