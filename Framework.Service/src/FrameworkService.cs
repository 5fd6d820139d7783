using System;
using System.Diagnostics;
using System.Runtime.Remoting;
using System.ServiceProcess;
using System.Threading;
using Framework.Model.Controller;
using Framework.Model.ControllerInterface;

namespace Framework.Service
{
    /// <summary>
    /// The framework service: it serves its controllers to the framework's other processes on an
    /// IPC channel, each under the name of the interface it implements.
    /// </summary>
    public class FrameworkService : ServiceBase
    {
        public FrameworkService()
        {
            ServiceName = "Framework.Service";
        }

        protected override void OnStart(string[] args)
        {
            ServiceChannel.Register(ServiceChannel.PortName);
            Serve(NotificationCtrlSingleton.notificationControl, typeof(INotificationCtrl));
            Serve(new ConfigCtrl(), typeof(IConfigCtrl));
            Serve(new FileAccessCtrl(), typeof(IFileAccessCtrl));
            Serve(new ProcessCtrl(), typeof(IProcessCtrl));
            Serve(new RegistryAccessCtrl(), typeof(IRegistryAccessCtrl));
            Serve(new INT15Ctrl(), typeof(IINT15Ctrl));
        }

        protected override void OnStop()
        {
            NotificationCtrlSingleton.notificationControl.ServiceStop();
            // ServiceStop tells each subscriber on a pool thread: let those calls go out (for at
            // most 5 s) before the process ends.
            int idle, ports, all;
            Stopwatch waited = Stopwatch.StartNew();
            do
            {
                Thread.Sleep(100);
                ThreadPool.GetAvailableThreads(out idle, out ports);
                ThreadPool.GetMaxThreads(out all, out ports);
            } while (idle < all && waited.ElapsedMilliseconds < 5000);
        }

        private static void Serve(MarshalByRefObject controller, Type controllerInterface)
        {
            RemotingServices.Marshal(controller, ServiceChannel.ObjectUri(controllerInterface), controllerInterface);
        }

        private static void Main()
        {
            ServiceBase.Run(new FrameworkService());
        }
    }
}
