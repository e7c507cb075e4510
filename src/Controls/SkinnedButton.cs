using System;
using System.Drawing;
using System.Windows.Forms;

namespace dB24.Controls
{
    /// <summary>
    /// A button drawn from images: NormalImage, ActiveImage while the pointer is over it,
    /// DepressedImage while a mouse button is held on it and DisabledImage while it is disabled.
    /// A state without an image shows NormalImage. A MaskBitmap limits the control to the pixels
    /// that are not TransparentColor.
    /// </summary>
    public class SkinnedButton : PictureBox
    {
        private Image normalImage = null;
        private Image activeImage = null;
        private Image depressedImage = null;
        private Image disabledImage = null;
        private Bitmap maskBitmap = null;
        private Color transparentColor = Color.White;

        private bool mouseOver = false;
        private bool mouseDown = false;

        public Image NormalImage
        {
            get { return (normalImage); }
            set { normalImage = value; ShowState(); }
        }

        public Image ActiveImage
        {
            get { return (activeImage); }
            set { activeImage = value; ShowState(); }
        }

        public Image DepressedImage
        {
            get { return (depressedImage); }
            set { depressedImage = value; ShowState(); }
        }

        public Image DisabledImage
        {
            get { return (disabledImage); }
            set { disabledImage = value; ShowState(); }
        }

        public Bitmap MaskBitmap
        {
            get { return (maskBitmap); }
            set { maskBitmap = value; ApplyMask(); }
        }

        // The designer sets this after MaskBitmap, so the mask is applied again.
        public Color TransparentColor
        {
            get { return (transparentColor); }
            set { transparentColor = value; ApplyMask(); }
        }

        protected override void OnEnabledChanged(EventArgs e)
        {
            ShowState();
            base.OnEnabledChanged(e);
        }

        protected override void OnMouseEnter(EventArgs e)
        {
            mouseOver = true;
            ShowState();
            base.OnMouseEnter(e);
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            mouseOver = false;
            mouseDown = false;
            ShowState();
            base.OnMouseLeave(e);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            mouseDown = true;
            ShowState();
            base.OnMouseDown(e);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            mouseDown = false;
            ShowState();
            base.OnMouseUp(e);
        }

        private void ShowState()
        {
            Image image = null;
            if (!Enabled)
                image = disabledImage;
            else if (mouseDown)
                image = depressedImage;
            else if (mouseOver)
                image = activeImage;

            Image = (image != null) ? image : normalImage;
        }

        private void ApplyMask()
        {
            if (maskBitmap == null)
            {
                Region = null;
                return;
            }

            // One rectangle for each run of kept pixels in a row.
            Region region = new Region();
            region.MakeEmpty();
            int transparent = transparentColor.ToArgb();
            for (int y = 0; y < maskBitmap.Height; y++)
            {
                int x = 0;
                while (x < maskBitmap.Width)
                {
                    int start = x;
                    while ((x < maskBitmap.Width) && (maskBitmap.GetPixel(x, y).ToArgb() != transparent))
                        x++;
                    if (x > start)
                        region.Union(new Rectangle(start, y, x - start, 1));
                    x++;
                }
            }
            Region = region;
        }
    }
}
