namespace QuabeNix.ZALVOTODeploy
{
    using System.Collections.Generic;
    using System.Linq;
    using QuabeNix.Containers;
    using QuabeNix.Help;
    using QuabeNix.MainTree;

    /// <summary>
    /// An item that a package chooser offers: a package (PackageDetailsPackageViewModel).
    /// </summary>
    public abstract class PackageDetailsViewModel
    {
        /// <summary>
        /// The item's node in the package tree.
        /// </summary>
        [CanBeNull]
        public abstract MainTreeNode Node { get; }

        /// <summary>
        /// The prompts that the console's windows answer for the packages.
        /// </summary>
        public static class CommandHandlers
        {
            /// <summary>
            /// Published to have the package chooser ask for packages; the window that answers calls Accept on the arguments.
            /// </summary>
            [NotNull]
            public static NotifyPublisher<PromptForPackageDetailsEventArgs> OnPromptForPackages { get; } = new NotifyPublisher<PromptForPackageDetailsEventArgs>();

            /// <summary>
            /// Asks for packages; true when some were chosen and the chooser was closed with OK.
            /// </summary>
            public static bool PromptForPackages([NotNull] PromptForPackageDetailsEventArgs args)
            {
                OnPromptForPackages.Publish(args);
                return args.IsAccepted;
            }
        }
    }

    /// <summary>
    /// A package that a package chooser offers.
    /// </summary>
    public sealed class PackageDetailsPackageViewModel : PackageDetailsViewModel
    {
        public PackageDetailsPackageViewModel([NotNull] PackageViewModel package)
        {
            Package = package;
        }

        [NotNull]
        public PackageViewModel Package { get; }

        public override MainTreeNode Node => Package.Node;

        [NotNull]
        public string Name => Package.Name;
    }

    /// <summary>
    /// A prompt for packages: the packages already chosen, and those that the chooser returns.
    /// </summary>
    public sealed class PromptForPackageDetailsEventArgs
    {
        public PromptForPackageDetailsEventArgs([NotNull] HelpTopic helpTopic)
        {
            HelpTopic = helpTopic;
        }

        [NotNull]
        public HelpTopic HelpTopic { get; }

        /// <summary>
        /// The packages of this database that were chosen before; the chooser does not offer them again.
        /// </summary>
        [NotNull]
        public NotifyList<PackageId> InitialSelectionLocal { get; } = new NotifyList<PackageId>();

        /// <summary>
        /// The packages chosen, in the order of their choice.
        /// </summary>
        [NotNull]
        public NotifyList<PackageDetailsViewModel> Selection { get; } = new NotifyList<PackageDetailsViewModel>();

        /// <summary>
        /// The packages of the initial selection that the chooser took out. The chooser leaves the packages chosen
        /// before as they are, so none.
        /// </summary>
        [NotNull]
        public NotifyList<PackageId> DetachedLocal { get; } = new NotifyList<PackageId>();

        /// <summary>
        /// Whether the chooser was closed with OK.
        /// </summary>
        public bool IsAccepted { get; private set; }

        /// <summary>
        /// Closes the prompt with the packages chosen, leaving out those chosen before.
        /// </summary>
        public void Accept([NotNull] IEnumerable<PackageDetailsViewModel> selection)
        {
            Selection.ResetWith(selection.Where(item => !(item is PackageDetailsPackageViewModel package) || !InitialSelectionLocal.Contains(package.Package.Id)));
            IsAccepted = true;
        }
    }
}
