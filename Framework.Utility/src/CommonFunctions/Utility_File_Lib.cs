using System.IO;

namespace Framework.Utility.CommonFunctions
{
    /// <summary>
    /// File and folder access on behalf of the framework's callers.
    /// </summary>
    public class Utility_File_Lib
    {
        public StreamWriter CreateText(string path)
        {
            return File.CreateText(path);
        }

        public FileStream Open(string path, FileMode mode, FileAccess access, FileShare share)
        {
            return File.Open(path, mode, access, share);
        }

        public FileStream OpenRead(string path)
        {
            return File.OpenRead(path);
        }

        public StreamReader OpenText(string path)
        {
            return File.OpenText(path);
        }

        public FileStream OpenWrite(string path)
        {
            return File.OpenWrite(path);
        }

        /// <summary>
        /// Deletes the file; false when there was none.
        /// </summary>
        public bool DeleteFile(string path)
        {
            if (!File.Exists(path))
                return false;
            File.Delete(path);
            return true;
        }

        /// <summary>
        /// Deletes the folder (with its content when recursive); false when there was none.
        /// </summary>
        public bool DeleteDIR(string path, bool recursive)
        {
            if (!Directory.Exists(path))
                return false;
            Directory.Delete(path, recursive);
            return true;
        }
    }
}
