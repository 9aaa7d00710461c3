namespace QuabeNix.Converters
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Windows.Data;

    /// <summary>
    /// Converts a value to what its GetResult handler makes of it, asking the handler once a value and then giving the
    /// result it kept.
    /// </summary>
    public sealed class LazyCacheConverter : IValueConverter
    {
        [NotNull]
        private readonly Dictionary<object, object> _results = new Dictionary<object, object>();

        private bool _hasNullResult;

        private object _nullResult;

        public event EventHandler<LazyCacheConverterEventArgs> GetResult;

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
            {
                if (_hasNullResult)
                {
                    return _nullResult;
                }
            }
            else if (_results.TryGetValue(value, out var cached))
            {
                return cached;
            }

            var e = new LazyCacheConverterEventArgs(value);
            GetResult?.Invoke(this, e);
            if (value == null)
            {
                _hasNullResult = true;
                _nullResult = e.Result;
            }
            else
            {
                _results[value] = e.Result;
            }

            return e.Result;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }

    public sealed class LazyCacheConverterEventArgs : EventArgs
    {
        public LazyCacheConverterEventArgs([CanBeNull] object value)
        {
            Value = value;
        }

        [CanBeNull]
        public object Value { get; }

        /// <summary>
        /// What the value converts to; the converter keeps it for the value.
        /// </summary>
        [CanBeNull]
        public object Result { get; set; }
    }
}
