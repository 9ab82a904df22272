/*
 * Converts a System.Drawing bitmap to a WPF BitmapImage by saving it as PNG into a memory stream
 * and decoding that stream.
 */
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace EvriTra.Wpf.Extensions
{
    public static class ImageSourceExtensions
    {
        /// <summary>The bitmap as a WPF image, for ribbon buttons and WPF views.</summary>
        public static ImageSource BitmapToImageSource(this Bitmap bitmap)
        {
            using (var memory = new MemoryStream())
            {
                bitmap.Save(memory, ImageFormat.Png);
                // Save leaves the position at the end; decoding reads from here.
                memory.Position = 0;
                var image = new BitmapImage();
                image.BeginInit();
                image.StreamSource = memory;
                // OnLoad decodes the whole stream in EndInit, so the image outlives the disposed
                // stream.
                image.CacheOption = BitmapCacheOption.OnLoad;
                image.EndInit();
                return image;
            }
        }
    }
}
