namespace QuabeNix.Resources
{
    using System.Windows;
    using System.Windows.Media;

    /// <summary>
    /// The programs' shared icons, drawn on a 16 by 16 square.
    /// </summary>
    public static class StandardSVGs
    {
        [NotNull]
        public static ImageSource Lock { get; } = Icon(Brushes.DarkGoldenrod, "M4,7 V5 A4,4 0 0 1 12,5 V7 H13 V15 H3 V7 Z M6,7 H10 V5 A2,2 0 0 0 6,5 Z");

        [NotNull]
        public static ImageSource Stop { get; } = Icon(Brushes.Firebrick, "M3,3 H13 V13 H3 Z");

        [NotNull]
        public static ImageSource Folder { get; } = Icon(Brushes.Goldenrod, "M1,3 H6 L8,5 H15 V13 H1 Z");

        /// <summary>
        /// An icon of one shape in one colour, on the 16 by 16 square.
        /// </summary>
        [NotNull]
        public static ImageSource Icon([NotNull] Brush brush, [NotNull] string geometry)
        {
            var drawing = new DrawingGroup();
            drawing.Children.Add(new GeometryDrawing(Brushes.Transparent, null, new RectangleGeometry(new Rect(0, 0, 16, 16))));
            drawing.Children.Add(new GeometryDrawing(brush, null, Geometry.Parse(geometry)));
            var image = new DrawingImage(drawing);
            image.Freeze();
            return image;
        }
    }
}
