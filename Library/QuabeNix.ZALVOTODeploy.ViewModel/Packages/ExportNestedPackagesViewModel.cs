namespace QuabeNix.ZALVOTODeploy.ViewModel.Diagnose
{
    using System.Collections.Generic;
    using System.Linq;
    using QuabeNix.Controls;
    using QuabeNix.Data;
    using QuabeNix.UI;
    using QuabeNix.ZALVOTODeploy.Packages;

    /// <summary>
    /// What a package's export writes: the package and, as ExportNestedPackagesDialog asks, the packages that its
    /// nested package steps deploy.
    /// </summary>
    public sealed class ExportNestedPackagesViewModel : NotifyObject
    {
        [NotNull]
        private static readonly DatabaseSetting<bool> DisablePopupSetting = new DatabaseSetting<bool>("Export.DisableNestedPackagesPopup", false);

        public ExportNestedPackagesViewModel()
        {
            Export = new RelayCommand<ICloseable>(window =>
            {
                Canceled = false;
                window?.Close();
            });
        }

        [CanBeNull]
        private PackageViewModel _package;

        /// <summary>
        /// The package to export; the dialog's list of nested packages follows it.
        /// </summary>
        [CanBeNull]
        public PackageViewModel Package
        {
            get => _package;
            set
            {
                if (SetField(ref _package, value))
                {
                    NotifyPropertyChanged(nameof(NestedPackages));
                }
            }
        }

        /// <summary>
        /// Whether the dialog was closed without Export.
        /// </summary>
        public bool Canceled { get; private set; } = true;

        public bool IncludeNestedPackages { get; set; } = true;

        /// <summary>
        /// Whether the export writes the nested packages without asking (ExportPackageSettingsControl).
        /// </summary>
        public bool DisablePopup
        {
            get { return DisablePopupSetting.Value; }
            set { DisablePopupSetting.Value = value; }
        }

        [NotNull]
        public RelayCommand<ICloseable> Export { get; }

        /// <summary>
        /// The packages that the package's nested package steps deploy, and theirs in turn.
        /// </summary>
        [NotNull]
        public List<PackageViewModel> NestedPackages
        {
            get
            {
                var packages = new List<PackageViewModel>();
                var next = new Queue<PackageViewModel>(Package == null ? Enumerable.Empty<PackageViewModel>() : new[] { Package });
                while (next.Count > 0)
                {
                    foreach (var nested in next.Dequeue().Steps.OfType<NestedPackageStepViewModel>().Select(step => step.TargetPackage))
                    {
                        if (nested != null && nested != Package && !packages.Contains(nested))
                        {
                            packages.Add(nested);
                            next.Enqueue(nested);
                        }
                    }
                }

                return packages;
            }
        }

        /// <summary>
        /// Whether the export asks first: the package has nested packages and the popup is not turned off.
        /// </summary>
        public bool IsPromptNeeded => !DisablePopup && NestedPackages.Any();

        /// <summary>
        /// The package, then its nested packages unless the dialog left them out.
        /// </summary>
        [NotNull]
        public IEnumerable<IExportable> ExportItems => new IExportable[] { Assert.NotNull(Package).Node }
            .Concat(IncludeNestedPackages ? NestedPackages.Select(package => package.Node) : Enumerable.Empty<IExportable>());
    }
}
