using QuabeNix.Controls;

namespace QuabeNix.ZALVOTODeploy.Targets {

    /// <summary>
    /// Interaction logic for TargetSpiceworksGroupItem.xaml
    /// </summary>
    internal sealed partial class TargetSpiceworksGroupItem : AAUserControl {

        public TargetSpiceworksGroupItem() {
            InitializeComponent();

            Icon.Source = ApplicationSVGs.Spiceworks;
            // Freeze only when allowed, because freezing an unfreezable source throws
            // InvalidOperationException.
            if (Icon.Source.CanFreeze)
                Icon.Source.Freeze(); // Optimize performance in list view.
        }
    }
}
