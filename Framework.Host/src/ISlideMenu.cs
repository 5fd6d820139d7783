namespace Framework.PluginInterface
{
    /// <summary>
    /// The slide menu that an application's menu plug-in assembly provides.
    /// </summary>
    public interface ISlideMenu
    {
    }
}
