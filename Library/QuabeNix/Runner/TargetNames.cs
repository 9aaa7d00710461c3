namespace QuabeNix.Runner
{
    using System.Net;
    using QuabeNix.Net;

    /// <summary>
    /// The names that deployments' targets are given by: host names, addresses or names that DNS may know.
    /// </summary>
    public static class TargetNames
    {
        /// <summary>
        /// The target's DNS entry; one holding just the name when DNS does not know it.
        /// </summary>
        [NotNull]
        public static IPHostEntry Lookup([NotNull] string target)
        {
            return Network.TryLookupHostEntry(target, out var entry) && entry.HostName.IsNotEmpty() ? entry : new IPHostEntry { HostName = target };
        }
    }
}
