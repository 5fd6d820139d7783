namespace Framework.Host
{
    /// <summary>
    /// An application of the saved application list: its program and its plug-in assemblies.
    /// </summary>
    public class Application
    {
        public string ID { get; set; }
        public string AppName { get; set; }
        public string FileName { get; set; }
        public string Arguments { get; set; }
        public string MenuPluginAssemblyFilePath { get; set; } = "";
        public string ServicePluginAssemblyFilePath { get; set; } = "";

        public bool HasMenu
        {
            get { return MenuPluginAssemblyFilePath != ""; }
        }
    }
}
