/*
 * A binding converter that picks the default run-as caption: nested package steps get a
 * nested-package message, and every other value, including null, gets the general package-setting
 * text.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace QuabeNix.ZALVOTODeploy.Packages
{
    class RunAsDefaultTextConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is NestedPackageStepViewModel)
                return DeployAppStrings.Run_As_User_Use_Package_Nested;
            return DeployAppStrings.Use_Package_Setting;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Converting back is not supported and always throws.
            throw new NotSupportedException();
        }
    }
}
