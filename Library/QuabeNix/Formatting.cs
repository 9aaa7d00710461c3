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

        /// <summary>
        /// The format's singular form when count is 1, else its plural form, filled with the count; the
        /// format holds the two forms separated by "|".
        /// </summary>
        [NotNull]
        public static string Plural([NotNull] this string format, int count)
        {
            var forms = format.Split('|');
            return forms[0].Plural(forms[forms.Length - 1], count);
        }

        /// <summary>
        /// The singular text when count is 1, else the plural format filled with the count.
        /// </summary>
        [NotNull]
        public static string ToString(this int count, [NotNull] string singular, [NotNull] string pluralFormat)
        {
            return singular.Plural(pluralFormat, count);
        }
    }
}
