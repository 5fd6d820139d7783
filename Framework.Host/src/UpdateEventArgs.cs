using System;

namespace Framework.Host
{
    /// <summary>
    /// What of an application's view is to be updated.
    /// </summary>
    public enum UpdateObject
    {
        AppBtn
    }

    public delegate void UpdateHandler(object sender, UpdateEventArgs args);

    public class UpdateEventArgs : EventArgs
    {
        public UpdateEventArgs(string id, params UpdateObject[] updateObjects)
        {
            ID = id;
            UpdateObjects = updateObjects;
        }

        public string ID { get; private set; }
        public UpdateObject[] UpdateObjects { get; private set; }
    }
}
