namespace QuabeNix.ZALVOTODeploy.Packages
{
    using System;
    using System.IO;
    using System.Linq;
    using Microsoft.Win32;
    using QuabeNix.Data;
    using QuabeNix.Remote.Agent;
    using QuabeNix.ZALVOTODeploy.Integration.ZALVOTOInventory;

    /// <summary>
    /// The Windows versions a step runs on; the target's version (Remote.Agent's OperatingSystemVersion) by the same name.
    /// </summary>
    [Flags]
    public enum OperatingSystemVersion
    {
        None = 0,
        Windows2000 = 1,
        WindowsXP = 2,
        WindowsServer2003 = 4,
        WindowsVista = 8,
        Windows7 = 16,
        Windows8 = 32,
        Windows81 = 64,
        Windows10 = 128,
        All = 255,
    }

    /// <summary>
    /// Whether a file (or registry key) must exist on the target for the step to run.
    /// </summary>
    public enum FileConditionMode
    {
        None,
        Exists,
        DoesNotExist,
    }

    /// <summary>
    /// Whether the target must be in a ZALVOTO Inventory collection for the step to run.
    /// </summary>
    public enum CollectionConditionMode
    {
        None,
        If,
        IfNot,
    }

    /// <summary>
    /// The conditions on the target under which a step runs: its Windows version, a file, a registry key and its
    /// membership of a ZALVOTO Inventory collection. Stored with the step as JSON text.
    /// </summary>
    public sealed class StepConditions
    {
        public OperatingSystemVersion OperatingSystems { get; set; } = OperatingSystemVersion.All;

        public FileConditionMode FileMode { get; set; }

        [CanBeNull]
        public string FilePath { get; set; }

        public FileConditionMode RegistryMode { get; set; }

        /// <summary>
        /// The key with its hive, such as HKEY_LOCAL_MACHINE\SOFTWARE\Vendor.
        /// </summary>
        [CanBeNull]
        public string RegistryKey { get; set; }

        public CollectionConditionMode CollectionMode { get; set; }

        public int CollectionId { get; set; }

        [CanBeNull]
        public string CollectionName { get; set; }

        /// <summary>
        /// The conditions as JSON text; null when there are none.
        /// </summary>
        [CanBeNull]
        public string ToText()
        {
            if (OperatingSystems == OperatingSystemVersion.All && FileMode == FileConditionMode.None && RegistryMode == FileConditionMode.None && CollectionMode == CollectionConditionMode.None)
            {
                return null;
            }

            var map = new TransferMap("Conditions");
            map.Add(nameof(OperatingSystems), OperatingSystems.ToString(), false);
            map.Add(nameof(FileMode), FileMode.ToString(), false);
            map.Add(nameof(FilePath), FilePath, true);
            map.Add(nameof(RegistryMode), RegistryMode.ToString(), false);
            map.Add(nameof(RegistryKey), RegistryKey, true);
            map.Add(nameof(CollectionMode), CollectionMode.ToString(), false);
            map.Add(nameof(CollectionId), CollectionId.AsString(), false);
            map.Add(nameof(CollectionName), CollectionName, true);
            return TransferFormat.Json.ToString(map);
        }

        /// <summary>
        /// The conditions that ToText wrote; none for empty text.
        /// </summary>
        [NotNull]
        public static StepConditions Parse([CanBeNull] string text)
        {
            var conditions = new StepConditions();
            if (text.IsEmpty() || !(TransferFormat.Json.ParseOrDefault(text) is TransferMap map))
            {
                return conditions;
            }

            var row = map.Pairs.ToDictionary(pair => pair.Key, pair => (object)pair.Value);
            conditions.OperatingSystems = row.Get<OperatingSystemVersion?>(nameof(OperatingSystems)) ?? OperatingSystemVersion.All;
            conditions.FileMode = row.Get<FileConditionMode>(nameof(FileMode));
            conditions.FilePath = row.Get<string>(nameof(FilePath));
            conditions.RegistryMode = row.Get<FileConditionMode>(nameof(RegistryMode));
            conditions.RegistryKey = row.Get<string>(nameof(RegistryKey));
            conditions.CollectionMode = row.Get<CollectionConditionMode>(nameof(CollectionMode));
            conditions.CollectionId = row.Get<int>(nameof(CollectionId));
            conditions.CollectionName = row.Get<string>(nameof(CollectionName));
            return conditions;
        }

        /// <summary>
        /// Whether the runner's target meets every condition; a check that can't reach the target fails the step.
        /// </summary>
        public bool CanRun([NotNull] RemoteRunner runner)
        {
            try
            {
                return IsOperatingSystemMet(runner.GetStatus().Target.OsVersion)
                    && IsMet(FileMode, () => File.Exists(GetTargetPath(runner.ComputerName, Assert.NotNull(FilePath))))
                    && IsMet(RegistryMode, () => OpenTargetKey(runner.ComputerName, Assert.NotNull(RegistryKey)))
                    && (CollectionMode == CollectionConditionMode.None || IsInCollection(runner.ComputerName) == (CollectionMode == CollectionConditionMode.If));
            }
            catch (Exception ex) when (!(ex is RunnerException))
            {
                throw new RunnerException("Failed to check the step's conditions on the target: " + ex.Message, ex);
            }
        }

        private bool IsOperatingSystemMet(QuabeNix.Remote.Agent.OperatingSystemVersion version)
        {
            return OperatingSystems == OperatingSystemVersion.All
                || (Enum.TryParse(version.ToString(), out OperatingSystemVersion flag) && flag != OperatingSystemVersion.None && OperatingSystems.HasFlag(flag));
        }

        private static bool IsMet(FileConditionMode mode, [NotNull] Func<bool> exists)
        {
            return mode == FileConditionMode.None || exists() == (mode == FileConditionMode.Exists);
        }

        /// <summary>
        /// A path as the target sees it (C:\Folder\File) reached through the target's administrative share.
        /// </summary>
        [NotNull]
        private static string GetTargetPath([NotNull] string computerName, [NotNull] string path)
        {
            return @"\\" + QuabeNix.Net.Network.MakeUncName(computerName) + @"\" + path.Replace(":", "$");
        }

        private static bool OpenTargetKey([NotNull] string computerName, [NotNull] string key)
        {
            var parts = key.Split(new[] { '\\' }, 2);
            var hive = parts[0].ToUpperInvariant();
            var path = hive.StartsWith("HK") ? (parts.Length > 1 ? parts[1] : string.Empty) : key;
            using (var root = Microsoft.Win32.RegistryKey.OpenRemoteBaseKey(hive.IsOneOf("HKEY_USERS", "HKU") ? RegistryHive.Users : RegistryHive.LocalMachine, computerName))
            using (var subKey = root.OpenSubKey(path))
            {
                return subKey != null;
            }
        }

        private bool IsInCollection([NotNull] string computerName)
        {
            var name = computerName.Split('.')[0];
            return ZALVOTOInventoryDatabase.Current.GetComputers(CollectionId)
                .Any(computer => computer.Name.EqualsIgnoreCase(name) || computer.HostName.EqualsIgnoreCase(computerName));
        }
    }
}
