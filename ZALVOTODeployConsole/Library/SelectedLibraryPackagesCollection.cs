/*
 * Holds the set of selected library package view models in a table grid. The copy constructor
 * passes an existing selection to the base.
 */
using QuabeNix.DevEx;

namespace QuabeNix.ZALVOTODeploy.Library;

public class SelectedLibraryPackagesCollection : TableGridSelectedObjects <LibraryPackageViewModel>
{
    #region Construction

    public SelectedLibraryPackagesCollection(SelectedLibraryPackagesCollection selectedPackages) : base(selectedPackages)
    {
    }

    public SelectedLibraryPackagesCollection()
    {
    }

    #endregion
}
