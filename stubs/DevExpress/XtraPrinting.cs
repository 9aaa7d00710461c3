// Stand-in for DevExpress, a commercial UI suite not available here. Holds only what the console's
// code names from DevExpress.XtraPrinting.

using System;

namespace DevExpress.XtraPrinting
{
    public struct PaddingInfo
    {
        public PaddingInfo(int left, int right, int top, int bottom, float dpi)
        {
            Left = left;
            Right = right;
            Top = top;
            Bottom = bottom;
            Dpi = dpi;
        }

        public int Left { get; }

        public int Right { get; }

        public int Top { get; }

        public int Bottom { get; }

        public float Dpi { get; }
    }

    public enum TextAlignment
    {
        TopLeft,
        MiddleLeft,
        MiddleCenter
    }

    [Flags]
    public enum BorderSide
    {
        Left = 1,
        Top = 2,
        Right = 4,
        Bottom = 8,
        All = Left | Top | Right | Bottom
    }

    public enum PageInfo
    {
        UserName
    }

    public enum TextExportMode
    {
        Text
    }

    public class PdfExportOptions
    {
    }

    public class XlsExportOptions
    {
        public XlsExportOptions(TextExportMode textExportMode)
        {
            TextExportMode = textExportMode;
        }

        public TextExportMode TextExportMode { get; }
    }

    public class XlsxExportOptions
    {
        public XlsxExportOptions(TextExportMode textExportMode)
        {
            TextExportMode = textExportMode;
        }

        public TextExportMode TextExportMode { get; }
    }
}
