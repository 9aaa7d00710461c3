namespace QuabeNix.ZALVOTODeploy.Integration.ZALVOTOInventory
{
    using System;
    using System.Collections.Generic;
    using System.Threading.Tasks;
    using System.Windows;
    using QuabeNix.Controls;

    /// <summary>
    /// ZALVOTO Inventory's tree of collections, to choose one from.
    /// </summary>
    internal sealed partial class CollectionTree
    {
        public CollectionTree()
        {
            InitializeComponent();
        }

        public event EventHandler SelectionChanged;

        [CanBeNull]
        public ZALVOTOInventoryCollectionViewModel SelectedCollection => List.SelectedItem as ZALVOTOInventoryCollectionViewModel;

        /// <summary>
        /// Shows the collections when they have been read; a failure to read them is shown to the user.
        /// </summary>
        public async void ShowCollections([NotNull] Task<IEnumerable<ZALVOTOInventoryNodeViewModel>> collections)
        {
            try
            {
                List.ItemsSource = await collections;
            }
            catch (Exception ex)
            {
                Prompt.Warning(ex);
            }
        }

        private void List_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e) => SelectionChanged?.Invoke(this, EventArgs.Empty);
    }
}
