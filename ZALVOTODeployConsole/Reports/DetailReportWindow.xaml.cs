namespace QuabeNix.ZALVOTODeploy.Reports
{
    using System;
    using System.Linq;
    using System.Reflection;
    using System.Windows;
    using QuabeNix.Controls;
    using QuabeNix.Reports;

    /// <summary>
    /// Edits a report definition in the panel whose [ReportSourcePanel] names its view-model.
    /// </summary>
    public partial class DetailReportWindow
    {
        private DetailReportWindow([NotNull] object definition)
        {
            InitializeComponent();
            DataContext = definition;
            var panel = typeof(FrameworkElement).GetProgramSubclasses()
                .FirstOrDefault(type => type.GetCustomAttributes<ReportSourcePanelAttribute>().Any(attribute => attribute.ViewModelType == definition.GetType()));
            PanelHost.Content = panel == null ? null : Activator.CreateInstance(panel, true);
        }

        /// <summary>
        /// Edits the definition; the saved definition, or null when the edit was cancelled.
        /// </summary>
        [CanBeNull]
        public static object Open([NotNull] object definition, [CanBeNull] Window owner)
        {
            return new DetailReportWindow(definition).ShowDialog(owner) ? definition : null;
        }

        private void OkButton_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                (DataContext as DetailReportDefinitionViewModel)?.Save();
                this.Close(true);
            }
            catch (Exception exception)
            {
                Prompt.Warning(exception);
            }
        }

        [ViewModelEventInitializer]
        private static void ViewModelEventInitializer()
        {
            DeploymentDetailReportNotificationDefinitionViewModel.CommandHandlers.OnPromptDelete.Published += args =>
                args.Allow = Prompt.YesNo(DeployAppStrings.Prompt_Delete_Notifications.FormatWith(args.Definitions.Count), MessageBoxResult.No) == MessageBoxResult.Yes;
        }
    }
}
