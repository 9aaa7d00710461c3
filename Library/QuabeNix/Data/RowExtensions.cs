namespace QuabeNix.Data
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Globalization;

    public static class RowExtensions
    {
        /// <summary>
        /// A column of a row that Database.Query read, converted from its SQLite type: null gives the type's
        /// default, text is parsed (dates, enums, versions), integers are narrowed or made bool.
        /// </summary>
        public static T Get<T>([NotNull] this Dictionary<string, object> row, [NotNull] string column)
        {
            object value;
            if (!row.TryGetValue(column, out value) || value == null)
            {
                return default(T);
            }

            var type = Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T);
            if (type.IsInstanceOfType(value))
            {
                return (T)value;
            }

            if (value is string)
            {
                return (T)TypeDescriptor.GetConverter(type).ConvertFromInvariantString((string)value);
            }

            return (T)Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
        }
    }
}
