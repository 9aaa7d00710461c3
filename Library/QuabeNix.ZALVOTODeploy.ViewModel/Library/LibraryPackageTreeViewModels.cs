namespace QuabeNix.ZALVOTODeploy.Library
{
    using QuabeNix.Containers;
    using QuabeNix.MainTree;

    /// <summary>
    /// A package of the package library, as a package tree shows it.
    /// </summary>
    public sealed partial class LibraryPackageViewModel : IMainTreeNodeViewModel
    {
        internal LibraryPackageViewModel([NotNull] string name)
        {
            Name = name;
            Node = new LibraryPackageViewModelNode(this);
        }

        [NotNull]
        public string Name { get; }

        [NotNull]
        public MainTreeNode Node { get; }
    }

    public sealed class LibraryPackageViewModelNode : MainTreeNode
    {
        public LibraryPackageViewModelNode([NotNull] LibraryPackageViewModel viewModel)
            : base(viewModel)
        {
            ViewModel = viewModel;
        }

        [NotNull]
        public LibraryPackageViewModel ViewModel { get; }

        public override string Name => ViewModel.Name;

        public override string NodeKey => "LibraryPackage:" + ViewModel.Name;
    }

    /// <summary>
    /// A category of the package library and its packages.
    /// </summary>
    public sealed class LibraryPackageCategoryViewModel
    {
        internal LibraryPackageCategoryViewModel([NotNull] string name)
        {
            Name = name;
            Node = new LibraryPackageCategoryViewModelNode(this);
        }

        [NotNull]
        public string Name { get; }

        [NotNull]
        public NotifyCollection<LibraryPackageViewModel> Packages { get; } = new NotifyCollection<LibraryPackageViewModel>();

        [NotNull]
        public LibraryPackageCategoryViewModelNode Node { get; }
    }

    public sealed class LibraryPackageCategoryViewModelNode : MainTreeNode
    {
        public LibraryPackageCategoryViewModelNode([NotNull] LibraryPackageCategoryViewModel viewModel)
            : base(viewModel)
        {
            ViewModel = viewModel;
        }

        [NotNull]
        public LibraryPackageCategoryViewModel ViewModel { get; }

        public override string Name => ViewModel.Name;

        public override string NodeKey => "LibraryCategory:" + ViewModel.Name;
    }

    /// <summary>
    /// A vendor of the package library's packages and its packages.
    /// </summary>
    public sealed class LibraryPackageVendorViewModel
    {
        internal LibraryPackageVendorViewModel([NotNull] string name)
        {
            Name = name;
            Node = new LibraryPackageVendorViewModelNode(this);
        }

        [NotNull]
        public string Name { get; }

        [NotNull]
        public NotifyCollection<LibraryPackageViewModel> Packages { get; } = new NotifyCollection<LibraryPackageViewModel>();

        [NotNull]
        public LibraryPackageVendorViewModelNode Node { get; }
    }

    public sealed class LibraryPackageVendorViewModelNode : MainTreeNode
    {
        public LibraryPackageVendorViewModelNode([NotNull] LibraryPackageVendorViewModel viewModel)
            : base(viewModel)
        {
            ViewModel = viewModel;
        }

        [NotNull]
        public LibraryPackageVendorViewModel ViewModel { get; }

        public override string Name => ViewModel.Name;

        public override string NodeKey => "LibraryVendor:" + ViewModel.Name;
    }
}
