namespace QuabeNix
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Text.RegularExpressions;

    public static class Parsing
    {
        /// <summary>
        /// The domain of DOMAIN\user or user@domain; empty when the name has none.
        /// </summary>
        [NotNull]
        public static string ParseDomain([CanBeNull] this string userName)
        {
            var name = userName ?? string.Empty;
            var slash = name.IndexOf('\\');
            if (slash >= 0)
            {
                return name.Substring(0, slash);
            }

            var at = name.IndexOf('@');
            return at >= 0 ? name.Substring(at + 1) : string.Empty;
        }

        /// <summary>
        /// The user of DOMAIN\user or user@domain.
        /// </summary>
        [NotNull]
        public static string ParseUserName([CanBeNull] this string userName)
        {
            var name = userName ?? string.Empty;
            var slash = name.IndexOf('\\');
            if (slash >= 0)
            {
                return name.Substring(slash + 1);
            }

            var at = name.IndexOf('@');
            return at >= 0 ? name.Substring(0, at) : name;
        }

        [NotNull]
        public static IEnumerable<string> SplitLines([CanBeNull] this string text, bool trimLines = false)
        {
            var lines = Regex.Split(text ?? string.Empty, "\r\n|\r|\n");
            return trimLines ? lines.Select(line => line.Trim()) : lines;
        }
    }
}
