namespace QuabeNix.ZALVOTODeploy.Integration
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Net;
    using System.Xml.Linq;
    using QuabeNix.Data;

    /// <summary>
    /// The client of ZALVOTO Connect, the maker's cloud deployment service, to which the console migrates packages
    /// (ConsoleCommands.MigratePackagesToConnect); the setting Connect.Server names its address.
    /// </summary>
    public sealed class ConnectClient
    {
        [NotNull]
        private static readonly DatabaseSetting<string> ServerSetting = new DatabaseSetting<string>("Connect.Server", string.Empty);

        [NotNull]
        public static ConnectClient Current { get; } = new ConnectClient();

        /// <summary>
        /// The address that migrated packages are sent to: a file:// address (or a path) or an http(s) one; null when none is set.
        /// </summary>
        [CanBeNull]
        public Uri ServerUri
        {
            get
            {
                var value = (ServerSetting.Value ?? string.Empty).Trim();
                return value.IsEmpty() ? null : new Uri(value, UriKind.Absolute);
            }
        }

        /// <summary>
        /// Sends the packages, as the export writes them, to Connect; returns how many were sent.
        /// </summary>
        public int MigratePackages([NotNull] IEnumerable<PackageViewModel> packages)
        {
            var uri = ServerUri ?? throw new InvalidOperationException(DeployAppStrings.Connect_Not_Configured);
            var list = packages.ToList();
            var export = Exporter.Export(AppInfo.Executing, list.Select(package => (IExportable)package.Node));
            if (uri.IsFile)
            {
                var document = XDocument.Load(uri.LocalPath);
                Assert.NotNull(document.Root).Add(Assert.NotNull(export.Root).Elements());
                document.Save(uri.LocalPath);
            }
            else
            {
                using (var client = new WebClient())
                {
                    client.Headers[HttpRequestHeader.ContentType] = "application/xml";
                    client.UploadString(uri, export.ToString());
                }
            }

            return list.Count;
        }
    }
}
