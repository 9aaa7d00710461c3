/*
 * Tells WPF bindings whether a bound value names an executable by checking whether its text ends
 * in ".exe". The conversion runs one way only.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace QuabeNix.ZALVOTODeploy.Packages.Steps
{
    public class IsAnExecutableConverter : IValueConverter
    {
        public static IsAnExecutableConverter Instance { get; } = new IsAnExecutableConverter();

        /// <summary>
        /// The private constructor makes Instance the only object, so it can be shared by every
        /// binding.
        /// </summary>
        private IsAnExecutableConverter()
        {
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Case is ignored: "Setup.EXE" gives true and "setup.msi" gives false.
            return value.AsString().EndsWith(".exe", StringComparison.OrdinalIgnoreCase);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException("Not gonna do it. Wouldn't be prudent.");
        }
    }
}
