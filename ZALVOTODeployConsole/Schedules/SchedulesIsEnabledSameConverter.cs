/*
 * Converts a selected-schedules collection to true when it holds at least one schedule and all of
 * them share the same IsEnabled value; ConvertBack is unsupported.
 */
using QuabeNix.ZALVOTODeploy;
using System;
using System.Linq;
using System.Linq.Expressions;
using System.Windows.Data;
using System.Globalization;

namespace QuabeNix.ZALVOTODeploy.Schedules
{
    public sealed class SchedulesIsEnabledSameConverter : IValueConverter
    {
        #region Values

        /// <summary>
        /// <see cref="SchedulesIsEnabledSameConverter"/> singleton
        /// used for <see cref="Binding.Converter"/> in data bind expressions.
        /// </summary>
        public static SchedulesIsEnabledSameConverter Converter { get; } = new SchedulesIsEnabledSameConverter();
        #endregion


        #region Conversion

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Any other value, including an empty collection, yields false; {enabled, enabled}
            // gives true, while {enabled, disabled} gives false.
            if (value is SelectedSchedulesCollection selected && selected.Any())
            {
                // The first schedule's flag is the reference that every schedule, including
                // itself, is compared against.
                var firstVal = selected.First().IsEnabled;
                return selected.All(item => item.IsEnabled == firstVal);
            }

            return false;
        }


        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
        #endregion
    }
}
