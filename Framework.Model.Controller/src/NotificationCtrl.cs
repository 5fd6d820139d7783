/*
 * Queues notification messages and delivers them on a background thread to remote subscribers,
 * starting a notification center process in the active console session when none is found. Each
 * SetNotification call stamps the message with the active console session id, appends it to a
 * locked queue, starts the dispatcher thread if needed and signals it. The dispatcher waits on an
 * AutoResetEvent, drains the queue under its lock and raises OnNotifyArrivedEvent asynchronously
 * for each message. ServiceStop informs OnServiceStop subscribers and clears the dispatch flag,
 * waking the thread so it leaves its loop.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Security.Principal;

using Framework.Model.ControllerInterface;
using Framework.Library;
using Framework.Library.Enum;
using Framework.Library.Struct;
using Framework.Utility.CommonFunctions;

using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Ipc;
using System.Runtime.Remoting.Channels.Tcp;
using System.Runtime.Serialization.Formatters;

namespace Framework.Model.Controller
{
    /// <summary>
    /// The shared NotificationCtrl lives in Nested's static readonly field, which the CLR
    /// initializes once, so no explicit locking is needed.
    /// </summary>
    public class NotificationCtrlSingleton
    {
        NotificationCtrlSingleton()
        {
        }

        public static NotificationCtrl notificationControl
        {
            get
            {
                return Nested.notification;
            }
        }

        class Nested
        {
            static internal readonly NotificationCtrl notification = new NotificationCtrl();
        }
    }

    public class NotificationCtrl : MarshalByRefObject, INotificationCtrl
    {
        public void SetNotification(string Message, string IconPath, string ClickAction, NotifySeverity Severity)
        {
            storeNotification(Message, IconPath, ClickAction, Severity);
        }

        public void SetNotification(string Message, string IconPath, ProcessParam ClickAction, NotifySeverity Severity)
        {
            storeNotification(Message, IconPath, ClickAction, Severity);
        }

        /// <summary>
        /// Guarded by notificationQueueLock: producers append, and the dispatcher delivers
        /// everything and then clears it.
        /// </summary>
        private List<NotificationMessage> notificationQueue = new List<NotificationMessage>();
        private object notificationQueueLock = new object();

        /// <summary>
        /// The dispatcher loop reads this flag without the lock; writes go through EnableDispatch
        /// under enableDispatchLock.
        /// </summary>
        private bool enableDispatch = false;
        private object enableDispatchLock = new object();

        private Thread dispatcher = null;
        /// <summary>
        /// Auto-reset: several Set calls before a wait collapse into one wake-up, which loses
        /// nothing because each wake-up drains the whole queue.
        /// </summary>
        private AutoResetEvent dispatchMutex = new AutoResetEvent(false);

        private NotifyArrivedEventHandler m_OnNotifyArrivedEvent;
        private OnServiceStopEventHandler m_OnServiceStop;

        public event NotifyArrivedEventHandler OnNotifyArrivedEvent
        {
            add
            {
                lock (this)
                {
                    m_OnNotifyArrivedEvent += value;
                }
            }
            remove
            {
                lock (this)
                {
                    m_OnNotifyArrivedEvent -= value;
                }
            }
        }

        public event OnServiceStopEventHandler OnServiceStop
        {
            add
            {
                lock (this)
                {
                    m_OnServiceStop += value;
                }
            }
            remove
            {
                lock (this)
                {
                    m_OnServiceStop -= value;
                }
            }
        }

        /// <summary>
        /// Subscribers are told first; turning dispatch off afterwards wakes the dispatcher so its
        /// loop can end.
        /// </summary>
        public void ServiceStop()
        {
            if (m_OnServiceStop != null)
            {
                foreach (OnServiceStopEventHandler handler in m_OnServiceStop.GetInvocationList())
                {
                    try
                    {
                        handler.BeginInvoke(null, null);
                    }
                    catch
                    {
                        // remove dead destinations in processing the target notify
                        OnServiceStop -= handler;
                    }
                }
            }
            EnableDispatch = false;
        }

        /// <summary>
        /// Treats the named mutex Global\NotificationCore_&lt;session id&gt; (e.g.
        /// Global\NotificationCore_1 for session 1) as the sign that a center is running. If the
        /// mutex is absent, it starts Framework.NotificationCenter.exe once as the current user and
        /// polls. With 20 retries of 600 ms it waits at most about 12 seconds and returns even if
        /// the mutex never appears.
        /// </summary>
        public void LaunchNotificationCenter()
        {
            Mutex myMutex = null;
            int retries = 20;
            int WaitMS = 600;

            bool bnotifyStart = false;

            uint sessionId = Win32Lib.WTSGetActiveConsoleSessionId();
            string notificationKey = string.Format("Global\\NotificationCore_{0}", sessionId);

            do
            {
                try
                {
                    myMutex = Mutex.OpenExisting(notificationKey);
                }
                catch (WaitHandleCannotBeOpenedException)
                {
                    if (!bnotifyStart)
                    {
                        string NotifyLocation = Helper.NotificationLoc;
                        ProcessParam startInfo = new ProcessParam();
                        startInfo.FileName = "Framework.NotificationCenter.exe";
                        startInfo.WorkingDirectory = NotifyLocation;

                        ProcessCtrl instProcess = new ProcessCtrl();
                        instProcess.ExecuteProcess(ProcessRunType.CurrentUser, startInfo);
                        bnotifyStart = true;
                    }
                    Thread.Sleep(WaitMS);
                    retries--;
                }
            } while (myMutex == null && retries > 0);
            // The handle was opened only to test existence, so it is closed at once.
            if (myMutex != null)
                myMutex.Close();
        }

        /// <summary>
        /// Setting true starts a dispatcher thread if none exists. Setting false signals
        /// dispatchMutex so a waiting thread wakes, sees the cleared flag and exits; dropping the
        /// reference lets a later true start a new thread.
        /// </summary>
        private bool EnableDispatch
        {
            get { return enableDispatch; }
            set
            {
                lock (enableDispatchLock)
                {
                    enableDispatch = value;

                    if (enableDispatch)
                    {
                        if (dispatcher == null)
                        {
                            dispatcher = new Thread(new ThreadStart(dispatchNotification));
                            dispatcher.Name = "Notification Dispatcher Thread";
                            dispatcher.Start();
                        }
                    }
                    else
                    {
                        dispatchMutex.Set();
                        dispatcher = null;
                    }
                }
            }
        }

        /// <summary>
        /// A plain string click action becomes the file name, with fixed working directory "Temp"
        /// and arguments "None".
        /// </summary>
        private void storeNotification(string message, string path, string action, NotifySeverity severity)
        {
            storeNotification(message, path, action, "Temp", "None", Convert.ToInt32(severity));
        }

        private void storeNotification(string message, string path, ProcessParam action, NotifySeverity severity)
        {
            storeNotification(message, path, action.FileName, action.WorkingDirectory, action.Arguments, Convert.ToInt32(severity));
        }

        /// <summary>
        /// The message is queued before dispatch is enabled and signalled, so the woken dispatcher
        /// finds it in the queue.
        /// </summary>
        private void storeNotification(string message, string path, string fileName, string workingDirectory, string arguments, int severity)
        {
            uint sessionID = Win32Lib.WTSGetActiveConsoleSessionId();
            NotificationMessage notification = new NotificationMessage(sessionID, message, path, fileName, workingDirectory, arguments, severity);

            lock (notificationQueueLock)
            {
                notificationQueue.Add(notification);
            }

            if (!EnableDispatch)
            {
                EnableDispatch = true;
            }
            dispatchMutex.Set();
        }

        /// <summary>
        /// Each wake-up delivers the queued messages in arrival order and then clears the queue.
        /// update runs while notificationQueueLock is held, so new notifications block until
        /// delivery, including any launch wait, has finished.
        /// </summary>
        private void dispatchNotification()
        {
            while (enableDispatch)
            {
                dispatchMutex.WaitOne();
                lock (notificationQueueLock)
                {
                    if (notificationQueue.Count > 0)
                    {
                        foreach (NotificationMessage item in notificationQueue)
                        {
                            update(item.SessionId, item.Message, item.IconPath, item.AppPath, item.WorkPath, item.Argument, item.Severity);
                        }
                        notificationQueue.Clear();
                    }
                }
            }
        }
        /// <summary>
        /// LaunchNotificationCenter runs before every delivery. Each subscriber then receives the
        /// message through BeginInvoke, and one whose BeginInvoke throws is removed.
        /// </summary>
        private void update(uint Id, string message, string iconPath, string fileName, string workingDirectory, string arguments, int severity)
        {
            LaunchNotificationCenter();

            if (m_OnNotifyArrivedEvent != null)
            {
                foreach (NotifyArrivedEventHandler handler in m_OnNotifyArrivedEvent.GetInvocationList())
                {
                    try
                    {
                        handler.BeginInvoke(this, Id, message, iconPath, fileName, workingDirectory, arguments, severity, null, null);
                    }
                    catch
                    {
                        // remove dead destinations in processing the target notify
                        OnNotifyArrivedEvent -= handler;
                    }
                }
            }
        }

        /// <summary>
        /// Same never-expiring lease as the other controllers.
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
