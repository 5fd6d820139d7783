/*
 * Keeps an in-memory history of notifications for the console session that is active when the
 * object is built. The constructor subscribes to the Notification object's arrival and
 * service-stopped events. Arrivals for other sessions are dropped; accepted ones are inserted
 * under notificationsLock, and then NotificationArrived is raised. Readers get a snapshot through
 * Notifications, and Purge drops read messages.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Collections.Concurrent;

using Framework.Library;
using Framework.Utility;
using Framework.Utility.Library;


namespace Framework.NotificationCenter.Core
{
    // The notification core's role is to maintain a history of notifications,  
    // exposed to other components through its Notifications property
    public class NotificationCore
    {
        //
        // Define delegate and event to callout to other components
        //
        public delegate void NotificationArrivedEventHandler();

        public event NotificationArrivedEventHandler NotificationArrived;

        public delegate void ServiceStoppedEventHandler();
        public event ServiceStoppedEventHandler ServiceStopped;

		/// <summary>
		/// Guards notifications and highCount; this class changes either one only while holding it.
		/// </summary>
		private readonly object notificationsLock = new object();
		private List<NotificationMessage> notifications = new List<NotificationMessage>();
        /// <summary>
        /// Size of the block at the front of the list; messages outside that block are inserted at
        /// this index.
        /// </summary>
        private Int32 highCount = 0;
        private readonly Notification utilNotify = new Notification();
        private readonly UInt32 mySessionId = 0;
        private readonly Mutex sessionMutex = null;

        //
        // Construction
        //
        public NotificationCore()
        {
            // The mutex is created in the Global namespace so that it is visible
            // from other sessions, not only from the session it was created in.
            mySessionId = Win32Lib.WTSGetActiveConsoleSessionId();
			// Named per console session, so session 1 gives a name ending in NotificationCore_1;
			// the constructor requests initial ownership of it.
			String mutexName = String.Format("Global\\NotificationCore_{0}", mySessionId);
			sessionMutex = new Mutex(true, mutexName);

            utilNotify.NotificationArrivedEvent += new Notification.LocalNotifyArrivedHandle(utilNotify_NotificationArrivedEvent);
            utilNotify.ServiceStoppedEvent += new Notification.LocalServiceStoppedHandler(utilNotify_ServiceStoppedEvent);
        }

        #region private method
        void utilNotify_ServiceStoppedEvent()
        {
            if (ServiceStopped != null)
                ServiceStopped();
        }
        void utilNotify_NotificationArrivedEvent(UInt32 sessionId, String msg, String iconPath, String appPath, String workPath, String arg, Int32 severity)
        {
			if (mySessionId != sessionId)
                return;

			NotificationMessage m = new NotificationMessage(sessionId, msg, iconPath, appPath, workPath, arg, severity);
            lock (notificationsLock)
            {
                // Insert high priority messages at the front, other messages after the high priority ones
                if (severity > EnumPriority.PRIORITY_HIGH)
                    notifications.Insert(highCount, m);
                else
                {
                    // Example: with highCount 2 and list [A,B,C], a message with severity above
                    // PRIORITY_HIGH is inserted at index 2, giving [A,B,X,C]; any other message
                    // goes to index 0, giving [Y,A,B,C], and highCount becomes 3.
                    notifications.Insert(0, m);
                    highCount++;
                }
            }

            // Raised outside the lock and carries no data, so handlers read Notifications to see
            // the new message.
            if(NotificationArrived != null)
				NotificationArrived();
        }
        public Boolean NotificationsUnread
        {
            get
            {
                return IsAnyUnreadNotification();
            }
        }
        private Boolean IsAnyUnreadNotification()
        {
            if (Notifications.Exists(nm => !nm.IsRead))
                return true;
            return false;
        }
        #endregion

        #region public method
        public List<NotificationMessage> Notifications
        {
            get 
            {
                lock (notificationsLock)
                {
                    // Returns a new list, so callers can enumerate it without the lock and their
                    // edits leave the history unchanged.
                    return new List<NotificationMessage>(notifications);
                }
            }
        }

		public void Purge()
		{
            // Unread messages are kept in their original order, and the rebuilt list replaces the
            // old one while the lock is still held.
            List<NotificationMessage> purgedNotify = new List<NotificationMessage>();
			lock (notificationsLock)
			{
				foreach (NotificationMessage nm in notifications)
				{
					if (!nm.IsRead)
					{
						purgedNotify.Add(nm);
					}
					else
					{
						// highCount drops once for each removed message whose severity equals
						// PRIORITY_HIGH.
						if (EnumPriority.PRIORITY_HIGH == nm.Severity)
						{
							highCount--;
						}
					}
				}
				notifications = purgedNotify;
			}
		}

        #endregion

    }
}
