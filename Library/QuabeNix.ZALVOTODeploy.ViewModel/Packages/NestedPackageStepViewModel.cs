namespace QuabeNix.ZALVOTODeploy.Packages
{
    /// <summary>
    /// A step that deploys another package, whose steps a deployment can start at.
    /// </summary>
    public sealed class NestedPackageStepViewModel : PackageStepViewModel
    {
        public NestedPackageStepViewModel([NotNull] PackageDefinitionViewModel definition, [NotNull] PackageStep model, [CanBeNull] PackageViewModel targetPackage)
            : base(definition, model)
        {
            TargetPackage = targetPackage;
        }

        /// <summary>
        /// The package that the step deploys.
        /// </summary>
        [CanBeNull]
        public PackageViewModel TargetPackage { get; }
    }
}
