/*
 * Value converter that strips every underscore, WPF's access-key marker, from a value's string
 * form for display; converting back is unsupported.
 */
using System;
using System.Globalization;
using System.Windows.Data;

using QuabeNix;

namespace QuabeNix.ZALVOTODeploy.Packages
{
  class RemoveAccessKeyConverter : IValueConverter
  {
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
      return value.AsString().Replace("_", string.Empty);
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
      throw new NotSupportedException();
    }
  }
}
