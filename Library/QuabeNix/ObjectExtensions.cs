namespace QuabeNix
{
    using System;
    using System.Globalization;
    using System.Linq;
    using System.Reflection;

    public static class ObjectExtensions
    {
        /// <summary>
        /// The value as text, formatted for the current culture; null gives an empty string.
        /// </summary>
        [NotNull]
        public static string AsString([CanBeNull] this object value)
        {
            return Convert.ToString(value, CultureInfo.CurrentCulture) ?? string.Empty;
        }

        public static int AsInt(this double value)
        {
            return (int)Math.Round(value);
        }

        public static bool AsBool(this bool? value)
        {
            return value ?? false;
        }

        public static bool IsOneOf<T>(this T value, params T[] values)
        {
            return values.Contains(value);
        }

        public static bool IsNotNull([CanBeNull] this object value)
        {
            return value != null;
        }

        /// <summary>
        /// Wraps the value to read its properties, public or not, and to convert it loosely.
        /// </summary>
        [NotNull]
        public static Reflector Reflect([CanBeNull] this object value)
        {
            return new Reflector(value);
        }

        /// <summary>
        /// A new object of the type, made by its parameterless constructor.
        /// </summary>
        [NotNull]
        public static T Instantiate<T>([NotNull] this Type type)
        {
            return (T)Activator.CreateInstance(type, true);
        }

        /// <summary>
        /// Returns the value, or throws when it is null.
        /// </summary>
        [NotNull]
        public static T NotNull<T>([CanBeNull] this T value)
            where T : class
        {
            return Assert.NotNull(value);
        }

        /// <summary>
        /// The value, or the nearer end of the range when it is outside it.
        /// </summary>
        public static int MakeInRange(this int value, int minimum, int maximum)
        {
            return Math.Max(minimum, Math.Min(maximum, value));
        }

        public static bool IsNotOneOf<T>(this T value, params T[] values)
        {
            return !values.Contains(value);
        }
    }

    public sealed class Reflector
    {
        private const BindingFlags AnyInstance = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        [CanBeNull]
        private readonly object _value;

        public Reflector([CanBeNull] object value)
        {
            _value = value;
        }

        [CanBeNull]
        public object GetPropertyValue([NotNull] string name)
        {
            for (var type = _value?.GetType(); type != null; type = type.BaseType)
            {
                var property = type.GetProperty(name, AnyInstance | BindingFlags.DeclaredOnly);
                if (property != null)
                {
                    return property.GetValue(_value, null);
                }
            }

            return null;
        }

        /// <summary>
        /// The value as a number; 0 when it is null, empty or not a number.
        /// </summary>
        public long AsLong()
        {
            try
            {
                return _value == null || _value is string && ((string)_value).Length == 0 ? 0L : Convert.ToInt64(_value, CultureInfo.InvariantCulture);
            }
            catch (Exception)
            {
                return 0L;
            }
        }

        public int AsInt()
        {
            return (int)AsLong();
        }

        public bool AsBool()
        {
            if (_value is bool)
            {
                return (bool)_value;
            }

            bool result;
            return _value is string ? bool.TryParse((string)_value, out result) && result : AsLong() != 0L;
        }

        /// <summary>
        /// The value as a value of the enumeration: the value itself, its name or its number; the
        /// enumeration's default when it is none of those.
        /// </summary>
        public T AsEnum<T>() where T : struct, Enum
        {
            if (_value is T)
            {
                return (T)_value;
            }

            T result;
            if (_value is string)
            {
                return Enum.TryParse((string)_value, true, out result) ? result : default(T);
            }

            return (T)Enum.ToObject(typeof(T), AsLong());
        }
    }
}
