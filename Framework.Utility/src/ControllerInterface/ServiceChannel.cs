using System;
using System.Collections;
using System.Diagnostics;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Ipc;
using System.Runtime.Serialization.Formatters;

namespace Framework.Model.ControllerInterface
{
    /// <summary>
    /// The framework service's IPC channel: its name, the names its controllers are served under
    /// (their interface names), and the channels of the service and of its callers.
    /// </summary>
    public static class ServiceChannel
    {
        public const string PortName = "Framework.Service";

        /// <summary>
        /// Registers an IPC channel that listens on portName and accepts callback objects.
        /// </summary>
        public static IpcChannel Register(string portName)
        {
            BinaryServerFormatterSinkProvider serverProvider = new BinaryServerFormatterSinkProvider();
            serverProvider.TypeFilterLevel = TypeFilterLevel.Full;
            Hashtable properties = new Hashtable();
            properties["name"] = portName;
            properties["portName"] = portName;
            properties["authorizedGroup"] = "Everyone";
            IpcChannel channel = new IpcChannel(properties, new BinaryClientFormatterSinkProvider(), serverProvider);
            ChannelServices.RegisterChannel(channel, false);
            return channel;
        }

        /// <summary>
        /// Registers, once per process, the channel on which the service calls this process back.
        /// </summary>
        public static void RegisterCallbackChannel()
        {
            lock (typeof(ServiceChannel))
            {
                string portName = "Framework.Client." + Process.GetCurrentProcess().Id;
                if (ChannelServices.GetChannel(portName) == null)
                    Register(portName);
            }
        }

        public static string ObjectUri(Type controllerInterface)
        {
            return controllerInterface.Name;
        }

        /// <summary>
        /// A proxy of the running service's controller that implements controllerInterface.
        /// </summary>
        public static object Connect(Type controllerInterface)
        {
            return Activator.GetObject(controllerInterface, "ipc://" + PortName + "/" + ObjectUri(controllerInterface));
        }
    }
}
