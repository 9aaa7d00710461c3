namespace QuabeNix
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.InteropServices;
    using System.Security;
    using System.Text.RegularExpressions;

    public static class StringExtensions
    {
        /// <summary>
        /// The text cut to the length, its end replaced by the ellipsis, when it is longer.
        /// </summary>
        [NotNull]
        public static string Truncate([NotNull] this string value, int length, [NotNull] string ellipsis)
        {
            return value.Length <= length ? value : value.Substring(0, Math.Max(0, length - ellipsis.Length)) + ellipsis;
        }

        [ContractAnnotation("null => true")]
        public static bool IsEmpty([CanBeNull] this string value)
        {
            return string.IsNullOrEmpty(value);
        }

        [ContractAnnotation("null => false")]
        public static bool IsNotEmpty([CanBeNull] this string value)
        {
            return !string.IsNullOrEmpty(value);
        }

        public static string IfEmpty([CanBeNull] this string value, string fallback)
        {
            return value.IsEmpty() ? fallback : value;
        }

        /// <summary>
        /// True for text that reads as true ("True", "true"); false for anything else.
        /// </summary>
        public static bool AsBool([CanBeNull] this string value)
        {
            return bool.TryParse(value, out var result) && result;
        }

        public static bool EqualsIgnoreCase([CanBeNull] this string value, [CanBeNull] string other)
        {
            return string.Equals(value, other, StringComparison.CurrentCultureIgnoreCase);
        }

        public static bool EqualsIgnoreCaseOrdinal([CanBeNull] this string value, [CanBeNull] string other)
        {
            return string.Equals(value, other, StringComparison.OrdinalIgnoreCase);
        }

        public static bool StartsWithIgnoreCase([CanBeNull] this string value, [NotNull] string prefix)
        {
            return value != null && value.StartsWith(prefix, StringComparison.CurrentCultureIgnoreCase);
        }

        public static bool ContainsOrdinalIgnoreCase([CanBeNull] this string value, [NotNull] string part)
        {
            return value != null && value.IndexOf(part, StringComparison.OrdinalIgnoreCase) >= 0;
        }

        [NotNull]
        public static string JoinLines([NotNull] this IEnumerable<string> lines)
        {
            return lines.JoinWith(Environment.NewLine);
        }

        [NotNull]
        public static string JoinWith([NotNull] this IEnumerable<string> values, string separator)
        {
            return string.Join(separator, values);
        }

        [CanBeNull]
        public static string ToUnsecureString([CanBeNull] this SecureString value)
        {
            if (value == null)
            {
                return null;
            }

            var pointer = Marshal.SecureStringToGlobalAllocUnicode(value);
            try
            {
                return Marshal.PtrToStringUni(pointer);
            }
            finally
            {
                Marshal.ZeroFreeGlobalAllocUnicode(pointer);
            }
        }

        public static bool ContainsIgnoreCase([CanBeNull] this string value, [NotNull] string part)
        {
            return value != null && value.IndexOf(part, StringComparison.CurrentCultureIgnoreCase) >= 0;
        }

        /// <summary>
        /// The text before the first occurrence of the part; all of it when the part is not in it.
        /// </summary>
        [NotNull]
        public static string SubstringBefore([NotNull] this string value, [NotNull] string part)
        {
            var index = value.IndexOf(part, StringComparison.Ordinal);
            return index < 0 ? value : value.Substring(0, index);
        }

        /// <summary>
        /// The text after the first occurrence of the part; none when the part is not in it.
        /// </summary>
        [NotNull]
        public static string SubstringAfter([NotNull] this string value, [NotNull] string part)
        {
            var index = value.IndexOf(part, StringComparison.Ordinal);
            return index < 0 ? string.Empty : value.Substring(index + part.Length);
        }

        /// <summary>
        /// The wildcard pattern (* and ?) as a regular expression matching the whole text, ignoring case.
        /// </summary>
        [NotNull]
        public static Regex CreateWildcardPattern([NotNull] this string pattern)
        {
            return new Regex("^" + Regex.Escape(pattern).Replace(@"\*", ".*").Replace(@"\?", ".") + "$", RegexOptions.IgnoreCase);
        }

        [NotNull]
        public static string SurroundWithQuotes([CanBeNull] this string value) => "\"" + value + "\"";

        /// <summary>
        /// The indexes at which the part occurs in the text.
        /// </summary>
        [NotNull]
        public static IEnumerable<int> AllIndexesOf([NotNull] this string value, [NotNull] string part)
        {
            for (var index = value.IndexOf(part, StringComparison.Ordinal); index >= 0; index = value.IndexOf(part, index + 1, StringComparison.Ordinal))
            {
                yield return index;
            }
        }
    }
}
