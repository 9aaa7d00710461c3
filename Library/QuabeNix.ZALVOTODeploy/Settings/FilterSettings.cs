namespace QuabeNix.ZALVOTODeploy
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Net;
    using System.Text.RegularExpressions;
    using QuabeNix.Data;

    /// <summary>
    /// The computers that deployments may reach: when there are inclusions a computer must match one, and
    /// it must match no exclusion.
    /// </summary>
    public static class FilterSettings
    {
        [NotNull]
        public static IEnumerable<TargetFilter> Inclusions
        {
            get { return Open(false); }
        }

        [NotNull]
        public static IEnumerable<TargetFilter> Exclusions
        {
            get { return Open(true); }
        }

        /// <summary>
        /// Saves a filter: an exclusion, else an inclusion.
        /// </summary>
        public static void Add([NotNull] TargetFilter filter, bool isExclusion)
        {
            using (var database = Assert.NotNull(DatabaseManager.Current).NewDatabase())
            {
                database.Execute("insert into Filters (Pattern, IsExclusion) values (@0, @1)", filter.Pattern, isExclusion);
            }
        }

        /// <summary>
        /// Deletes a filter: an exclusion, else an inclusion.
        /// </summary>
        public static void Remove([NotNull] TargetFilter filter, bool isExclusion)
        {
            using (var database = Assert.NotNull(DatabaseManager.Current).NewDatabase())
            {
                database.Execute("delete from Filters where Pattern = @0 and IsExclusion = @1", filter.Pattern, isExclusion);
            }
        }

        /// <summary>
        /// The names, of the computers that an import yields, that the filters let through.
        /// </summary>
        [NotNull]
        public static List<string> Apply([NotNull] IEnumerable<string> names)
        {
            var inclusions = Inclusions.ToList();
            var exclusions = Exclusions.ToList();
            return names.Where(name =>
                {
                    var host = new IPHostEntry { HostName = name };
                    return (inclusions.Count == 0 || inclusions.Any(filter => filter.Matches(host))) && !exclusions.Any(filter => filter.Matches(host));
                }).ToList();
        }

        private static List<TargetFilter> Open(bool isExclusion)
        {
            using (var database = Assert.NotNull(DatabaseManager.Current).NewDatabase(readOnly: true))
            {
                return database.Query("select Pattern from Filters where IsExclusion = @0", isExclusion).Select(row => new TargetFilter(row.Get<string>("Pattern"))).ToList();
            }
        }
    }

    /// <summary>
    /// A wildcard pattern (* and ?) for a computer's host name or one of its addresses.
    /// </summary>
    public sealed class TargetFilter
    {
        private readonly Regex _regex;

        public TargetFilter([NotNull] string pattern)
        {
            Pattern = pattern;
            _regex = new Regex("^" + Regex.Escape(pattern).Replace(@"\*", ".*").Replace(@"\?", ".") + "$", RegexOptions.IgnoreCase);
        }

        [NotNull]
        public string Pattern { get; }

        public bool Matches([NotNull] IPHostEntry host)
        {
            return _regex.IsMatch(host.HostName ?? string.Empty) || (host.AddressList ?? new IPAddress[0]).Any(address => _regex.IsMatch(address.ToString()));
        }
    }
}
