namespace QuabeNix.ZALVOTODeploy
{
    using System.Collections.Generic;
    using System.Linq;
    using QuabeNix.Containers;

    /// <summary>
    /// A target of a deployment, schedule or target list.
    /// </summary>
    public abstract class TargetViewModel : NotifyObject
    {
        protected TargetViewModel([NotNull] TargetComputer model)
        {
            Model = model;
        }

        [NotNull]
        public TargetComputer Model { get; }

        [NotNull]
        public string Name => Model.Name;
    }

    /// <summary>
    /// A target computer, by its name.
    /// </summary>
    public class TargetComputerViewModel : TargetViewModel
    {
        public TargetComputerViewModel([NotNull] TargetComputer model)
            : base(model)
        {
        }
    }

    /// <summary>
    /// A target computer of a package's deployment, which may start at a chosen step of the package.
    /// </summary>
    public sealed class TargetPackageComputerViewModel : TargetComputerViewModel
    {
        [NotNull]
        public static readonly NotifyProperty StartStepDisplayProperty = new NotifyProperty(nameof(StartStepDisplay));

        public TargetPackageComputerViewModel([NotNull] TargetPackageComputer model)
            : base(model)
        {
            PackageId = model.PackageId;
            StartStep = model.StartStep;
        }

        [NotNull]
        public new TargetPackageComputer Model => (TargetPackageComputer)base.Model;

        /// <summary>
        /// The package of the chosen step: a nested package's when Parents lead to it.
        /// </summary>
        [CanBeNull]
        public PackageId PackageId { get; private set; }

        /// <summary>
        /// The chosen step, by its number in its package.
        /// </summary>
        [CanBeNull]
        public PackageStepId StartStep { get; private set; }

        /// <summary>
        /// The nested packages' steps that lead to the start step.
        /// </summary>
        [CanBeNull]
        public List<KeyValuePair<PackageId, PackageStepId>> Parents { get; private set; }

        /// <summary>
        /// The step the computer starts at, as the target list shows it.
        /// </summary>
        [NotNull]
        public string StartStepDisplay => StartStep == null ? string.Empty : "Start at step " + StartStepNumber;

        /// <summary>
        /// The start step, as the long text of the target list's link tells it.
        /// </summary>
        [NotNull]
        public string ToolTip => StartStep == null ? "Starts at the package's first step" : "Starts at step " + StartStepNumber + " of the package";

        [NotNull]
        private string StartStepNumber => Model.StartStepNumber ?? Model.StartStep?.ToString() ?? string.Empty;

        /// <summary>
        /// Whether the arguments of a step selection name a step to start at; starting at a step needs Pro
        /// (StepSelectionMenuItem shows the lock while it cannot).
        /// </summary>
        public static bool CanSetStartingTargets([CanBeNull] StepSelectionMenuItemArgs args) => args?.PackageId != null && !License.ProductLicense.Current.IsFreeMode;

        /// <summary>
        /// Starts the computer at the step of the package; a nested package's step (with the steps that lead to it) is
        /// stored as the deployed package's step that nests it and the number under it (2.1), as the service reads it.
        /// </summary>
        public void SetPackage([CanBeNull] PackageId packageId, [CanBeNull] PackageStepId stepId, [CanBeNull] List<KeyValuePair<PackageId, PackageStepId>> parents)
        {
            var path = (parents ?? new List<KeyValuePair<PackageId, PackageStepId>>()).Concat(new[] { new KeyValuePair<PackageId, PackageStepId>(packageId, stepId) }).ToList();
            Model.PackageId = path[0].Key;
            Model.StartStep = stepId == null ? null : path[0].Value;
            Model.StartStepNumber = stepId == null || path.Count == 1 ? null : string.Join(".", path.Select(item => item.Value));
            PackageId = packageId;
            StartStep = stepId;
            Parents = parents;
            NotifyPropertyChanged(StartStepDisplayProperty.Name);
        }

        /// <summary>
        /// The step that a step selection menu item chose.
        /// </summary>
        public sealed class StepSelectionMenuItemArgs
        {
            public StepSelectionMenuItemArgs([CanBeNull] PackageId packageId, [CanBeNull] PackageStepId packageStepId, [CanBeNull] List<KeyValuePair<PackageId, PackageStepId>> parents)
            {
                PackageId = packageId;
                PackageStepId = packageStepId;
                Parents = parents;
            }

            [CanBeNull]
            public PackageId PackageId { get; }

            [CanBeNull]
            public PackageStepId PackageStepId { get; }

            [CanBeNull]
            public List<KeyValuePair<PackageId, PackageStepId>> Parents { get; }
        }
    }

    /// <summary>
    /// The targets of a deployment, schedule or target list.
    /// </summary>
    public sealed class TargetsViewModel : NotifyList<TargetViewModel>
    {
        /// <summary>
        /// Adds a computer of each name that is not a target yet.
        /// </summary>
        public void AddComputers([NotNull] IEnumerable<string> names)
        {
            foreach (var name in names.Select(item => item.Trim()).Where(item => item.IsNotEmpty()).Distinct(System.StringComparer.OrdinalIgnoreCase))
            {
                if (!this.Any(item => item.Name.EqualsIgnoreCase(name)))
                {
                    Add(new TargetPackageComputerViewModel(new TargetPackageComputer(name)));
                }
            }
        }

        /// <summary>
        /// Adds the computers that an import yields, those that the target filters of the preferences let through.
        /// </summary>
        public void ImportComputers([NotNull] IEnumerable<string> names) => AddComputers(FilterSettings.Apply(names));

        /// <summary>
        /// Adds a link to a group of computers kept elsewhere, shown by its kind and name, unless it is a target already.
        /// </summary>
        public void AddLink(TargetLinkKind kind, [CanBeNull] string id, [NotNull] string name)
        {
            var kinds = new[] { DeployAppStrings.Menu_Active_Directory, DeployAppStrings.Menu_ZALVOTO_Inventory, DeployAppStrings.Menu_Import_Spiceworks, DeployAppStrings.Menu_Target_List };
            var model = new TargetPackageComputer(kinds[(int)kind] + ": " + name) { Link = new TargetLink(kind, id, name) };
            if (!this.Any(item => item.Model.Equals(model)))
            {
                Add(new TargetPackageComputerViewModel(model));
            }
        }

        /// <summary>
        /// The names of the computers, with the links' computers read now (TargetLinks.Resolve).
        /// </summary>
        [NotNull]
        public List<string> ComputerNames => TargetLinks.Resolve(this.Select(item => item.Model)).Select(item => item.Name).ToList();
    }
}
