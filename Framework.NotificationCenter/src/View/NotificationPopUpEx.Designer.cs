namespace Framework.NotificationCenter.View
{
    partial class NotificationPopUpEx
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.counterLabel = new System.Windows.Forms.LinkLabel();
            this.messageBox = new System.Windows.Forms.Label();
            this.messageToolTip = new System.Windows.Forms.ToolTip(this.components);
            this.closeBtn = new Framework.UIComponent.ImageButton();
            this.nextArrow = new Framework.UIComponent.ImageButton();
            this.previousArrow = new Framework.UIComponent.ImageButton();
            this.apIcon = new Framework.UIComponent.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.apIcon)).BeginInit();
            this.SuspendLayout();
            // 
            // counterLabel
            // 
            this.counterLabel.AutoSize = true;
            this.counterLabel.BackColor = System.Drawing.Color.Transparent;
            this.counterLabel.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold);
            this.counterLabel.ForeColor = System.Drawing.Color.White;
            this.counterLabel.LinkArea = new System.Windows.Forms.LinkArea(0, 0);
            this.counterLabel.LinkColor = System.Drawing.Color.FromArgb(2, 41, 68);
            this.counterLabel.Location = new System.Drawing.Point(164, 6);
            this.counterLabel.Name = "counterLabel";
            this.counterLabel.Size = new System.Drawing.Size(26, 15);
            this.counterLabel.TabIndex = 1;
            this.counterLabel.Text = "1/1";
            this.counterLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.counterLabel.MouseLeave += new System.EventHandler(this.autoCloseTimer_Start);
            this.counterLabel.SizeChanged += new System.EventHandler(this.counterLabel_SizeChanged);
            this.counterLabel.MouseEnter += new System.EventHandler(this.autoCloseTimer_Stop);
            // 
            // messageBox
            // 
            this.messageBox.BackColor = System.Drawing.Color.FromArgb(45, 45, 45);
            this.messageBox.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.messageBox.ForeColor = System.Drawing.Color.White;
            this.messageBox.Location = new System.Drawing.Point(65, 36);
            this.messageBox.Name = "messageBox";
            this.messageBox.Size = new System.Drawing.Size(176, 64);
            this.messageBox.TabIndex = 5;
            this.messageBox.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.messageBox.TextChanged += new System.EventHandler(this.messageBox_TextChanged);
            this.messageBox.MouseLeave += new System.EventHandler(this.messageBox_MouseLeave);
            this.messageBox.Click += new System.EventHandler(this.messageBox_Click);
            this.messageBox.MouseEnter += new System.EventHandler(this.messageBox_MouseEnter);
            // 
            // messageToolTip
            // 
            this.messageToolTip.Popup += new System.Windows.Forms.PopupEventHandler(this.messageToolTip_Popup);
            // 
            // closeBtn
            // 
            this.closeBtn.AppImage = null;
            this.closeBtn.AppNameImage = null;
            this.closeBtn.AutoResizeWithText = true;
            this.closeBtn.BackColor = System.Drawing.Color.Transparent;
            this.closeBtn.ButtonIcon = null;
            this.closeBtn.DisabledImage = null;
            this.closeBtn.DisableTextColor = System.Drawing.Color.FromArgb(90, 90, 90);
            this.closeBtn.DocksOnTranslucentParent = false;
            this.closeBtn.EnabledTextColor = System.Drawing.Color.White;
            this.closeBtn.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold);
            this.closeBtn.ForeColor = System.Drawing.Color.FromArgb(2, 41, 68);
            this.closeBtn.HoverImage = Framework.NotificationCenter.Properties.Resources.Notification_close_H;
            this.closeBtn.Location = new System.Drawing.Point(231, 5);
            this.closeBtn.Name = "closeBtn";
            this.closeBtn.NormalImage = Framework.NotificationCenter.Properties.Resources.Notification_close_N;
            this.closeBtn.PressedImage = Framework.NotificationCenter.Properties.Resources.Notification_close_P;
            this.closeBtn.SetTransparency = false;
            this.closeBtn.Size = new System.Drawing.Size(17, 17);
            this.closeBtn.TabIndex = 4;
            this.closeBtn.TextRendering = System.Drawing.Text.TextRenderingHint.SystemDefault;
            this.closeBtn.TextVisible = false;
            this.closeBtn.UseVisualStyleBackColor = true;
            this.closeBtn.MouseLeave += new System.EventHandler(this.autoCloseTimer_Start);
            this.closeBtn.Click += new System.EventHandler(this.closeBtn_Click);
            this.closeBtn.MouseEnter += new System.EventHandler(this.autoCloseTimer_Stop);
            // 
            // nextArrow
            // 
            this.nextArrow.AppImage = null;
            this.nextArrow.AppNameImage = null;
            this.nextArrow.AutoResizeWithText = true;
            this.nextArrow.BackColor = System.Drawing.Color.Transparent;
            this.nextArrow.ButtonIcon = null;
            this.nextArrow.DisabledImage = null;
            this.nextArrow.DisableTextColor = System.Drawing.Color.FromArgb(90, 90, 90);
            this.nextArrow.DocksOnTranslucentParent = false;
            this.nextArrow.EnabledTextColor = System.Drawing.Color.White;
            this.nextArrow.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold);
            this.nextArrow.ForeColor = System.Drawing.Color.FromArgb(2, 41, 68);
            this.nextArrow.HoverImage = Framework.NotificationCenter.Properties.Resources.Notification_arrowR_H;
            this.nextArrow.Location = new System.Drawing.Point(214, 8);
            this.nextArrow.Name = "nextArrow";
            this.nextArrow.NormalImage = Framework.NotificationCenter.Properties.Resources.Notification_arrowR_N;
            this.nextArrow.PressedImage = Framework.NotificationCenter.Properties.Resources.Notification_arrowR_P;
            this.nextArrow.SetTransparency = false;
            this.nextArrow.Size = new System.Drawing.Size(11, 11);
            this.nextArrow.TabIndex = 3;
            this.nextArrow.TextRendering = System.Drawing.Text.TextRenderingHint.SystemDefault;
            this.nextArrow.TextVisible = false;
            this.nextArrow.UseVisualStyleBackColor = true;
            this.nextArrow.MouseLeave += new System.EventHandler(this.autoCloseTimer_Start);
            this.nextArrow.Click += new System.EventHandler(this.nextArrow_Click);
            this.nextArrow.MouseEnter += new System.EventHandler(this.autoCloseTimer_Stop);
            // 
            // previousArrow
            // 
            this.previousArrow.AppImage = null;
            this.previousArrow.AppNameImage = null;
            this.previousArrow.AutoResizeWithText = true;
            this.previousArrow.BackColor = System.Drawing.Color.Transparent;
            this.previousArrow.ButtonIcon = null;
            this.previousArrow.DisabledImage = null;
            this.previousArrow.DisableTextColor = System.Drawing.Color.FromArgb(90, 90, 90);
            this.previousArrow.DocksOnTranslucentParent = false;
            this.previousArrow.EnabledTextColor = System.Drawing.Color.White;
            this.previousArrow.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold);
            this.previousArrow.ForeColor = System.Drawing.Color.FromArgb(2, 41, 68);
            this.previousArrow.HoverImage = Framework.NotificationCenter.Properties.Resources.Notification_arrowL_H;
            this.previousArrow.Location = new System.Drawing.Point(193, 8);
            this.previousArrow.Name = "previousArrow";
            this.previousArrow.NormalImage = Framework.NotificationCenter.Properties.Resources.Notification_arrowL_N;
            this.previousArrow.PressedImage = Framework.NotificationCenter.Properties.Resources.Notification_arrowL_P;
            this.previousArrow.SetTransparency = false;
            this.previousArrow.Size = new System.Drawing.Size(11, 11);
            this.previousArrow.TabIndex = 2;
            this.previousArrow.TextRendering = System.Drawing.Text.TextRenderingHint.SystemDefault;
            this.previousArrow.TextVisible = false;
            this.previousArrow.UseVisualStyleBackColor = true;
            this.previousArrow.MouseLeave += new System.EventHandler(this.autoCloseTimer_Start);
            this.previousArrow.Click += new System.EventHandler(this.previousArrow_Click);
            this.previousArrow.MouseEnter += new System.EventHandler(this.autoCloseTimer_Stop);
            // 
            // apIcon
            // 
            this.apIcon.BackColor = System.Drawing.Color.Transparent;
            this.apIcon.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.apIcon.Location = new System.Drawing.Point(8, 29);
            this.apIcon.MaximumSize = new System.Drawing.Size(48, 48);
            this.apIcon.MinimumSize = new System.Drawing.Size(48, 48);
            this.apIcon.Name = "apIcon";
            this.apIcon.SetTransparency = false;
            this.apIcon.Size = new System.Drawing.Size(48, 48);
            this.apIcon.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.apIcon.TabIndex = 0;
            this.apIcon.TabStop = false;
            this.apIcon.MouseLeave += new System.EventHandler(this.autoCloseTimer_Start);
            this.apIcon.MouseEnter += new System.EventHandler(this.autoCloseTimer_Stop);
            // 
            // NotificationPopUpEx
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.Color.FromArgb(45, 45, 45);
            this.ClientSize = new System.Drawing.Size(254, 131);
            this.Controls.Add(this.messageBox);
            this.Controls.Add(this.closeBtn);
            this.Controls.Add(this.nextArrow);
            this.Controls.Add(this.previousArrow);
            this.Controls.Add(this.counterLabel);
            this.Controls.Add(this.apIcon);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "NotificationPopUpEx";
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "NotificationPopUpEx";
            this.MouseEnter += new System.EventHandler(this.autoCloseTimer_Stop);
            this.VisibleChanged += new System.EventHandler(this.NotificationPopUpEx_VisibleChanged);
            this.MouseLeave += new System.EventHandler(this.autoCloseTimer_Start);
            ((System.ComponentModel.ISupportInitialize)(this.apIcon)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private Framework.UIComponent.PictureBox apIcon;
        private System.Windows.Forms.LinkLabel counterLabel;
        private Framework.UIComponent.ImageButton previousArrow;
        private Framework.UIComponent.ImageButton nextArrow;
        private Framework.UIComponent.ImageButton closeBtn;
        private System.Windows.Forms.Label messageBox;
        private System.Windows.Forms.ToolTip messageToolTip;
    }
}
