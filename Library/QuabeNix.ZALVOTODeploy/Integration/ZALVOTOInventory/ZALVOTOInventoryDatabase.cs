namespace QuabeNix.ZALVOTODeploy.Integration.ZALVOTOInventory
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Xml.Linq;

    /// <summary>
    /// ZALVOTO Inventory's database, read as it is when opened: the rows of its Collection, Computer,
    /// CollectionComputer and StockIcon tables, each an element whose attributes are the row's columns.
    /// </summary>
    public sealed class ZALVOTOInventoryDatabase
    {
        [NotNull]
        private readonly XElement _root;

        [NotNull]
        private readonly string _folder;

        public ZALVOTOInventoryDatabase([NotNull] string fileName)
        {
            _root = Assert.NotNull(XDocument.Load(fileName).Root);
            _folder = Path.GetDirectoryName(Path.GetFullPath(fileName));
        }

        /// <summary>
        /// The database of the installed Inventory.
        /// </summary>
        [NotNull]
        public static ZALVOTOInventoryDatabase Current =>
            new ZALVOTOInventoryDatabase(ZALVOTOInventoryInstallation.Current.DatabaseFile ?? throw new InvalidOperationException("ZALVOTO Inventory is not installed."));

        [NotNull]
        public List<ZALVOTOInventoryCollection> GetCollections()
        {
            return _root.Elements("Collection")
                .Select(row => new ZALVOTOInventoryCollection((int)row.Attribute("Id"), (int?)row.Attribute("ParentId"), (string)row.Attribute("Name"), (string)row.Attribute("Type")))
                .ToList();
        }

        [NotNull]
        public List<ZALVOTOInventoryComputer> GetComputers(int collectionId)
        {
            var ids = new HashSet<int>(_root.Elements("CollectionComputer").Where(row => (int)row.Attribute("CollectionId") == collectionId).Select(row => (int)row.Attribute("ComputerId")));
            return _root.Elements("Computer")
                .Where(row => ids.Contains((int)row.Attribute("Id")))
                .Select(row => new ZALVOTOInventoryComputer((string)row.Attribute("Name"), (string)row.Attribute("HostName") ?? (string)row.Attribute("Name")))
                .ToList();
        }

        /// <summary>
        /// The icons that Inventory offers for collections, their files beside the database.
        /// </summary>
        [NotNull]
        public IEnumerable<ZALVOTOInventoryStockIcon> GetAllStockIcons()
        {
            return _root.Elements("StockIcon")
                .Select(row => new ZALVOTOInventoryStockIcon((string)row.Attribute("Name"), new Uri(Path.Combine(_folder, (string)row.Attribute("File")))))
                .ToList();
        }
    }

    /// <summary>
    /// A collection of Inventory: a list of computers, or a folder of collections.
    /// </summary>
    public sealed class ZALVOTOInventoryCollection
    {
        public ZALVOTOInventoryCollection(int id, int? parentId, [NotNull] string name, [NotNull] string type)
        {
            Id = id;
            ParentId = parentId;
            Name = name;
            Type = type;
        }

        public int Id { get; }

        public int? ParentId { get; }

        [NotNull]
        public string Name { get; }

        /// <summary>
        /// Inventory's name of its kind, such as StaticCollection, DynamicCollectionFolder or CollectionLibraryRoot.
        /// </summary>
        [NotNull]
        public string Type { get; }
    }

    public sealed class ZALVOTOInventoryComputer
    {
        public ZALVOTOInventoryComputer([NotNull] string name, [NotNull] string hostName)
        {
            Name = name;
            HostName = hostName;
        }

        [NotNull]
        public string Name { get; }

        [NotNull]
        public string HostName { get; }
    }

    public sealed class ZALVOTOInventoryStockIcon
    {
        public ZALVOTOInventoryStockIcon([NotNull] string name, [NotNull] Uri iconUri)
        {
            Name = name;
            IconUri = iconUri;
        }

        [NotNull]
        public string Name { get; }

        [NotNull]
        public Uri IconUri { get; }
    }
}
