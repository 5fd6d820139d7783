namespace Framework.UIComponent
{
    /// <summary>
    /// The app bar's button of one application.
    /// </summary>
    public class AppButton : ImageButton
    {
        public string AppID { get; set; }
    }
}
