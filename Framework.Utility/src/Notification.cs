/*
 * Bridges the service's notification events into ordinary local events. The constructor registers
 * this process's callback channel, connects to INotificationCtrl and subscribes its own handlers,
 * which the service then calls over IPC. Each handler copies its event's delegate and raises it
 * only when something has subscribed.
 */
using System;
using Framework.Model.ControllerInterface;

namespace Framework.Utility
{
    /// <summary>
    /// Client of the framework service's notification controller: it subscribes to the service's
    /// events with itself as the callback object and raises them again in this process.
    /// </summary>
    public class Notification : MarshalByRefObject
    {
        public delegate void LocalNotifyArrivedHandle(UInt32 sessionId, String msg, String iconPath, String appPath, String workPath, String arg, Int32 severity);
        public delegate void LocalServiceStoppedHandler();

        public event LocalNotifyArrivedHandle NotificationArrivedEvent;
        public event LocalServiceStoppedHandler ServiceStoppedEvent;

        public Notification()
        {
            // This must come before subscribing, because the service calls these handlers back
            // over this channel.
            ServiceChannel.RegisterCallbackChannel();
            INotificationCtrl notificationCtrl = (INotificationCtrl)ServiceChannel.Connect(typeof(INotificationCtrl));
            notificationCtrl.OnNotifyArrivedEvent += new NotifyArrivedEventHandler(OnNotifyArrived);
            notificationCtrl.OnServiceStop += new OnServiceStopEventHandler(OnServiceStop);
        }

        public void OnNotifyArrived(object sender, uint id, string message, string iconPath, string fileName, string workingDirectory, string arguments, int severity)
        {
            LocalNotifyArrivedHandle handler = NotificationArrivedEvent;
            if (handler != null)
                handler(id, message, iconPath, fileName, workingDirectory, arguments, severity);
        }

        public void OnServiceStop()
        {
            LocalServiceStoppedHandler handler = ServiceStoppedEvent;
            if (handler != null)
                handler();
        }

        public override object InitializeLifetimeService()
        {
            // A null lease never expires, so the service's remote reference to this subscriber
            // stays valid.
            return null;
        }
    }
}
