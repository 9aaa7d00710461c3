namespace QuabeNix.ZALVOTODeploy.Integration.ZALVOTOInventory;

using QuabeNix.Application;

/// <summary>
/// Reports that ZALVOTO Inventory is not installed.
/// </summary>
internal sealed partial class InventoryNotInstalledWindow
{
    /// <summary>
    /// Initializes a new instance of the <see cref="InventoryNotInstalledWindow"/> class.
    /// </summary>
    public InventoryNotInstalledWindow() {
        this.InitializeComponent();
    }

    #region Event Handlers

    private void Hyperlink_Click(
        object sender,
        System.Windows.RoutedEventArgs e)
    {
        // Opens the documentation redirect for getting the product, as this window only reports
        // that it is missing.
        Documentation.OpenRedirect("get-pdqinventory", null);
    }

    #endregion Event Handlers
}
