/*
 * Takes a multi-binding's two values, a schedule collection view and a list of schedules already
 * attached, and yields the view's schedules minus those in the list; ConvertBack is unsupported.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Data;
using QuabeNix.Containers;

namespace QuabeNix.ZALVOTODeploy.Schedules
{
    internal class ScheduleFilterMultiConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            if (values.Count() != 2)
            {
                throw new ArgumentNullException(nameof(values));
            }

            var schedules = values[0] as INotifyCollectionView<ScheduleViewModel>;
            if (schedules != null)
            {
                List<ScheduleViewModel> alreadyAttached = values[1] as List<ScheduleViewModel>;

                // A missing or empty list leaves the view unfiltered; otherwise the lazily
                // evaluated Where rechecks list membership each time the result is enumerated.
                if (alreadyAttached != null && alreadyAttached.Any())
                {
                    return schedules.Where(item => !alreadyAttached.Contains(item));
                }
            }

            return schedules;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
