using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Serialization;
using Framework.Library;
using Framework.PluginInterface;

namespace Framework.Host
{
    /// <summary>
    /// The launcher's model: the saved application list (Applications.xml in the base folder)
    /// and the menu plug-ins of its applications.
    /// </summary>
    public class AppHost
    {
        public const string ApplicationListFile = "Applications.xml";

        public event UpdateHandler OnAppUpdate;

        public List<Application> ApplicationsCollection { get; private set; }

        public AppHost()
        {
            ApplicationsCollection = new List<Application>();
            string listPath = Path.Combine(Helper.BaseFolder, ApplicationListFile);
            if (File.Exists(listPath))
            {
                using (FileStream stream = File.OpenRead(listPath))
                {
                    ApplicationsCollection = (List<Application>)new XmlSerializer(typeof(List<Application>)).Deserialize(stream);
                }
            }
        }

        /// <summary>
        /// Creates the ISlideMenu of each application's menu plug-in assembly and hands it on
        /// through OnAppUpdate as the sender, for the application's button.
        /// </summary>
        public void InitMenuPluginInstance()
        {
            foreach (Application app in ApplicationsCollection)
            {
                if (!app.HasMenu || !File.Exists(app.MenuPluginAssemblyFilePath))
                    continue;
                Type menuType = Assembly.LoadFrom(app.MenuPluginAssemblyFilePath).GetTypes()
                    .First(type => typeof(ISlideMenu).IsAssignableFrom(type) && !type.IsAbstract);
                ISlideMenu menu = (ISlideMenu)Activator.CreateInstance(menuType);
                if (OnAppUpdate != null)
                    OnAppUpdate(menu, new UpdateEventArgs(app.ID, UpdateObject.AppBtn));
            }
        }
    }
}
