namespace QuabeNix
{
    using System;
    using System.Linq;

    /// <summary>
    /// The text that shows an enumeration's value to the user.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class EnumDisplayAttribute : Attribute
    {
        public EnumDisplayAttribute([NotNull] string display)
        {
            Display = display;
        }

        [NotNull]
        public string Display { get; }

        /// <summary>
        /// The short text, such as the name of a column that holds the value; none means the value's name.
        /// </summary>
        [CanBeNull]
        public string Short { get; set; }
    }

    public static class EnumExtensions
    {
        /// <summary>
        /// The value's [EnumDisplay] text, or else its name.
        /// </summary>
        [NotNull]
        public static string GetDisplay([NotNull] this Enum value)
        {
            return GetDisplayAttribute(value)?.Display ?? value.ToString();
        }

        /// <summary>
        /// The value's short [EnumDisplay] text, or else its name.
        /// </summary>
        [NotNull]
        public static string GetDisplayShort([NotNull] this Enum value)
        {
            return GetDisplayAttribute(value)?.Short ?? value.ToString();
        }

        [CanBeNull]
        private static EnumDisplayAttribute GetDisplayAttribute([NotNull] Enum value)
        {
            var field = value.GetType().GetField(value.ToString());
            return field?.GetCustomAttributes(typeof(EnumDisplayAttribute), false).OfType<EnumDisplayAttribute>().FirstOrDefault();
        }
    }
}
