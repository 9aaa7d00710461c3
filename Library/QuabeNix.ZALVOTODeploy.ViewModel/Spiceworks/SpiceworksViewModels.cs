namespace QuabeNix.Spiceworks
{
    using System.Collections.Generic;
    using System.Linq;
    using QuabeNix.Containers;

    /// <summary>
    /// The Spiceworks cache as the console's lists show it.
    /// </summary>
    public sealed class SpiceworksCacheViewModel
    {
        [NotNull]
        private readonly SpiceworksCache _cache;

        public SpiceworksCacheViewModel([NotNull] SpiceworksCache cache)
        {
            _cache = cache;
        }

        [NotNull]
        public IEnumerable<SpiceworksGroupViewModel> Groups => _cache.Groups.Select(group => new SpiceworksGroupViewModel(group)).ToList();
    }

    public sealed class SpiceworksGroupViewModel
    {
        public SpiceworksGroupViewModel([NotNull] SpiceworksGroup model)
        {
            Model = model;
        }

        [NotNull]
        public SpiceworksGroup Model { get; }

        [NotNull]
        public string Name => Model.Name;

        /// <summary>
        /// The group's computers as last synced to the cache.
        /// </summary>
        [NotNull]
        public NotifyCollection<SpiceworksComputerViewModel> Computers
        {
            get
            {
                var computers = new NotifyCollection<SpiceworksComputerViewModel>();
                computers.ResetWith(new SpiceworksCache().GetComputers(Model.Id).Select(computer => new SpiceworksComputerViewModel(computer)));
                return computers;
            }
        }
    }

    public sealed class SpiceworksComputerViewModel
    {
        public SpiceworksComputerViewModel([NotNull] SpiceworksComputer model)
        {
            Model = model;
        }

        [NotNull]
        public SpiceworksComputer Model { get; }

        public SpiceworksComputerId Id => Model.Id;

        [NotNull]
        public string Name => Model.Name;
    }
}

namespace QuabeNix.ZALVOTODeploy.Preferences
{
    using QuabeNix.Spiceworks;

    /// <summary>
    /// The Spiceworks settings, as the preferences window shows them, and the syncing of the cache.
    /// </summary>
    public sealed class SpiceworksSettingsViewModel
    {
        [NotNull]
        public static SpiceworksSettingsViewModel Current { get; } = new SpiceworksSettingsViewModel();

        /// <summary>
        /// The address of the server's inventory (Spiceworks.Server).
        /// </summary>
        [NotNull]
        public string Server
        {
            get => SpiceworksSettings.Current.ServerAddress.Value;
            set => SpiceworksSettings.Current.ServerAddress.Value = value;
        }

        /// <summary>
        /// Syncs the cache with the server: the groups given, or all of them.
        /// </summary>
        public void SyncGroups([NotNull] params SpiceworksCollectionId[] ids) => new SpiceworksCache().Sync(SpiceworksSettings.Current.Server, ids);
    }
}
