using System.Drawing;
using System.Windows.Forms;

namespace ButtonControl
{
    /// <summary>
    /// Image button: shows one of four images for its look (normal, pressed, hover, disabled),
    /// draws ButtonText over it and raises Clicked on a left click.
    /// </summary>
    public class Button : UserControl
    {
        private Image[] images = new Image[4];
        private string buttonText = string.Empty;
        private bool isHover = false;
        private bool isPressed = false;
        private ToolTip toolTip = new ToolTip();

        public event MyEventHandler EventButton;

        public Button()
        {
            this.SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.DoubleBuffer, true);
        }

        /// <summary>
        /// The normal up image of the current four.
        /// </summary>
        public Image ButtonImage
        {
            get { return images[0]; }
            set { images[0] = value; Invalidate(); }
        }

        public string ButtonText
        {
            get { return buttonText; }
            set { buttonText = value; Invalidate(); }
        }

        public string Tooltip
        {
            get { return toolTip.GetToolTip(this); }
            set { toolTip.SetToolTip(this, value); }
        }

        /// <summary>
        /// Raises Clicked while enabled, and whatever Enabled is when forced is true.
        /// </summary>
        public void PerformClick(bool forced)
        {
            if (Enabled || forced)
            {
                OnMyEvent(new MyEventArgs(EventTypeButton.Clicked));
            }
        }

        /// <summary>
        /// Order: normal up, pressed, hover, disabled. The button takes the size of entry 0.
        /// </summary>
        public void SetImages(Image[] images)
        {
            ChangeImages(images);
            this.Size = images[0].Size;
        }

        /// <summary>
        /// Same order as SetImages; keeps the size. A null entry draws no image.
        /// </summary>
        public void ChangeImages(Image[] images)
        {
            this.images = images;
            Invalidate();
        }

        public void SetProperty(ButtonProperty property, object objParameter)
        {
            if (property == ButtonProperty.Transparent && (bool)objParameter)
            {
                this.SetStyle(ControlStyles.SupportsTransparentBackColor, true);
                this.BackColor = Color.Transparent;
            }
        }

        protected virtual void OnMyEvent(MyEventArgs e)
        {
            if (EventButton != null)
            {
                EventButton(this, e);
            }
        }

        protected override void OnMouseEnter(System.EventArgs e)
        {
            isHover = true;
            Invalidate();
            base.OnMouseEnter(e);
        }

        protected override void OnMouseLeave(System.EventArgs e)
        {
            isHover = false;
            Invalidate();
            base.OnMouseLeave(e);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                isPressed = true;
                Invalidate();
            }
            base.OnMouseDown(e);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left && isPressed)
            {
                // A click is a press and a release over the button.
                isPressed = false;
                Invalidate();
                if (Enabled && ClientRectangle.Contains(e.Location))
                {
                    OnMyEvent(new MyEventArgs(EventTypeButton.Clicked));
                }
            }
            base.OnMouseUp(e);
        }

        protected override void OnEnabledChanged(System.EventArgs e)
        {
            Invalidate();
            base.OnEnabledChanged(e);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            Image image = !Enabled ? images[3] : isPressed ? images[1] : isHover ? images[2] : images[0];
            if (image != null)
            {
                e.Graphics.DrawImage(image, 0, 0, image.Width, image.Height);
            }
            TextRenderer.DrawText(e.Graphics, buttonText, Font, ClientRectangle, ForeColor,
                TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                toolTip.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
