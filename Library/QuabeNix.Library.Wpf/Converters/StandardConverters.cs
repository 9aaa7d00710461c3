namespace QuabeNix.Converters
{
    using System;
    using System.Globalization;
    using System.Linq;
    using System.Windows.Data;

    /// <summary>
    /// Converters that the programs' bindings share.
    /// </summary>
    public static class StandardConverters
    {
        /// <summary>
        /// True when any of the values is true.
        /// </summary>
        [NotNull]
        public static IMultiValueConverter AnyTrueBooleanConverter { get; } = new AnyTrue();

        /// <summary>
        /// True when the value is null.
        /// </summary>
        [NotNull]
        public static IValueConverter NullToBooleanConverter { get; } = new EqualsConverter(null);

        /// <summary>
        /// The opposite of a boolean.
        /// </summary>
        [NotNull]
        public static IValueConverter InvertBoolConverter { get; } = new EqualsConverter(false);

        /// <summary>
        /// Visible when true, else collapsed.
        /// </summary>
        [NotNull]
        public static IValueConverter BooleanToVisibilityConverter { get; } = new System.Windows.Controls.BooleanToVisibilityConverter();

        /// <summary>
        /// The resource that the application holds under the key.
        /// </summary>
        [NotNull]
        public static IValueConverter ResourceKeyLookupConverter { get; } = new IconKeyToImageSourceConverter();

        private sealed class AnyTrue : IMultiValueConverter
        {
            public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture) => values.OfType<bool>().Any(value => value);

            public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture) => throw new NotSupportedException();
        }

        /// <summary>
        /// True when the number is not zero.
        /// </summary>
        [NotNull]
        public static IValueConverter IntegerToBooleanConverter { get; } = new IntegerToBoolean();

        /// <summary>
        /// The number in the plural format that the parameter gives (Formatting.Plural).
        /// </summary>
        [NotNull]
        public static IValueConverter IntegerToPluralConverter { get; } = new IntegerToPlural();

        private sealed class IntegerToPlural : IValueConverter
        {
            public object Convert(object value, Type targetType, object parameter, CultureInfo culture) => value is int number && parameter is string format ? format.Plural(number) : null;

            public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException();
        }

        private sealed class IntegerToBoolean : IValueConverter
        {
            public object Convert(object value, Type targetType, object parameter, CultureInfo culture) => value is int number && number != 0;

            public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException();
        }

        /// <summary>
        /// True when the enumeration value is the one the parameter names, as a radio button shows it; checking the
        /// button sets that value.
        /// </summary>
        [NotNull]
        public static IValueConverter EnumParameterConverter { get; } = new EnumParameter();

        private sealed class EnumParameter : IValueConverter
        {
            public object Convert(object value, Type targetType, object parameter, CultureInfo culture) => value?.ToString() == (string)parameter;

            public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => value is true ? Enum.Parse(targetType, (string)parameter) : Binding.DoNothing;
        }
    }

    /// <summary>
    /// True when the value equals the one given.
    /// </summary>
    public sealed class EqualsConverter : IValueConverter
    {
        [CanBeNull]
        private readonly object _value;

        public EqualsConverter([CanBeNull] object value)
        {
            _value = value;
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) => Equals(value, _value);

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException();
    }
}
