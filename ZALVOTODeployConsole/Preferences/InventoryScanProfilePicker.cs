namespace QuabeNix.ZALVOTODeploy.Preferences
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media;
    using QuabeNix.ZALVOTODeploy.Integration.ZALVOTOInventory;
    using QuabeNix.ZALVOTODeploy.Packages;

    /// <summary>
    /// Chooses the ZALVOTO Inventory scan profile of the window it is in, when that window is an
    /// IScanProfileSelector. The first item, none, keeps the default profile of the ScanProfileSelector
    /// around it.
    /// </summary>
    internal sealed class InventoryScanProfilePicker : ComboBox
    {

        /// <summary>
        /// What the picker calls the default profile of ZALVOTO Inventory.
        /// </summary>
        [NotNull]
        public const string DefaultProfileText = "Default profile";
        private bool _isRefreshing;

        public InventoryScanProfilePicker()
        {
            Loaded += (sender, e) => RefreshItems();
            SelectionChanged += OnSelectionChanged;
        }

        public void RefreshItems()
        {
            var selector = FindSelector();
            var host = Window.GetWindow(this) as IScanProfileSelector;
            var items = new List<Choice> { new Choice(null, (selector?.DefaultScanProfile.AsString() + " " + selector?.DefaultPickerText).Trim()) };
            items.AddRange(InventoryScanProfileViewModel.OpenAll().Select(item => new Choice(item, item.Name)));

            _isRefreshing = true;
            ItemsSource = items;
            SelectedItem = items.FirstOrDefault(item => ReferenceEquals(item.Profile, host?.InventoryScanProfile)) ?? items[0];
            _isRefreshing = false;
        }

        [CanBeNull]
        private ScanProfileSelector FindSelector()
        {
            DependencyObject element = this;
            while (element != null && !(element is ScanProfileSelector))
            {
                element = VisualTreeHelper.GetParent(element) ?? LogicalTreeHelper.GetParent(element);
            }

            return (ScanProfileSelector)element;
        }

        private void OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (!_isRefreshing && Window.GetWindow(this) is IScanProfileSelector host && SelectedItem is Choice choice)
            {
                host.InventoryScanProfile = choice.Profile;
            }
        }

        private sealed class Choice
        {
            public Choice([CanBeNull] InventoryScanProfileViewModel profile, [NotNull] string text)
            {
                Profile = profile;
                Text = text;
            }

            [CanBeNull]
            public InventoryScanProfileViewModel Profile { get; }

            [NotNull]
            public string Text { get; }

            public override string ToString() => Text;
        }
    }
}
