/*
 * Shows a fixed inventory icon in a collection item; the shared static image is frozen when
 * possible, which makes it read-only and shareable across instances.
 */
using System.Windows.Media;

namespace QuabeNix.ZALVOTODeploy.Targets
{
    internal sealed partial class TargetZALVOTOInventoryCollectionItem
    {
        public TargetZALVOTOInventoryCollectionItem()
        {
            InitializeComponent();

            if (_icon.CanFreeze)
            {
                _icon.Freeze();
            }

            Icon.Source = _icon;
        }

        static readonly ImageSource _icon = QuabeNix.Resources.StandardSVGs.ZALVOTOInventory;
    }
}
