using System.Drawing;

namespace Qualemex
{
    public static class ScreenAreaClipper
    {
        /// <summary>
        /// Copies the screen pixels of the area into a new bitmap.
        /// </summary>
        public static Bitmap CaptureImage(Point location, Size size)
        {
            var image = new Bitmap(size.Width, size.Height);
            using (var graphics = Graphics.FromImage(image))
            {
                graphics.CopyFromScreen(location, Point.Empty, size);
            }
            return image;
        }
    }
}
