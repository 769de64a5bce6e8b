using System.Drawing;
using System.Drawing.Imaging;

namespace WinCtls
{
    /// <summary>
    /// One tile of a skinned frame: a bitmap drawn into its own rectangle.
    /// </summary>
    public class PartBase
    {
        public int X { get; set; }
        public int Y { get; set; }
        public int Width { get; set; }
        public int Height { get; set; }
        public Bitmap BackgroundBitmap { get; set; }

        /// <summary>
        /// Stretches the bitmap over X, Y, Width, Height with the attributes given (null for none).
        /// </summary>
        public void DrawSelf(Graphics g, ImageAttributes imageAttr)
        {
            if (BackgroundBitmap == null)
                return;
            g.DrawImage(BackgroundBitmap, new Rectangle(X, Y, Width, Height), 0, 0,
                BackgroundBitmap.Width, BackgroundBitmap.Height, GraphicsUnit.Pixel, imageAttr);
        }
    }
}
