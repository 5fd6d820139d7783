using System;

namespace Framework.Library
{
    /// <summary>
    /// A notice held by the notification service and the notification center.
    /// </summary>
    public class NotificationMessage
    {
        public NotificationMessage(uint sessionId, string message, string iconPath, string appPath, string workPath, string argument, int severity)
        {
            SessionId = sessionId;
            Message = message;
            IconPath = iconPath;
            AppPath = appPath;
            WorkPath = workPath;
            Argument = argument;
            Severity = severity;
        }

        public uint SessionId { get; private set; }
        public string Message { get; private set; }
        public string IconPath { get; private set; }
        public string AppPath { get; private set; }
        public string WorkPath { get; private set; }
        public string Argument { get; private set; }
        public int Severity { get; private set; }
        public bool IsRead { get; set; }
    }
}
