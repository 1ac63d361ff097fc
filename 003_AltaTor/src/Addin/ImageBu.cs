using System;
using System.Drawing;
using System.Windows.Forms;

namespace AltaTor.Addin
{
    /// <summary>
    /// An image button: shows Img, and ImgHover while the mouse is over it.
    /// </summary>
    public class ImageBu : PictureBox
    {
        private Image img;

        public Image Img
        {
            get { return img; }
            set { img = value; this.Image = value; }
        }

        public Image ImgHover { get; set; }

        protected override void OnMouseEnter(EventArgs e)
        {
            if (ImgHover != null) this.Image = ImgHover;
            base.OnMouseEnter(e);
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            this.Image = img;
            base.OnMouseLeave(e);
        }
    }
}
