/*
 * Code-behind for a DevExpress combo box that picks a deployment notification definition. The host
 * sets ItemsSource and ReportDefinition as dependency properties. ReportDefinition binds two-way
 * by default, so a choice made in the box flows back to the host. On load the first item is chosen
 * if no definition is set yet, and a command binding opens the notification editing window.
 */
using QuabeNix.Commands;
using DevExpress.Xpf.Editors;
using System.Collections;
using System.Windows;
using System.Windows.Input;

namespace QuabeNix.ZALVOTODeploy.Reports;

public partial class ReportDefinitionSelector
{
    /// <summary>
    /// Gives callers direct access to the inner combo box.
    /// </summary>
    public ComboBoxEdit ComboBoxEdit => _comboBox;

    public ReportDefinitionSelector()
    {
        InitializeComponent();
    }

    private void ReportDefinitionSelector_OnLoaded(object sender, RoutedEventArgs e)
    {
        // A default is chosen only when nothing is bound, so an existing selection is kept.
        if (ReportDefinition is null)
        {
            _comboBox.SelectedIndex = 0;
        }
    }

    public IEnumerable ItemsSource
    {
        get => (IEnumerable)GetValue(ItemsSourceProperty);
        set => SetValue(ItemsSourceProperty, value);
    }

    [NotNull]
    public static readonly DependencyProperty ItemsSourceProperty = DependencyProperty.Register(nameof(ItemsSource), typeof(IEnumerable), typeof(ReportDefinitionSelector), new FrameworkPropertyMetadata(null));

    public DeploymentDetailReportNotificationDefinitionViewModel ReportDefinition
    {
        get => (DeploymentDetailReportNotificationDefinitionViewModel)GetValue(ReportDefinitionProperty);
        set => SetValue(ReportDefinitionProperty, value);
    }

    [NotNull]
    public static readonly DependencyProperty ReportDefinitionProperty =
        DependencyProperty.Register(nameof(ReportDefinition), typeof(DeploymentDetailReportNotificationDefinitionViewModel), typeof(ReportDefinitionSelector), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault | FrameworkPropertyMetadataOptions.AffectsRender));

    private void CommandBinding_OnExecuted(object sender, ExecutedRoutedEventArgs e)
    {
        EditNotificationsWindow.Open();
    }
}
