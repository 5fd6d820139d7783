using System.Drawing;
using System.Windows.Forms;
using Framework.Library;

namespace Framework.AppBar
{
    /// <summary>
    /// The small tab at the top of the screen; the user may drag it sideways. It starts at the
    /// saved position (HKCU eTabPosX), else centered.
    /// </summary>
    public class ShowTab : Form
    {
        public bool isTabChangedPos = false;
        private int dragX = 0;

        public ShowTab()
        {
            FormBorderStyle = FormBorderStyle.None;
            ShowInTaskbar = false;
            TopMost = true;
            StartPosition = FormStartPosition.Manual;
            BackColor = Color.FromArgb(2, 41, 68);
            Size = new Size(80, 12);
            int savedX = ETFRegistryConfig.HKCU.eTabPosX;
            Location = new Point(savedX >= 0 ? savedX : (SystemInformation.PrimaryMonitorSize.Width - Width) / 2, 0);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            dragX = e.X;
            base.OnMouseDown(e);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left && e.X != dragX)
            {
                Left += e.X - dragX;
                isTabChangedPos = true;
            }
            base.OnMouseMove(e);
        }
    }
}
