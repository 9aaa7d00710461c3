/*
 * Code-behind for the package library trial limit control; it only loads its markup.
 */
using QuabeNix.Controls;
using System.Windows;

namespace QuabeNix.ZALVOTODeploy.Library {
    [PublicAPI]
    public partial class PackageLibraryTrialLimitControl : AAUserControl {
        public PackageLibraryTrialLimitControl() {
            InitializeComponent();
        }
    }
}
