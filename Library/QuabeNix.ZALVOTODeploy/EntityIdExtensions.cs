namespace QuabeNix.ZALVOTODeploy
{
    using System;
    using System.Globalization;

    public static class EntityIdExtensions
    {
        /// <summary>
        /// The id that the text (as an id's ToString wrote it) names; null for empty or other text.
        /// </summary>
        [CanBeNull]
        public static T AsRowId<T>([CanBeNull] this string value)
            where T : class
        {
            if (typeof(T).GetConstructor(new[] { typeof(string) }) != null)
            {
                return value.IsEmpty() ? null : (T)Activator.CreateInstance(typeof(T), value);
            }

            int number;
            if (!int.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out number))
            {
                return null;
            }

            return (T)Activator.CreateInstance(typeof(T), number);
        }

        /// <summary>
        /// The id of the number.
        /// </summary>
        [NotNull]
        public static T AsRowId<T>(this int value)
            where T : EntityId
        {
            return (T)Activator.CreateInstance(typeof(T), value);
        }

        /// <summary>
        /// Whether there is no id, as for a row that names none.
        /// </summary>
        public static bool IsNull([CanBeNull] this EntityId id)
        {
            return ReferenceEquals(id, null);
        }

        public static int AsInt([NotNull] this EntityId id)
        {
            return id.Value;
        }
    }
}
