using System;

namespace Framework.AppBar
{
    /// <summary>
    /// The program, with its arguments, of the application whose button was clicked.
    /// </summary>
    public class ProcEventArgs : EventArgs
    {
        public ProcEventArgs(string fileName, string arguments)
        {
            FileName = fileName;
            Arguments = arguments;
        }

        public string FileName { get; private set; }
        public string Arguments { get; private set; }
    }
}
