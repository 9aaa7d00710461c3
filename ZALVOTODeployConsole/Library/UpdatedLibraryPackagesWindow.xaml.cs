/*
 * Single-instance window that restores its saved size and closes itself when the advanced
 * subscription is no longer active.
 */
using System.Linq;
using System.Windows;
using QuabeNix.Containers;
using QuabeNix.Controls;
using QuabeNix.General;
using QuabeNix.Subscription;

namespace QuabeNix.ZALVOTODeploy.Library
{
    public partial class UpdatedLibraryPackagesWindow : Window
    {
        public UpdatedLibraryPackagesWindow()
        {
            InitializeComponent();

            this.Settings().ReadWindowSize(this);
            SubscriptionViewModel.Current.IsActiveAdvanced.Changed.Subscribe(SubscriptionChanged);
        }

        private void SubscriptionChanged(object sender, WatchFieldChangeEventArgs<bool> e)
        {
            // A change to true leaves the window as it is; only a change to false closes it.
            if (!e.NewValue)
                Close();
        }

        public static void Open()
        {
            // Open reuses any window of this type already in the application's window list, so
            // repeated calls show a single window. Activate brings that window to the front when
            // it was already open.
            var existingWindow = App.Current.Windows.OfType<UpdatedLibraryPackagesWindow>().FirstOrDefault();
            var window = existingWindow ?? new UpdatedLibraryPackagesWindow();
            window.Show();
            window.Activate();
        }
    }
}
