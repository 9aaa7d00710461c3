namespace QuabeNix
{
    using System.Globalization;

    public static class Formatting
    {
        [NotNull]
        [StringFormatMethod("format")]
        public static string FormatWith([NotNull] this string format, params object[] args)
        {
            return string.Format(CultureInfo.CurrentCulture, format, args);
        }

        /// <summary>
        /// The singular text when count is 1, else the plural format filled with the count.
        /// </summary>
        [NotNull]
        public static string Plural([NotNull] this string singular, [NotNull] string pluralFormat, int count)
        {
            return (count == 1 ? singular : pluralFormat).FormatWith(count);
        }
    }
}
