/*
 * Two-way converter between a detail report definition id and its view model, looked up in the
 * static AllDetailReports collection.
 */
using QuabeNix.Reports;
using System;
using System.Globalization;
using System.Linq;
using System.Windows.Data;

namespace QuabeNix.ZALVOTODeploy.Reports
{
    public class ReportDefinitionIdToDefinitionConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A value that is not a DetailReportDefinitionId is compared as null; when nothing
            // matches, the result is null.
            return DetailReportDefinitionViewModelManagerBase.AllDetailReports.FirstOrDefault(item => item.Id == value as DetailReportDefinitionId);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Anything but a view model, including null, converts back to null.
            return (value as DetailReportDefinitionViewModel)?.Id;
        }
    }
}
