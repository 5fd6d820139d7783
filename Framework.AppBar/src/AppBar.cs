using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Framework.Library;
using Framework.Library.Enum;
using Framework.UIComponent;

namespace Framework.AppBar
{
    /// <summary>
    /// The launcher's main window: a bar along an edge of the screen with one button per
    /// application, and a context menu with About, Help, Online Support and Exit.
    /// </summary>
    public class AppBar : Form
    {
        public enum ContextMenuItemEnum
        {
            About,
            Help,
            OnlineSupport,
            Exit
        }

        public delegate void ContextMenuItemClickHandler(object sender, ContextMenuItemEnum item);
        public delegate void LaunchProcessHandler(object sender, ProcEventArgs args);

        public event EventHandler OnPortalHandleCreated;
        public event ContextMenuItemClickHandler OnMenuItemClicked;
        public event LaunchProcessHandler OnLaunchProcess;

        /// <summary>
        /// The screen edge the bar docks at.
        /// </summary>
        public static ABEdge DockEdge = ETFRegistryConfig.HKCU.Dock;

        private const int ButtonSize = 64;
        private readonly Bitmap hoverImage = new Bitmap(ButtonSize, ButtonSize);

        public List<AppButton> AppBtnCollection = new List<AppButton>();
        public ShowTab showTab = new ShowTab();

        public AppBar()
        {
            Text = "Alririo Empowering Technology";
            FormBorderStyle = FormBorderStyle.None;
            ShowInTaskbar = false;
            TopMost = true;
            StartPosition = FormStartPosition.Manual;
            BackColor = Color.FromArgb(45, 45, 45);
            using (Graphics g = Graphics.FromImage(hoverImage))
            {
                g.Clear(Color.FromArgb(90, 90, 90));
            }
            ContextMenuStrip = new ContextMenuStrip();
            AddMenuItem("About", ContextMenuItemEnum.About);
            AddMenuItem("Help", ContextMenuItemEnum.Help);
            AddMenuItem("Online Support", ContextMenuItemEnum.OnlineSupport);
            AddMenuItem("Exit", ContextMenuItemEnum.Exit);
        }

        public ComputerType AlririoMachineType
        {
            get { return Helper.CheckComputerType(); }
        }

        private void AddMenuItem(string text, ContextMenuItemEnum item)
        {
            ContextMenuStrip.Items.Add(text, null, delegate
            {
                if (OnMenuItemClicked != null)
                    OnMenuItemClicked(this, item);
            });
        }

        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            if (OnPortalHandleCreated != null)
                OnPortalHandleCreated(this, e);
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            if (AlririoMachineType == ComputerType.LowStart)
                showTab.Show();
        }

        /// <summary>
        /// Adds the button of an application; clicking it asks to launch the application's program.
        /// </summary>
        public void AddApps(int index, Framework.Host.Application app)
        {
            AppButton appButton = new AppButton();
            appButton.AppID = app.ID;
            appButton.Text = app.AppName;
            appButton.TextVisible = true;
            appButton.EnabledTextColor = Color.White;
            appButton.DisableTextColor = Color.Gray;
            appButton.Size = new Size(ButtonSize, ButtonSize);
            appButton.HoverImage = hoverImage;
            appButton.Click += delegate
            {
                if (OnLaunchProcess != null)
                    OnLaunchProcess(this, new ProcEventArgs(app.FileName, app.Arguments));
            };
            AppBtnCollection.Insert(index, appButton);
            Controls.Add(appButton);
        }

        /// <summary>
        /// Lays the buttons out and sizes and places the bar along DockEdge of the working area;
        /// a floating bar keeps its place and fits its buttons.
        /// </summary>
        public void CalculatePosition()
        {
            Rectangle area = Screen.PrimaryScreen.WorkingArea;
            bool vertical = DockEdge == ABEdge.ABE_LEFT || DockEdge == ABEdge.ABE_RIGHT;
            for (int i = 0; i < AppBtnCollection.Count; i++)
            {
                AppBtnCollection[i].Location = vertical ? new Point(0, i * ButtonSize) : new Point(i * ButtonSize, 0);
            }
            switch (DockEdge)
            {
                case ABEdge.ABE_LEFT:
                    Bounds = new Rectangle(area.Left, area.Top, ButtonSize, area.Height);
                    break;
                case ABEdge.ABE_RIGHT:
                    Bounds = new Rectangle(area.Right - ButtonSize, area.Top, ButtonSize, area.Height);
                    break;
                case ABEdge.ABE_BOTTOM:
                    Bounds = new Rectangle(area.Left, area.Bottom - ButtonSize, area.Width, ButtonSize);
                    break;
                case ABEdge.ABE_FLOAT:
                    Size = new Size(Math.Max(1, AppBtnCollection.Count) * ButtonSize, ButtonSize);
                    break;
                default:
                    Bounds = new Rectangle(area.Left, area.Top, area.Width, ButtonSize);
                    break;
            }
        }

        /// <summary>
        /// Paints the button as hovered.
        /// </summary>
        public void OnPaintHoveredAppBtn(AppButton appBtn, EventArgs e)
        {
            appBtn.Hovered = true;
            appBtn.Invalidate();
        }
    }
}
