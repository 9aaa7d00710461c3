using System.Windows.Media;
using static QuabeNix.Resources.StandardSVGs;

namespace QuabeNix.ZALVOTODeploy
{
    /// <summary>
    /// The console's own icons, drawn on a 16 by 16 square.
    /// </summary>
    public static class ApplicationSVGs
    {
        [NotNull]
        public static ImageSource Deployment { get; } = Icon(Brushes.SteelBlue, "M1,6 H8 V2 L15,8 L8,14 V10 H1 Z");

        [NotNull]
        public static ImageSource DeploymentStart { get; } = Icon(Brushes.ForestGreen, "M4,2 L14,8 L4,14 Z");

        [NotNull]
        public static ImageSource RetryFailed { get; } = Icon(Brushes.Firebrick, "M8,1 L12,4 L8,7 V5 A3.5,3.5 0 1 0 11.5,8.5 H13.5 A5.5,5.5 0 1 1 8,3 Z");

        [NotNull]
        public static ImageSource AttachPackage { get; } = Icon(Brushes.ForestGreen, "M2,2 H10 V10 H2 Z M11,11 H13 V13 H15 V15 H13 H11 Z");

        [NotNull]
        public static ImageSource TargetList { get; } = Icon(Brushes.SteelBlue, "M2,2 H14 V4 H2 Z M2,7 H14 V9 H2 Z M2,12 H14 V14 H2 Z");

        [NotNull]
        public static ImageSource Spiceworks { get; } = Icon(Brushes.DarkOrange, "M8,1 A7,7 0 1 0 8.1,1 Z");

        [NotNull]
        public static ImageSource Package { get; } = Icon(Brushes.Peru, "M2,4 L8,1 L14,4 V12 L8,15 L2,12 Z");

        [NotNull]
        public static ImageSource AutoDeploy { get; } = Icon(Brushes.ForestGreen, "M2,4 L8,1 L14,4 V12 L8,15 L2,12 Z M6,5 L11,8 L6,11 Z");

        [NotNull]
        public static ImageSource PackageSteps { get; } = Icon(Brushes.Peru, "M2,2 H14 V5 H2 Z M2,6.5 H14 V9.5 H2 Z M2,11 H14 V14 H2 Z");
    }
}
