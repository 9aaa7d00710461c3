namespace QuabeNix.ZALVOTODeploy.Integration
{
    using System;
    using System.IO;
    using System.Xml.Linq;
    using QuabeNix.Protocol;

    /// <summary>
    /// The ZALVOTO Inventory installed on this computer: the folder that the ZALVOTOInventory.InstallFolder
    /// setting names, with the values its installer records (version, mode, the central server's version) in
    /// Installation.xml there, and its console beside them.
    /// </summary>
    public sealed class ZALVOTOInventoryInstallation
    {
        /// <summary>
        /// The first version whose console opens computers from its command line.
        /// </summary>
        [NotNull]
        public static readonly Version OpenComputerMinInventoryVersion = new Version(16, 0);

        /// <summary>
        /// Versions before this one are legacy: their console cannot work with a current central server.
        /// </summary>
        [NotNull]
        private static readonly Version FirstCurrentVersion = new Version(19, 0);

        private readonly bool _isCentralServerMode;

        [CanBeNull]
        private readonly Version _serverVersion;

        private ZALVOTOInventoryInstallation([NotNull] string folder)
        {
            var file = Path.Combine(folder, "Installation.xml");
            if (folder.IsEmpty() || !File.Exists(file))
            {
                return;
            }

            var root = Assert.NotNull(XDocument.Load(file).Root);
            InstallFolder = folder;
            Version = Version.Parse((string)root.Attribute("Version"));
            _isCentralServerMode = (string)root.Attribute("Mode") == "CentralServer";
            _serverVersion = root.Attribute("ServerVersion") == null ? Version : Version.Parse((string)root.Attribute("ServerVersion"));
        }

        /// <summary>
        /// The installation as it is now.
        /// </summary>
        [NotNull]
        public static ZALVOTOInventoryInstallation Current => new ZALVOTOInventoryInstallation(Environment.ExpandEnvironmentVariables(ZALVOTOInventorySettings.Current.InstallFolder.Value ?? string.Empty));

        [CanBeNull]
        public string InstallFolder { get; }

        public bool IsInstalled => InstallFolder != null;

        [CanBeNull]
        public Version Version { get; }

        /// <summary>
        /// Whether Inventory runs in this console's mode: both local, or both clients of a central server.
        /// </summary>
        public bool IsCompatibleMode => IsInstalled && _isCentralServerMode == ProductProtocolSetupViewModel.Current.IsClientMode;

        public bool IsLegacyInventoryInstalledOnClient => IsInstalled && Version < FirstCurrentVersion;

        /// <summary>
        /// Whether the central server's Inventory is legacy; in local mode, this computer's.
        /// </summary>
        public bool IsLegacyInventoryInstalledOnServer => IsInstalled && _serverVersion < FirstCurrentVersion;

        /// <summary>
        /// Inventory's console program; null when it is missing.
        /// </summary>
        [CanBeNull]
        public FileInfo ConsoleExecutable
        {
            get
            {
                var file = IsInstalled ? new FileInfo(Path.Combine(InstallFolder, "ZALVOTOInventoryConsole.exe")) : null;
                return file != null && file.Exists ? file : null;
            }
        }

        /// <summary>
        /// Inventory's database of collections and computers.
        /// </summary>
        [CanBeNull]
        public string DatabaseFile => IsInstalled ? Path.Combine(InstallFolder, "Database.xml") : null;
    }
}
