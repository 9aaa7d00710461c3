/*
 * A dialog announcing a newly granted enterprise trial, with the remaining days shown as a
 * pluralised count. A static initializer subscribes to the license commands' trial-success event.
 * When that event fires, the package library is reloaded from subscription XML and the dialog is
 * then shown modally over the main window.
 */
using QuabeNix;
using QuabeNix.Application;
using QuabeNix.Containers;
using QuabeNix.Controls;
using QuabeNix.License;
using QuabeNix.Subscription;
using System.Windows;
using App = QuabeNix.ZALVOTODeploy.App;

namespace QuabeNix.ZALVOTODeploy.Library {
    public partial class NewEnterpriseTrialDialog : AAWindow {
        public NewEnterpriseTrialDialog() {
            InitializeComponent();
            DescriptionText.Text = DeployAppStrings.New_Enterprise_Trial_Window_Description.FormatWith( SharedStrings.Day_Count_Format.Plural( ProductLicenseViewModel.Current.DaysRemaining ) );
        }

        public static string SupportEmail => "support@vendor.example";

        [ViewModelEventInitializer]
        private static void ViewModelEventInitializer( ) {
            ProductLicenseViewModel.Current.Commands.OnGetEnterpriseTrialSuccess.Published += OnGetEnterpriseTrialSuccess_Published;
        }

        private static void OnGetEnterpriseTrialSuccess_Published( ) {
            var packageLibraryElement = SubscriptionClient.Current.GetXmlEitherServiceOrConsole( "PackageLibrary" );
            // The library is updated before the dialog is created, so the dialog opens over
            // refreshed package data.
            PackageLibraryClient.Current.Update( packageLibraryElement );
            new NewEnterpriseTrialDialog().ShowDialog( App.MainWindow );
        }
    }
}
