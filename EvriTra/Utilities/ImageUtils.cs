using System.Drawing;

namespace EvriTra.Utilities
{
    public static class ImageUtils
    {
        /// <summary>
        /// Draws the update mark over the bottom-right corner of the image, on a copy.
        /// </summary>
        public static void AddUpdateImage(ref Image image, Image updateMark)
        {
            var marked = new Bitmap(image);
            using (var graphics = Graphics.FromImage(marked))
            {
                int size = System.Math.Min(marked.Width, marked.Height) / 2;
                graphics.DrawImage(updateMark, marked.Width - size, marked.Height - size, size, size);
            }
            image = marked;
        }
    }
}
