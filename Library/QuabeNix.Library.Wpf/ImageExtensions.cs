namespace QuabeNix
{
    using System.Drawing;
    using System.Drawing.Imaging;
    using System.IO;
    using System.Windows.Media.Imaging;

    public static class ImageExtensions
    {
        /// <summary>
        /// The icon as a WPF image.
        /// </summary>
        [NotNull]
        public static BitmapImage ToBitmapImage([NotNull] this Icon icon)
        {
            var stream = new MemoryStream();
            icon.ToBitmap().Save(stream, ImageFormat.Png);
            stream.Position = 0;
            var image = new BitmapImage();
            image.BeginInit();
            image.StreamSource = stream;
            image.CacheOption = BitmapCacheOption.OnLoad;
            image.EndInit();
            return image;
        }

        /// <summary>
        /// The icon as a WPF image source.
        /// </summary>
        [NotNull]
        public static BitmapSource ToBitmapSource([NotNull] this Icon icon) => icon.ToBitmapImage();
    }
}
