namespace QuabeNix.Reports.DevEx
{
    using System.Drawing;
    using DevExpress.XtraPrinting;
    using DevExpress.XtraReports.UI;
    using QuabeNix.Units;

    public static class XRControlExtensions
    {
        /// <summary>
        /// Makes the control end at the width given, measured from the left of its band; a control that would be
        /// left with no width, or that is missing, is left alone.
        /// </summary>
        public static void SetWidthSafely([CanBeNull] this XRControl control, DeciInch width)
        {
            if (control == null)
            {
                return;
            }

            SetWidth(control, (float)(width.Value / 10 * control.Dpi));
        }

        /// <summary>
        /// Makes the control as wide as its container, such as the table cell it stands in, less its left offset;
        /// a container with no width yet leaves the control alone.
        /// </summary>
        public static void SetWidthSafely([CanBeNull] this XRControl control, [CanBeNull] XRControl container)
        {
            if (control == null || container == null)
            {
                return;
            }

            var scale = container.Dpi > 0 && control.Dpi > 0 ? control.Dpi / container.Dpi : 1;
            SetWidth(control, container.SizeF.Width * scale);
        }

        public static void SetTextAlignmentSafely([CanBeNull] this XRControl control, TextAlignment alignment)
        {
            if (control == null)
            {
                return;
            }

            control.TextAlignment = alignment;
        }

        private static void SetWidth([NotNull] XRControl control, float right)
        {
            var width = right - control.LocationFloat.X;
            if (width > 0)
            {
                control.SizeF = new SizeF(width, control.SizeF.Height);
            }
        }
    }
}
