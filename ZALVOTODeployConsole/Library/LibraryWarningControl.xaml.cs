/*
 * Code-behind for a warning user control; it only loads its markup.
 */
using QuabeNix.Controls;

namespace QuabeNix.ZALVOTODeploy.Library {
    public partial class LibraryWarningControl : AAUserControl {
        public LibraryWarningControl() {
            InitializeComponent();
        }
    }
}
