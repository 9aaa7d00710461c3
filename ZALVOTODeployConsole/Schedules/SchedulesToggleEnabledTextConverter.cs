/*
 * Picks the menu text for toggling a schedule: the disable text when the bound value is true, the
 * enable text otherwise; ConvertBack is unsupported.
 */
using System;
using System.Windows.Data;
using System.Globalization;

namespace QuabeNix.ZALVOTODeploy.Schedules
{
    public sealed class SchedulesToggleEnabledTextConverter : IValueConverter
    {
        #region Values

        /// <summary>
        /// <see cref="SchedulesToggleEnabledTextConverter"/> singleton
        /// used for <see cref="Binding.Converter"/> in data bind expressions.
        /// </summary>
        public static SchedulesToggleEnabledTextConverter Converter { get; } = new SchedulesToggleEnabledTextConverter();
        #endregion


        #region Conversion

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A null or non-boolean value gives a null nullable, which fails the true check below,
            // so it falls back to the enable text just as false does.
            bool? isEnabled = value as bool?;
            string text = DeployAppStrings.Menu_Enable_Schedule;
            if (isEnabled == true)
            {
                text = DeployAppStrings.Menu_Disable_Schedule;
            }

            return text;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
        #endregion
    }
}
