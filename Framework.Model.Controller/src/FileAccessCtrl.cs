/*
 * Wraps file operations for remote callers, each one passed to a single Utility_File_Lib instance,
 * and adds a routine that stores a password and hint on a partition that has no drive letter.
 * SetHiddenPartPassHint finds a free drive letter and maps it to the raw partition device with
 * DefineDosDevice. It then rewrites the data file there, marks the file read-only, hidden and
 * system, and removes the mapping. Mount and unmount each try up to five times, one second apart.
 */
using System;
using System.IO;
using Framework.Model.ControllerInterface;
using Framework.Utility.CommonFunctions;
using Framework.Library;

namespace Framework.Model.Controller
{
    public class FileAccessCtrl : MarshalByRefObject, IFileAccessCtrl
    {

        Utility_File_Lib instFileLib = new Utility_File_Lib();

        public StreamWriter CreateText(string path)
            {
                return instFileLib.CreateText(path);
            }

        public FileStream Open(string path, FileMode mode, FileAccess access, FileShare share)
            {
                return instFileLib.Open(path, mode, access, share);
            }

        public FileStream OpenRead(string path)
            {
                return instFileLib.OpenRead(path);
            }

        public StreamReader OpenText(string path)
            {
                return instFileLib.OpenText(path);
            }

        public FileStream OpenWrite(string path)
            {
                return instFileLib.OpenWrite(path);
            }

        public bool DeleteFile(string path)
            {
                return instFileLib.DeleteFile(path);
            }

        public bool DeleteDIR(string path, bool recursive)
            {
                return instFileLib.DeleteDIR(path, recursive);
            }

        public bool SetHiddenPartPassHint(string szPass, string szHint)
        {
            // GetAvailableDrLetter returns an empty string when no letter from D: to Z: is free.
            string szDr = GetAvailableDrLetter();
            string szPath = szDr + "\\aimdrs.dat";

            if (!MountHiddenPartition(szDr))
                return false;

            // Attributes are reset to Normal first because an earlier run leaves this file
            // read-only, hidden and system, as set further down.
            if (File.Exists(szPath))
            {
                File.SetAttributes(szPath, FileAttributes.Normal);
                DeleteFile(szPath);
            }

            // The file is created empty and closed, then opened again with CreateText, which
            // truncates it, before the lines are written.
            StreamWriter newfile = CreateText(szPath);//create file
            newfile.Close();
            newfile = CreateText(szPath);

            // INI-style layout: a [MyData] section with PD holding the password and HT the hint,
            // one key per line.
            newfile.WriteLine("[MyData]");
            newfile.WriteLine("PD=" + szPass);
            newfile.WriteLine("HT=" + szHint);
            newfile.Close();

            File.SetAttributes(szPath, FileAttributes.ReadOnly | FileAttributes.Hidden | FileAttributes.System);

            // The result is that of the unmount; a failed mount has already returned false with
            // nothing mapped.
            return UnMountHiddenPartition(szDr);
        }

        private static bool MountHiddenPartition(string szDr)
        {
            bool bRtn = false;

            int Retry = 0;
            // At most five attempts with a one-second sleep after each failure, so about five
            // seconds in the worst case.
            while (!bRtn && Retry < 5)
            {
                // DDD_RAW_TARGET_PATH points the drive name directly at the NT device path of
                // partition 1 on disk 0, making that partition reachable as szDr.
                bRtn = Win32Lib.DefineDosDevice(Win32Lib.DDD_RAW_TARGET_PATH, szDr, @"\Device\Harddisk0\Partition1");
                if (!bRtn) System.Threading.Thread.Sleep(1000);
                Retry++;
            }

            return bRtn;
        }

        #region "Uitl Func"
        /// <summary>
        /// Bit n of the GetLogicalDrives mask is set when drive 'A'+n is in use; the scan starts at
        /// bit 3, so A: to C: are never picked. Example: mask 0b1100 (C: and D: in use) finds bit 3
        /// set and bit 4 clear, and returns "E:".
        /// </summary>
        private string GetAvailableDrLetter()
        {
            uint uintMask = Win32Lib.GetLogicalDrives();
            string strBuf = "";
            char cA = 'D';

            int iShift = 3;
            for (iShift = 3; iShift < 26; iShift++)
            {
                if (((uintMask >> iShift) & 0x01) == 0)
                {
                    strBuf = cA.ToString();
                    break;
                }
                cA++;
            }

            strBuf += ":";
            // With no free bit, strBuf would be just ":" at this point, so it is replaced by an
            // empty string.
            if (iShift >= 26) strBuf = "";
            return strBuf;
        }

        public bool UnMountHiddenPartition(string m_szTmpHid)
        {
            bool bRtn = false;

            int Retry = 0;
            // An empty drive string skips the removal loop and returns false.
            if (m_szTmpHid.Length > 0)
            {
                while (!bRtn && Retry < 5)
                {
                    // DDD_REMOVE_DEFINITION with DDD_EXACT_MATCH_ON_REMOVE removes the mapping
                    // only if it still targets this same partition device path.
                    bRtn = Win32Lib.DefineDosDevice(Win32Lib.DDD_RAW_TARGET_PATH | Win32Lib.DDD_REMOVE_DEFINITION | Win32Lib.DDD_EXACT_MATCH_ON_REMOVE, m_szTmpHid, @"\Device\Harddisk0\Partition1");
                    if (!bRtn)
                    {
                        System.Threading.Thread.Sleep(1000);
                    }
                    else
                    {
                        break;
                    }
                    Retry++;
                }
            }

            return bRtn;
        }
        #endregion

        /// <summary>
        /// Same never-expiring lease as the other controllers.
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
