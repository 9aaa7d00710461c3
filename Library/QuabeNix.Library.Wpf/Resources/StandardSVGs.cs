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
        public static ImageSource Schedule { get; } = Icon(Brushes.SteelBlue, "M8,1 A7,7 0 1 1 7.99,1 Z M7,4 V9 H11 V7.5 H8.5 V4 Z");

        [NotNull]
        public static ImageSource ScheduleEdit { get; } = Icon(Brushes.SteelBlue, "M7,1 A6,6 0 1 1 6.99,1 Z M11,15 L15,11 L13.5,9.5 L9.5,13.5 Z");

        [NotNull]
        public static ImageSource AttachSchedule { get; } = Icon(Brushes.ForestGreen, "M6,1 A5,5 0 1 1 5.99,1 Z M11,11 H13 V13 H15 V15 H13 H11 Z");

        [NotNull]
        public static ImageSource DetachSchedule { get; } = Icon(Brushes.Firebrick, "M6,1 A5,5 0 1 1 5.99,1 Z M10,13 H16 V15 H10 Z");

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

        [NotNull]
        public static ImageSource ActiveDirectory { get; } = Icon(Brushes.SteelBlue, "M2,2 H14 V6 H2 Z M2,10 H14 V14 H2 Z M7,6 H9 V10 H7 Z");

        [NotNull]
        public static ImageSource ZALVOTOInventory { get; } = Icon(Brushes.SeaGreen, "M2,3 H14 V6 H2 Z M2,7 H14 V10 H2 Z M2,11 H14 V14 H2 Z");

        [NotNull]
        public static ImageSource Display { get; } = Icon(Brushes.DimGray, "M1,2 H15 V11 H9 V13 H11 V14 H5 V13 H7 V11 H1 Z");

        [NotNull]
        public static ImageSource File { get; } = Icon(Brushes.Gray, "M3,1 H10 L13,4 V15 H3 Z");

        [NotNull]
        public static ImageSource Cut { get; } = Icon(Brushes.DimGray, "M4,1 L8,8 L12,1 H13 L9,9.5 A3,3 0 1 1 8,8.5 A3,3 0 1 1 7,9.5 L3,1 Z");

        [NotNull]
        public static ImageSource Copy { get; } = Icon(Brushes.DimGray, "M2,1 H10 V4 H14 V15 H6 V12 H2 Z M7,5 V14 H13 V5 Z");

        [NotNull]
        public static ImageSource Paste { get; } = Icon(Brushes.SaddleBrown, "M3,2 H6 V1 H10 V2 H13 V15 H3 Z M6,6 V13 H12 V6 Z");

        [NotNull]
        public static ImageSource ConnectLogo { get; } = Icon(Brushes.DodgerBlue, "M8,1 A7,7 0 1 1 7.99,1 Z M5,7 H11 V9 H5 Z");

        [NotNull]
        public static ImageSource CollectionFolder { get; } = Icon(Brushes.Goldenrod, "M1,3 H6 L8,5 H15 V14 H1 Z");

        [NotNull]
        public static ImageSource Download { get; } = Icon(Brushes.SteelBlue, "M7,1 H9 V9 L12,6 L13,7 L8,12 L3,7 L4,6 L7,9 Z M2,13 H14 V15 H2 Z");

        [NotNull]
        public static ImageSource ResetSettings { get; } = Icon(Brushes.DarkOrange, "M8,2 A6,6 0 1 1 2,8 H4 A4,4 0 1 0 8,4 V6 L5,3 L8,0 Z");
    }
}
