using System;
using System.Runtime.Remoting;
using System.ServiceProcess;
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
