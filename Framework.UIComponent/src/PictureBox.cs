namespace Framework.UIComponent
{
    /// <summary>
    /// The framework's picture box.
    /// </summary>
    public class PictureBox : System.Windows.Forms.PictureBox
    {
        public bool SetTransparency { get; set; }
    }
}
