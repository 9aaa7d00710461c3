namespace QuabeNix.ZALVOTODeploy.Packages
{
    using System.Linq;

    /// <summary>
    /// A step that deploys another package, whose steps a deployment can start at.
    /// </summary>
    public sealed class NestedPackageStepViewModel : PackageStepViewModel
    {
        [NotNull]
        public static readonly NotifyProperty TargetPackageProperty = new NotifyProperty(nameof(TargetPackage));

        [CanBeNull]
        private PackageViewModel _targetPackage;

        public NestedPackageStepViewModel([NotNull] PackageDefinitionViewModel definition, [NotNull] PackageStep model, [CanBeNull] PackageViewModel targetPackage)
            : base(definition, model)
        {
            _targetPackage = targetPackage;
        }

        /// <summary>
        /// The package that the step deploys.
        /// </summary>
        [CanBeNull]
        public PackageViewModel TargetPackage
        {
            get => _targetPackage;
            set => SetField(ref _targetPackage, value);
        }

        /// <summary>
        /// Has the package chooser (SelectPackageWindow) choose the package the step deploys, the step's own package
        /// left out; false when the chooser was closed without one.
        /// </summary>
        public bool ChoosePackage()
        {
            var args = new PromptForPackageDetailsEventArgs(Help.HelpTopics.Deploy_Once_SelectPackageWindow);
            if (Package != null)
            {
                args.InitialSelectionLocal.Add(Package.Id);
            }

            var chosen = PackageDetailsViewModel.CommandHandlers.PromptForPackages(args) ? args.Selection.OfType<PackageDetailsPackageViewModel>().FirstOrDefault() : null;
            if (chosen != null)
            {
                TargetPackage = chosen.Package;
            }

            return chosen != null;
        }

        public override string Error => TargetPackage == null ? DeployAppStrings.Nested_Package_Step_Package_Required.FormatWith(GetSequenceDisplay(true)) : null;

        protected override PackageStep NewModel() => new NestedPackageStep { NestedPackageId = TargetPackage?.Id.Value ?? 0 };
    }
}
