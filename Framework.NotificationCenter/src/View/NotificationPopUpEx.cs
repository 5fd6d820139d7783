/*
 * Shows one notification at a time in a borderless tool window and hands every user action to the
 * PopUpControl passed to its constructor. That controller drives the form through properties such
 * as Message, Index, Previous and Next. An auto-close timer calls PopUpControl.AutoCloseTick on
 * each tick. While EnableAutoHide is true, mouse enter on the form or any child control stops the
 * timer and mouse leave restarts it, so the popup stays while hovered. Long message text goes into
 * a tooltip reshaped to a narrower box, and visibility changes slide the window in or out from the
 * configured screen edge.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Linq;
using System.Windows.Forms;
using Framework.NotificationCenter.Controller;
using Framework.NotificationCenter.Helper;
using Framework.UIComponent;
using Framework.Library.Enum;
using Framework.Library;

namespace Framework.NotificationCenter.View
{
    public partial class NotificationPopUpEx : Form
    {
        // PopupControl
        PopUpControl popUpControl = null;

        // Timer
        Timer tooltipPopupTimer = new Timer();

        // Graphic
        Color borderColor = Color.FromArgb(122, 122, 122);
        /// <summary>
        /// Width of the pen OnPaint uses for the lines along the form's edges.
        /// </summary>
        float borderWidth = 2f;

        // Screen edge the popup slides from
        Framework.Library.Enum.ABEdge edge = Framework.Library.Enum.ABEdge.ABE_BOTTOM;

        // Timer
        System.Windows.Forms.Timer autoCloseTimer = new System.Windows.Forms.Timer();
        /// <summary>
        /// Object locked by the Timer property getter.
        /// </summary>
        object autoCloseTimerLock = new object();

        Boolean enableAutoHide = false;
        /// <summary>
        /// Milliseconds between auto-close ticks; copied into the timer's Interval in the
        /// parameterless constructor.
        /// </summary>
        Int32 autoCloseTime = 6000; // Set to 6 seconds, only to be changed in constructor

        /// <summary>
        /// Swapped onto messageBox on hover when the controller reports an action, so the message
        /// looks like a link.
        /// </summary>
        Font fontUnderlined = new Font("Segoe UI", 9.0f, FontStyle.Underline);
        Font fontNormal = new Font("Segoe UI", 9.0f, FontStyle.Regular);

        // Window styles
        private const int WS_CAPTION = 0x00C00000;
        private const int WS_BORDER = 0x00800000;
        /// <summary>
        /// Win32 window style bits used by CreateParams: the first two are cleared, and the
        /// tool-window bit becomes the whole extended style.
        /// </summary>
        private const int WS_EX_TOOLWINDOW = 0x00000080;

        #region Constructor

        public NotificationPopUpEx()
        {
            InitializeComponent();

            // Setup timer
            this.Timer.Tick += new EventHandler(autoCloseTimer_Tick);
            // The timer is not started here; autoCloseTimer_Start starts it on mouse leave when
            // auto hide is enabled.
            this.Timer.Interval = autoCloseTime;
            // Delay in milliseconds before a resized tooltip is shown again after
            // messageToolTip_Popup cancels the first popup.
            this.tooltipPopupTimer.Interval = 500;
            this.tooltipPopupTimer.Tick +=new EventHandler(tooltipPopupTimer_Tick);
        }

        void tooltipPopupTimer_Tick(object sender, EventArgs e)
        {
            // Disabled first so the timer fires once per arming.
            tooltipPopupTimer.Enabled = false;
            this.messageToolTip.Show(messageBox.Text, this.messageBox);
        }

        void autoCloseTimer_Tick(object sender, EventArgs e)
        {
            // The controller decides what expiry means; the form does not hide itself here.
            popUpControl.AutoCloseTick();
        }

        public NotificationPopUpEx(PopUpControl controller)
            : this()
        {
            // Attach runs after InitializeComponent, so the child controls exist when the
            // controller receives the form.
            this.popUpControl = controller;
            // When PopUpWindow is instantiated, attach it to popupcontorl
            controller.Attach(this);
        }

        #endregion
        #region Tool Window
        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams cp = base.CreateParams;
                cp.Style &= ~WS_CAPTION;
                cp.Style &= ~WS_BORDER;
                // Assigned rather than combined, so every other extended style bit from the base
                // class is dropped; WS_EX_TOOLWINDOW keeps the window off the taskbar.
                cp.ExStyle = WS_EX_TOOLWINDOW;
                return cp;
            }
        }
        #endregion

        #region Event Handler
        // Timer Object
        // Lock on this property during access to avoid using an disposed timer
        // Timer is never disposed after initialization so no null check here
        public System.Windows.Forms.Timer Timer
        {
            get
            {
                lock (autoCloseTimerLock)
                {
                    return this.autoCloseTimer;
                }
            }
        }

        // Message body
        public string Message
        {
            get
            {
                return this.messageBox.Text;
            }
            set
            {
                // Restarting a running timer gives each new message a full interval; a stopped
                // timer is left stopped.
                if (true == this.Timer.Enabled)
                {
                    // automatically refresh close timer in message alternate
                    // do not refresh when openning the window
                    this.Timer.Stop();
                    this.Timer.Start();
                }
                this.messageBox.Text = value;
            }
        }

        //message icon;
        public System.Drawing.Image MessageIcon
        {
            get
            {
                return this.apIcon.Image;
            }
            set
            {
                this.apIcon.Image = value;
            }
        }

        // Previous message index arrow exist or not
        public Boolean Previous
        {
            get
            {
                return this.previousArrow.Enabled;
            }
            set
            {
                // Enabled and Visible are set together so a hidden arrow is also not clickable;
                // the getter reports Enabled.
                this.previousArrow.Enabled = value;
                this.previousArrow.Visible = value;
            }
        }
        // Next message index arrow exist or not
        public Boolean Next
        {
            get
            {
                return this.nextArrow.Enabled;
            }
            set
            {
                this.nextArrow.Enabled = value;
                this.nextArrow.Visible = value;
            }
        }

        // Notification message index. for example: 2/6
        public String Index
        {
            get
            {
                return this.counterLabel.Text;
            }
            set
            {
                // counterLabel is AutoSize, so new text can change its width and trigger
                // counterLabel_SizeChanged to realign it.
                this.counterLabel.Text = value;
            }
        }

        // Application Icon
        public System.Drawing.Image ApIcon
        {
            get
            {
                return this.apIcon.Image;
            }
            set
            {
                this.apIcon.Image = value;
            }
        }

        // Screen edge the popup slides from
        public Framework.Library.Enum.ABEdge Edge
        {
            get
            {
                return edge;
            }
            set
            {
                edge = value;
            }
        }

		public Boolean EnableAutoHide
		{
			get
			{
				return enableAutoHide;
			}
			set
			{
				enableAutoHide = value;

				// Turning auto hide off stops a running timer; turning it on does not start one,
				// which waits for the next mouse leave.
				if (false == enableAutoHide)
				{
					if (true == autoCloseTimer.Enabled)
					{
						autoCloseTimer.Stop();
					}
				}
			}
		}
        #endregion

        #region Action Handler
        // Next Message
        private void nextArrow_Click(object sender, EventArgs e)
        {
            this.popUpControl.NextMessage();
            // Cancels any pending delayed tooltip show.
            disableTooltipPopupTimer();
        }
        
        // Previous Message
        private void previousArrow_Click(object sender, EventArgs e)
        {
            this.popUpControl.PreviousMessage();
        }

        // Close PopUp Window
        private void closeBtn_Click(object sender, EventArgs e)
        {
            this.popUpControl.Close();
            disableTooltipPopupTimer();
        }

        // Display message tooltip.
        private void messageBox_TextChanged(object sender, EventArgs e)
        {
            Label msgLab = sender as Label;
            if (null == msgLab)
            {
                return;
            }
            // The label clips text beyond its 176 by 64 area, so the full message is kept in the
            // tooltip.
            messageToolTip.SetToolTip(this.messageBox, messageBox.Text);
        }

        // Adjust text pisition to align with elements
        private void counterLabel_SizeChanged(object sender, EventArgs e)
        {
            Label lab = sender as Label;
            if (null != lab)
            {
                // Right-aligns the label 5 pixels left of the previous arrow; with the arrow at x
                // 193 and a label 26 pixels wide, x becomes 193 - 26 - 5 = 162.
                lab.Location = new Point(this.previousArrow.Location.X - lab.Width - 5, lab.Location.Y);
            }
        }

        // Pop up PopUpWindow, close timer will be paused
        private void messageBox_MouseEnter(object sender, EventArgs e)
        {
            this.autoCloseTimer_Stop(sender, e);
            // The hand cursor and underline appear only when the controller reports an action for
            // the message, marking it as clickable.
            if (this.popUpControl.HasAction)
            {
                this.Cursor = Cursors.Hand;
                this.messageBox.Font = this.fontUnderlined;
            }
        }

        // Exit PopWindow, close timer will be restarted
        private void messageBox_MouseLeave(object sender, EventArgs e)
        {
            this.autoCloseTimer_Start(sender, e);
            if (this.popUpControl.HasAction)
            {
                this.Cursor = Cursors.Arrow;
                this.messageBox.Font = this.fontNormal;
            }
        }

        // Stop close timer
        private void autoCloseTimer_Stop(object sender, EventArgs e)
        {
            // Both timer helpers do nothing while auto hide is off, so hover events cannot start a
            // timer that EnableAutoHide stopped.
            if (this.enableAutoHide == true)
            {
                this.Timer.Stop();
            }
        }
        // Start close timer
        private void autoCloseTimer_Start(object sender, EventArgs e)
        {
            if (this.enableAutoHide == true)
            {
                this.Timer.Start();
            }
        }

        private void messageBox_Click(object sender, EventArgs e)
        {
            // The click is forwarded whether or not HasAction is true; the controller decides what
            // happens.
            this.popUpControl.MessageClick();
        }
        #endregion

        #region drawing
        // Draw border to distinguish background color
        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            using (Pen borderPen = new Pen(borderColor, this.borderWidth))
            {
                // Four lines trace the outer edge of the form.
                g.DrawLine(borderPen, 0, 0, this.Width, 0);
                g.DrawLine(borderPen, this.Width, 0, this.Width, this.Height);
                g.DrawLine(borderPen, this.Width, this.Height, 0, this.Height);
                g.DrawLine(borderPen, 0, this.Height, 0, 0);
            }
            using (Bitmap background = Framework.NotificationCenter.Properties.Resources.NotificationInfoBg_MT)
            using (TextureBrush backgroundBrush = new TextureBrush(background))
            {
                // Shifts the texture origin to x 3 so the bitmap's left edge lines up with the
                // filled rectangle, leaving 3 pixels on each side for the border.
                backgroundBrush.TranslateTransform(3, 0);
                g.FillRectangle(backgroundBrush, 3, 0, this.Width-6, background.Height);
            }

            // Called last so Paint event handlers draw on top of the border and background.
            base.OnPaint(e);
        }

        #endregion

        #region The tooltip display issue
        private void messageToolTip_Popup(object sender, PopupEventArgs e)
        {
            // Any pending delayed show is cancelled first.
            disableTooltipPopupTimer();
            // Tooltips wider than 500 pixels are refit to 300 pixels wide with the same area,
            // using integer division; for example, 800 by 20 gives area 16000 and height 53. This
            // popup is then cancelled, and the 500 ms timer later shows the tooltip again through
            // Show.
            if (e.ToolTipSize.Width > 500)
            {
                int area = e.ToolTipSize.Width * e.ToolTipSize.Height;
                int width = 300;
                int height = area / width;
                e.ToolTipSize = new Size(width, height);
                e.Cancel = true;
                tooltipPopupTimer.Enabled = true;
            }
        }

        private void disableTooltipPopupTimer(){
            if(tooltipPopupTimer.Enabled==true){
                tooltipPopupTimer.Enabled =false;
            }
        }
        #endregion

		private void NotificationPopUpEx_VisibleChanged(object sender, EventArgs e)
		{
			// Duration in milliseconds passed to AnimateWindow.
			const int TIME_OF_ANIMATION = 300;

			// The animation runs when IsOSSupported is false, or when it is true and DWM
			// composition is enabled; otherwise the visibility change happens with no slide.
			if (Library.Helper.IsOSSupported() == false)
			{
				NativeMethods.AnimateWindowEnums animateFlags = NativeMethods.AnimateWindowEnums.AW_SLIDE;
				switch (edge)
				{
					// Showing slides the window away from its edge toward the screen interior, and
					// hiding slides it back; for the bottom edge the window moves up on show and
					// down on hide.
					case Library.Enum.ABEdge.ABE_BOTTOM:
						if (this.Visible == true)
						{
							animateFlags |= NativeMethods.AnimateWindowEnums.AW_ACTIVATE | NativeMethods.AnimateWindowEnums.AW_VER_NEGATIVE;
						}
						else
						{
							animateFlags |= NativeMethods.AnimateWindowEnums.AW_HIDE | NativeMethods.AnimateWindowEnums.AW_VER_POSITIVE;
						}

						break;
					case Library.Enum.ABEdge.ABE_TOP:
						if (this.Visible == true)
						{
							animateFlags |= NativeMethods.AnimateWindowEnums.AW_ACTIVATE | NativeMethods.AnimateWindowEnums.AW_VER_POSITIVE;
						}
						else
						{
							animateFlags |= NativeMethods.AnimateWindowEnums.AW_HIDE | NativeMethods.AnimateWindowEnums.AW_VER_NEGATIVE;
						}
						break;
					case Library.Enum.ABEdge.ABE_LEFT:
						if (this.Visible == true)
						{
							animateFlags |= NativeMethods.AnimateWindowEnums.AW_ACTIVATE | NativeMethods.AnimateWindowEnums.AW_HOR_POSITIVE;
						}
						else
						{
							animateFlags |= NativeMethods.AnimateWindowEnums.AW_HIDE | NativeMethods.AnimateWindowEnums.AW_HOR_NEGATIVE;
						}
						break;
					case Library.Enum.ABEdge.ABE_RIGHT:
						if (this.Visible == true)
						{
							animateFlags |= NativeMethods.AnimateWindowEnums.AW_ACTIVATE | NativeMethods.AnimateWindowEnums.AW_HOR_NEGATIVE;
						}
						else
						{
							animateFlags |= NativeMethods.AnimateWindowEnums.AW_HIDE | NativeMethods.AnimateWindowEnums.AW_HOR_POSITIVE;
						}
						break;
				}
				// AW_ACTIVATE on show also activates the window, and AW_HIDE on hide hides it at
				// the end of the slide.
				NativeMethods.AnimateWindow(this.Handle, TIME_OF_ANIMATION, animateFlags);
			}
			else if (Library.Win32Lib.DwmIsCompositionEnabled())
			{
				// Builds the same flags per edge as the branch above.
				NativeMethods.AnimateWindowEnums animateFlags = NativeMethods.AnimateWindowEnums.AW_SLIDE;
				switch (edge)
				{
					case Library.Enum.ABEdge.ABE_BOTTOM:
						if (this.Visible == true)
						{
							animateFlags |= NativeMethods.AnimateWindowEnums.AW_ACTIVATE | NativeMethods.AnimateWindowEnums.AW_VER_NEGATIVE;
						}
						else
						{
							animateFlags |= NativeMethods.AnimateWindowEnums.AW_HIDE | NativeMethods.AnimateWindowEnums.AW_VER_POSITIVE;
						}

						break;
					case Library.Enum.ABEdge.ABE_TOP:
						if (this.Visible == true)
						{
							animateFlags |= NativeMethods.AnimateWindowEnums.AW_ACTIVATE | NativeMethods.AnimateWindowEnums.AW_VER_POSITIVE;
						}
						else
						{
							animateFlags |= NativeMethods.AnimateWindowEnums.AW_HIDE | NativeMethods.AnimateWindowEnums.AW_VER_NEGATIVE;
						}
						break;
					case Library.Enum.ABEdge.ABE_LEFT:
						if (this.Visible == true)
						{
							animateFlags |= NativeMethods.AnimateWindowEnums.AW_ACTIVATE | NativeMethods.AnimateWindowEnums.AW_HOR_POSITIVE;
						}
						else
						{
							animateFlags |= NativeMethods.AnimateWindowEnums.AW_HIDE | NativeMethods.AnimateWindowEnums.AW_HOR_NEGATIVE;
						}
						break;
					case Library.Enum.ABEdge.ABE_RIGHT:
						if (this.Visible == true)
						{
							animateFlags |= NativeMethods.AnimateWindowEnums.AW_ACTIVATE | NativeMethods.AnimateWindowEnums.AW_HOR_NEGATIVE;
						}
						else
						{
							animateFlags |= NativeMethods.AnimateWindowEnums.AW_HIDE | NativeMethods.AnimateWindowEnums.AW_HOR_POSITIVE;
						}
						break;
				}
				NativeMethods.AnimateWindow(this.Handle, TIME_OF_ANIMATION, animateFlags);
			}
			// else, we do not show the animation in non-aero mode
		}
    }
}
