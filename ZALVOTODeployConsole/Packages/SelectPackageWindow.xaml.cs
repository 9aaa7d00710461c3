namespace QuabeNix.ZALVOTODeploy.Packages
{
    using System.Linq;
    using System.Windows;
    using QuabeNix.Application;
    using QuabeNix.Controls;

    /// <summary>
    /// The package chooser: the package tree, without the packages chosen before, to choose more from.
    /// </summary>
    internal sealed partial class SelectPackageWindow : AAWindow
    {
        [NotNull]
        private readonly PromptForPackageDetailsEventArgs _args;

        private SelectPackageWindow([NotNull] PromptForPackageDetailsEventArgs args)
        {
            _args = args;
            InitializeComponent();
            using (var settings = this.Settings())
            {
                settings.ReadWindowSize(this);
            }

            PackageViewModel.AllPackages
                .Where(package => args.InitialSelectionLocal.Contains(package.Id))
                .ForEach(package => Tree.HidePackage(new PackageDetailsPackageViewModel(package)));
        }

        [ViewModelEventInitializer]
        private static void ViewModelEventInitializer()
        {
            PackageDetailsViewModel.CommandHandlers.OnPromptForPackages.Published += OnPromptForPackages_Published;
        }

        private static void OnPromptForPackages_Published([NotNull] PromptForPackageDetailsEventArgs args)
        {
            new SelectPackageWindow(args).ShowDialog(ProductApplication.ActiveWindow);
        }

        private void OKButton_Click(object sender, RoutedEventArgs e)
        {
            _args.Accept(Tree.GetSelectedPackages().ToList());
            DialogResult = true;
        }
    }
}
