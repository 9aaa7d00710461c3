/*
 * One-way binding converter that tells whether a deployment notification has anyone in Recipients,
 * BccRecipients or CcRecipients.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace QuabeNix.ZALVOTODeploy.Reports
{
    internal class NotificationContainerIsEnabledConverter : IValueConverter
    {
        /// <summary>
        /// The private constructor makes this shared instance the only one.
        /// </summary>
        [NotNull]
        public static NotificationContainerIsEnabledConverter Current { get; } = new NotificationContainerIsEnabledConverter();

        private NotificationContainerIsEnabledConverter()
        {
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is not DeploymentDetailReportNotificationDefinitionViewModel notification)
            {
                // Binding.DoNothing leaves the target value unchanged for any other input,
                // including null.
                return Binding.DoNothing;
            }
            else
            {
                // The result is true as soon as one list is non-empty, and evaluation stops there.
                return notification.Recipients.IsNotEmpty() || notification.BccRecipients.IsNotEmpty() || notification.CcRecipients.IsNotEmpty();
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Only one-way bindings are supported.
            throw new NotSupportedException();
        }
    }
}
