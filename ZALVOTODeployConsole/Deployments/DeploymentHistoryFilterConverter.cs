using System;
using System.Globalization;
using System.Windows.Data;
using DevExpress.Data.Filtering;

namespace QuabeNix.ZALVOTODeploy.Deployments
{
    /// <summary>
    /// Turns the history grid's column filters into the filter that its pages are read with.
    /// </summary>
    internal sealed class DeploymentHistoryFilterConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) => DeploymentHistoryFilterTranslator.Translate(value as CriteriaOperator);

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException();
    }
}
