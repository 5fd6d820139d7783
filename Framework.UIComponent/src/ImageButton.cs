using System;
using System.Drawing;
using System.Drawing.Text;
using System.Windows.Forms;

namespace Framework.UIComponent
{
    /// <summary>
    /// A button drawn with the image of its state (normal, hovered, pressed or disabled) and,
    /// when TextVisible, its text.
    /// </summary>
    public class ImageButton : Button
    {
        private bool pressed = false;

        public Image NormalImage { get; set; }
        public Image HoverImage { get; set; }
        public Image PressedImage { get; set; }
        public Image DisabledImage { get; set; }
        public Image AppImage { get; set; }
        public Image AppNameImage { get; set; }
        public Image ButtonIcon { get; set; }
        public bool AutoResizeWithText { get; set; }
        public bool DocksOnTranslucentParent { get; set; }
        public bool SetTransparency { get; set; }
        public Color EnabledTextColor { get; set; }
        public Color DisableTextColor { get; set; }
        public TextRenderingHint TextRendering { get; set; }
        public bool TextVisible { get; set; }

        /// <summary>
        /// True while the pointer is over the button, or while its owner shows it hovered.
        /// </summary>
        public bool Hovered { get; set; }

        protected override void OnMouseEnter(EventArgs e)
        {
            Hovered = true;
            Invalidate();
            base.OnMouseEnter(e);
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            Hovered = false;
            Invalidate();
            base.OnMouseLeave(e);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            pressed = true;
            Invalidate();
            base.OnMouseDown(e);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            pressed = false;
            Invalidate();
            base.OnMouseUp(e);
        }

        /// <summary>
        /// The image of the button's state; a state without an image shows the normal one.
        /// </summary>
        private Image StateImage
        {
            get
            {
                Image image = !Enabled ? DisabledImage : pressed ? PressedImage : Hovered ? HoverImage : NormalImage;
                return image ?? NormalImage;
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Image image = StateImage;
            if (image != null)
                e.Graphics.DrawImage(image, ClientRectangle);
            if (TextVisible)
            {
                e.Graphics.TextRenderingHint = TextRendering;
                TextRenderer.DrawText(e.Graphics, Text, Font, ClientRectangle, Enabled ? EnabledTextColor : DisableTextColor,
                    TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter | TextFormatFlags.WordBreak);
            }
        }
    }
}
