namespace QuabeNix.ZALVOTODeploy
{
    using System.Collections.Generic;
    using System.DirectoryServices;
    using System.DirectoryServices.ActiveDirectory;
    using System.Threading;

    /// <summary>
    /// The computers of an Active Directory container of the computer's domain.
    /// </summary>
    public static class ActiveDirectoryTargets
    {
        /// <summary>
        /// The names of the computers in the container (LDAP path), or in the whole domain when none is given. Without a
        /// domain, the directory's exception is thrown; once cancelled, OperationCanceledException.
        /// </summary>
        [NotNull]
        public static List<string> GetComputerNames([CanBeNull] string containerPath, CancellationToken cancellation = default)
        {
            var names = new List<string>();
            using (var domain = Domain.GetCurrentDomain())
            using (var root = containerPath == null ? domain.GetDirectoryEntry() : new DirectoryEntry(containerPath))
            using (var searcher = new DirectorySearcher(root, "(objectCategory=computer)", new[] { "name" }) { PageSize = 1000 })
            using (var results = searcher.FindAll())
            {
                foreach (SearchResult result in results)
                {
                    cancellation.ThrowIfCancellationRequested();
                    names.Add((string)result.Properties["name"][0]);
                }
            }

            return names;
        }

        /// <summary>
        /// Adds a link to the container (the domain when none is given) to targets. Without a domain, the directory's
        /// exception is thrown.
        /// </summary>
        public static void AddLink([CanBeNull] string containerPath, [NotNull] TargetsViewModel targets)
        {
            using (var domain = Domain.GetCurrentDomain())
            {
                targets.AddLink(TargetLinkKind.ActiveDirectory, containerPath, containerPath ?? domain.Name);
            }
        }
    }
}
