namespace QuabeNix.Spiceworks
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Xml.Linq;
    using QuabeNix.Data;

    /// <summary>
    /// Where the console finds Spiceworks, whose groups of computers it deploys to.
    /// </summary>
    public sealed class SpiceworksSettings
    {
        [NotNull]
        public static SpiceworksSettings Current { get; } = new SpiceworksSettings();

        /// <summary>
        /// The address of the server's inventory (a URL or a file); empty when there is none.
        /// </summary>
        [NotNull]
        public StringDatabaseSetting ServerAddress { get; } = DatabaseManager.CreateStringSetting("Spiceworks.Server", string.Empty);

        [NotNull]
        private readonly DatabaseSetting<bool> _manualOverride = new DatabaseSetting<bool>("Spiceworks.ManualOverride", false);

        /// <summary>
        /// Whether the lists read the server itself rather than the cache.
        /// </summary>
        public bool ManualOverride
        {
            get => _manualOverride.Value;
            set => _manualOverride.Value = value;
        }

        [NotNull]
        public SpiceworksServer Server => new SpiceworksServer(ServerAddress.Value);
    }

    /// <summary>
    /// The Spiceworks server's inventory, read when asked.
    /// </summary>
    public sealed class SpiceworksServer
    {
        [NotNull]
        private readonly string _address;

        public SpiceworksServer([NotNull] string address)
        {
            _address = address;
        }

        [NotNull]
        private XElement Read() => _address.Length == 0 ? throw new InvalidOperationException("No Spiceworks server is set.") : Assert.NotNull(XDocument.Load(_address).Root);

        [NotNull]
        public List<SpiceworksGroup> GetAllGroups() =>
            Read().Elements("Group").Select(row => new SpiceworksGroup(new SpiceworksCollectionId((int)row.Attribute("Id")), (string)row.Attribute("Name"))).ToList();

        [NotNull]
        public List<SpiceworksComputer> GetGroupComputers([NotNull] SpiceworksGroup group) =>
            Read().Elements("Computer").Where(row => (int)row.Attribute("Group") == group.Id.Value)
                .Select(row => new SpiceworksComputer(new SpiceworksComputerId((int)row.Attribute("Id")), (string)row.Attribute("Name"))).ToList();
    }

    public struct SpiceworksCollectionId : IEquatable<SpiceworksCollectionId>
    {
        public SpiceworksCollectionId(int value) => Value = value;

        public int Value { get; }

        public bool Equals(SpiceworksCollectionId other) => Value == other.Value;

        public override bool Equals(object obj) => obj is SpiceworksCollectionId other && Equals(other);

        public override int GetHashCode() => Value;

        public static bool operator ==(SpiceworksCollectionId a, SpiceworksCollectionId b) => a.Equals(b);

        public static bool operator !=(SpiceworksCollectionId a, SpiceworksCollectionId b) => !a.Equals(b);
    }

    public struct SpiceworksComputerId : IEquatable<SpiceworksComputerId>
    {
        public SpiceworksComputerId(int value) => Value = value;

        public int Value { get; }

        public bool Equals(SpiceworksComputerId other) => Value == other.Value;

        public override bool Equals(object obj) => obj is SpiceworksComputerId other && Equals(other);

        public override int GetHashCode() => Value;
    }

    public sealed class SpiceworksGroup
    {
        public SpiceworksGroup(SpiceworksCollectionId id, [NotNull] string name)
        {
            Id = id;
            Name = name;
        }

        public SpiceworksCollectionId Id { get; }

        [NotNull]
        public string Name { get; }
    }

    public sealed class SpiceworksComputer
    {
        public SpiceworksComputer(SpiceworksComputerId id, [NotNull] string name)
        {
            Id = id;
            Name = name;
        }

        public SpiceworksComputerId Id { get; }

        [NotNull]
        public string Name { get; }
    }

    /// <summary>
    /// The copy of the server's groups and their computers that the lists show, and when it was last synced.
    /// </summary>
    public sealed class SpiceworksCache
    {
        [NotNull]
        private static readonly Dictionary<SpiceworksCollectionId, KeyValuePair<SpiceworksGroup, List<SpiceworksComputer>>> Store = new Dictionary<SpiceworksCollectionId, KeyValuePair<SpiceworksGroup, List<SpiceworksComputer>>>();

        [CanBeNull]
        public static DateTime? LastSync { get; private set; }

        [NotNull]
        public IEnumerable<SpiceworksGroup> Groups
        {
            get
            {
                SyncIfNever();
                lock (Store) return Store.Values.Select(pair => pair.Key).ToList();
            }
        }

        [NotNull]
        public IEnumerable<SpiceworksComputer> GetComputers(SpiceworksCollectionId id)
        {
            SyncIfNever();
            lock (Store) return Store.TryGetValue(id, out var pair) ? pair.Value.ToList() : new List<SpiceworksComputer>();
        }

        /// <summary>
        /// Syncs a cache that was never synced with the server, when one is set.
        /// </summary>
        private void SyncIfNever()
        {
            if (LastSync == null && SpiceworksSettings.Current.ServerAddress.Value.Length > 0)
            {
                Sync(SpiceworksSettings.Current.Server);
            }
        }

        /// <summary>
        /// Reads the server's groups again, and the computers of those given (all when none is given).
        /// </summary>
        public void Sync([NotNull] SpiceworksServer server, [NotNull] params SpiceworksCollectionId[] ids)
        {
            foreach (var group in server.GetAllGroups().Where(item => ids.Length == 0 || ids.Contains(item.Id)))
            {
                var computers = server.GetGroupComputers(group);
                lock (Store) Store[group.Id] = new KeyValuePair<SpiceworksGroup, List<SpiceworksComputer>>(group, computers);
                SpiceworksGroupClient.Current.Updated.Publish(group.Id);
            }

            LastSync = DateTime.Now;
        }
    }

    public sealed class SpiceworksGroupClient
    {
        [NotNull]
        public static SpiceworksGroupClient Current { get; } = new SpiceworksGroupClient();

        /// <summary>
        /// Published with a group's id when its computers were synced.
        /// </summary>
        [NotNull]
        public NotifyPublisher<SpiceworksCollectionId> Updated { get; } = new NotifyPublisher<SpiceworksCollectionId>();
    }
}
