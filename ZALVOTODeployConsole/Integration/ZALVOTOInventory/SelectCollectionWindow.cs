/*
 * Lets the user pick one collection from a tree filled from a task of inventory nodes.
 * SelectCollection opens the window modally over the active window and returns the tree's
 * selection only when the dialog result is true, otherwise null.
 */
namespace QuabeNix.ZALVOTODeploy.Integration.ZALVOTOInventory;

using QuabeNix;
using QuabeNix.Controls;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Markup;

/// <summary>
/// Selects collections.
/// </summary>
internal sealed partial class SelectCollectionWindow
{
    #region Constructors and Destructors

    /// <summary>
    /// Initializes a new instance of the <see cref="SelectCollectionWindow"/> class.
    /// </summary>
    public SelectCollectionWindow(Task<IEnumerable<ZALVOTOInventoryNodeViewModel>> collections)
    {
        this.InitializeComponent();
        // In design mode the constructor stops here, so no saved window size is read and no
        // collections are loaded.
        if (this.GetIsDesignMode()) {
            return;
        }

        using (var settings = this.Settings()) {
            settings.ReadWindowSize(this);
        }

        this.Tree.ShowCollections(collections);
    }

    #endregion Constructors and Destructors

    #region Properties

    internal ZALVOTOInventoryCollectionViewModel SelectedCollection => this.Tree.SelectedCollection;

    #endregion Properties

    #region Methods

    private void SaveCommand_CanExecute(
        object sender,
        [NotNull] System.Windows.Input.CanExecuteRoutedEventArgs e)
    {
        // Save stays disabled until the window is loaded and a collection is selected; a selection
        // whose Type is "CollectionLibraryRoot" never enables it.
        e.CanExecute = this.IsLoaded && this.SelectedCollection is not null && !this.SelectedCollection.Type.Equals("CollectionLibraryRoot");
    }

    private void SaveCommand_Executed(
        object sender,
        System.Windows.Input.ExecutedRoutedEventArgs e)
    {
        // Closing with true makes SelectCollection return the selection instead of null.
        this.Close(true);
    }

    internal static ZALVOTOInventoryCollectionViewModel SelectCollection(Task<IEnumerable<ZALVOTOInventoryNodeViewModel>> collections)
    {
        SelectCollectionWindow window = new(collections);

        return window.ShowDialog(QuabeNix.Application.ProductApplication.ActiveWindow) ? window.SelectedCollection : null;
    }

    #endregion Methods
}
