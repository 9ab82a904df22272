// Stand-in for WPF's PresentationCore (System.Windows.Media.ImageSource, System.Windows.Media.Imaging
// BitmapSource and BitmapImage) where WPF is absent: an image read from a stream keeps its bytes and
// its size (read through System.Drawing).
using System.ComponentModel;
using System.IO;

namespace System.Windows.Media
{
    public abstract class ImageSource : Freezable
    {
        public abstract double Width { get; }
        public abstract double Height { get; }
    }
}

namespace System.Windows.Media.Imaging
{
    public enum BitmapCacheOption { Default = 0, OnDemand = 0, OnLoad = 1, None = 2 }

    public abstract class BitmapSource : ImageSource
    {
        public int PixelWidth { get; protected set; }
        public int PixelHeight { get; protected set; }
        /// <summary>
        /// Width and Height here equal the pixel size whatever the image's resolution, unlike WPF,
        /// where they are device-independent units: pixels times 96 over the image's DPI.
        /// </summary>
        public override double Width => PixelWidth;
        public override double Height => PixelHeight;
    }

    public class BitmapImage : BitmapSource, ISupportInitialize
    {
        public Stream StreamSource { get; set; }
        public BitmapCacheOption CacheOption { get; set; }

        /// <summary>The image's bytes, read at EndInit.</summary>
        public byte[] Bytes { get; private set; }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
            if (StreamSource == null)
                throw new InvalidOperationException("Property 'StreamSource' or 'UriSource' must be set.");
            using (var copy = new MemoryStream())
            {
                StreamSource.CopyTo(copy);
                Bytes = copy.ToArray();
            }
            using (var bitmap = new System.Drawing.Bitmap(new MemoryStream(Bytes)))
            {
                PixelWidth = bitmap.Width;
                PixelHeight = bitmap.Height;
            }
        }

        protected override Freezable CreateInstanceCore() => new BitmapImage();
    }
}
