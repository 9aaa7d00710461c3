namespace QuabeNix.ZALVOTODeploy
{
    using QuabeNix.ZALVOTODeploy.Packages;

    /// <summary>
    /// A package attached to a schedule: a row of ScheduleViewModel.Packages, over the package's view-model.
    /// </summary>
    public sealed class SchedulePackageViewModel
    {
        public SchedulePackageViewModel([NotNull] PackageViewModel package)
        {
            Package = package;
        }

        [NotNull]
        public PackageViewModel Package { get; }

        [NotNull]
        public PackageId Id => Package.Id;

        [NotNull]
        public string Name => Package.Name;

        [NotNull]
        public string Path => Package.Path;

        public bool CanDeploy => Package.CanDeploy;

        [NotNull]
        public Package Model => Package.Model;

        [NotNull]
        public PackageDetailsPackageViewModel PackageDetailsViewModel => Package.PackageDetailsViewModel;

        public override bool Equals(object obj) => obj is SchedulePackageViewModel other && other.Id == Id;

        public override int GetHashCode() => Id.GetHashCode();
    }
}
