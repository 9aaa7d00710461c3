// Stand-in for DevExpress, a commercial UI suite not available here. Holds only what the console's
// code names from DevExpress.Utils and DevExpress.Drawing.

using System.Drawing.Printing;

namespace DevExpress.Utils
{
    public enum DefaultBoolean
    {
        True,
        False
    }

    public struct PointFloat
    {
        public PointFloat(float x, float y)
        {
            X = x;
            Y = y;
        }

        public float X { get; }

        public float Y { get; }
    }
}

namespace DevExpress.Drawing
{
    public class DXMargins
    {
        public DXMargins(float left, float right, float top, float bottom)
        {
            Left = left;
            Right = right;
            Top = top;
            Bottom = bottom;
        }

        public float Left { get; }

        public float Right { get; }

        public float Top { get; }

        public float Bottom { get; }

        public static implicit operator DXMargins(Margins margins)
        {
            return margins == null ? null : new DXMargins(margins.Left, margins.Right, margins.Top, margins.Bottom);
        }
    }
}
