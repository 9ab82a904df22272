/*
 * Makes thumbnails of a fixed size: the file's image is scaled by a single factor, up or down, to
 * fit inside the size, then drawn centred on a white bitmap.
 */
using System;
using System.Drawing;

namespace EvriTra.Revit.SmartBrowser
{
    public static class ThumbnailExtractor
    {
        /// <summary>
        /// The image in the file scaled to fit the size, keeping its proportions, centred.
        /// </summary>
        public static Image ImageFromFile(string path, Size size)
        {
            using (var image = Image.FromFile(path))
            {
                // For example, 400×200 into 100×100 gives min(0.25, 0.5) = 0.25, so the image is
                // drawn 100×50 at (0, 25).
                double scale = Math.Min((double)size.Width / image.Width, (double)size.Height / image.Height);
                // Very thin images are kept at least one pixel wide and high.
                int width = Math.Max(1, (int)(image.Width * scale));
                int height = Math.Max(1, (int)(image.Height * scale));
                var thumbnail = new Bitmap(size.Width, size.Height);
                using (var graphics = Graphics.FromImage(thumbnail))
                {
                    graphics.Clear(Color.White);
                    graphics.DrawImage(image, (size.Width - width) / 2, (size.Height - height) / 2, width, height);
                }
                return thumbnail;
            }
        }
    }
}
