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
    }

    public static class EnumExtensions
    {
        /// <summary>
        /// The value's [EnumDisplay] text, or else its name.
        /// </summary>
        [NotNull]
        public static string GetDisplay([NotNull] this Enum value)
        {
            var field = value.GetType().GetField(value.ToString());
            return field?.GetCustomAttributes(typeof(EnumDisplayAttribute), false).OfType<EnumDisplayAttribute>().FirstOrDefault()?.Display ?? value.ToString();
        }
    }
}
