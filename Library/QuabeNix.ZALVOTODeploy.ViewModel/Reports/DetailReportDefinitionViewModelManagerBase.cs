namespace QuabeNix.Reports
{
    using System.Collections.Generic;
    using QuabeNix.ZALVOTODeploy.Net;

    /// <summary>
    /// The console's report definitions, as the notifications list holds them.
    /// </summary>
    public static class DetailReportDefinitionViewModelManagerBase
    {
        [NotNull]
        public static IEnumerable<DetailReportDefinitionViewModel> AllDetailReports => MailNotificationSettingsViewModel.Current.NotificationDefinitions;

        [NotNull]
        public static string GetCopyName([NotNull] DetailReportDefinition definition)
        {
            return MailNotificationSettingsViewModel.Current.GetDistinctName(definition);
        }
    }
}
