namespace QuabeNix.Library
{
    using DevExpress.XtraReports.UI;
    using QuabeNix.Reports.DevEx;
    using QuabeNix.Units;

    public static class XRControlLengthExtensions
    {
        /// <summary>
        /// Makes the control end at the width given in tenths of an inch.
        /// </summary>
        public static void SetWidthSafely([CanBeNull] this XRControl control, double width)
        {
            control.SetWidthSafely(new DeciInch(width));
        }
    }
}
