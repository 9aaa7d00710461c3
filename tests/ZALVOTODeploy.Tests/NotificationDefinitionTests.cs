using System.Linq;
using System.Xml.Linq;
using QuabeNix;
using QuabeNix.Data;
using QuabeNix.Reports;
using QuabeNix.ZALVOTODeploy;
using QuabeNix.ZALVOTODeploy.Net;
using Xunit;
using Assert = Xunit.Assert;

namespace ZALVOTODeploy.Tests
{
    public class NotificationDefinitionTests
    {
        [Fact]
        public void ImportedNotificationsAreSavedUnderDistinctNamesListedForDeploymentsAndExportedAgain()
        {
            TestDatabase.Create();
            var settings = MailNotificationSettingsViewModel.Current;
            var file = XDocument.Parse("<Export><ReportDefinition><Name>Admins</Name></ReportDefinition><ReportDefinition><Name>admins</Name></ReportDefinition></Export>");

            settings.Import(file);

            var saved = DetailReportDefinition.OpenAll();
            Assert.Equal(new[] { "Admins", "admins (2)" }, saved.Select(item => item.Name));
            Assert.Equal(saved.Select(item => item.Id), settings.NotificationDefinitions.Select(item => item.Id));
            Assert.Equal(new[] { "Admins", "admins (2)" }, settings.NotificationDefinitions.Select(item => item.Name));

            var export = Exporter.Export(AppInfo.Entry, saved);
            Assert.Equal(new[] { "Admins", "admins (2)" }, export.Root.Elements("ReportDefinition").Select(item => item.Element("Name").Value));
        }
    
        [Fact]
        public void TheNewMenuAndTheAddNotificationCommandsSaveANotificationOfItsKindUnderADistinctName()
        {
            TestDatabase.Create();
            var settings = MailNotificationSettingsViewModel.Current;

            // As the notifications window's AddDeploymentNotification, AddScheduleNotification and New menu handlers do.
            var first = settings.AddNotification(DeployAppStrings.Menu_Deployment_Report);
            var second = settings.AddNotification(DeployAppStrings.Menu_Deployment_Report);
            var schedule = settings.AddNotification(DeployAppStrings.Menu_Schedule_Report);

            Assert.Equal(new[] { "Deployment Report", "Deployment Report (2)", "Schedule Report" }, DetailReportDefinition.OpenAll().Select(item => item.Name));
            Assert.Equal(new[] { first, second, schedule }, settings.NotificationDefinitions);

            // The edit window shows the panel whose [ReportSourcePanel] names the definition's type.
            Assert.IsType<QuabeNix.ZALVOTODeploy.Reports.DeploymentDetailReportNotificationDefinitionViewModel>(first);
            Assert.IsType<QuabeNix.ZALVOTODeploy.Reports.ScheduleDetailReportDefinitionViewModel>(schedule);
        }
    
        [Fact]
        public void TheNotificationsListCopiesPastesEditsAndDeletesNotifications()
        {
            TestDatabase.Create();
            var settings = MailNotificationSettingsViewModel.Current;
            var first = settings.AddNotification(DeployAppStrings.Menu_Deployment_Report);
            var schedule = settings.AddNotification(DeployAppStrings.Menu_Schedule_Report);

            // The selection as the list copies it, pasted back: each a copy of its kind.
            var copy = new TransferList();
            copy.Add(first.Model.ToTransfer());
            copy.Add(schedule.Model.ToTransfer());
            settings.Paste(TransferExtensions.ToJson(copy));
            Assert.Equal(new[] { "Deployment Report", "Schedule Report", "Deployment Report (2)", "Schedule Report (2)" }, settings.NotificationDefinitions.Select(item => item.Name));
            Assert.IsType<QuabeNix.ZALVOTODeploy.Reports.ScheduleDetailReportDefinitionViewModel>(settings.NotificationDefinitions.Last());

            // As the edit window saves a name and the list reopens the definition.
            var second = settings.NotificationDefinitions.ElementAt(2);
            second.Name = "Admins";
            second.Save();
            second.Name = "unsaved";
            second.Reopen();
            Assert.Equal("Admins", second.Name);

            // As the list's Delete does, after the console's prompt.
            var handlers = QuabeNix.ZALVOTODeploy.Reports.DeploymentDetailReportNotificationDefinitionViewModel.CommandHandlers.OnPromptDelete;
            System.Action<QuabeNix.ZALVOTODeploy.Reports.DeploymentDetailReportNotificationDefinitionViewModel.CommandHandlers.PromptAllowDefinitionsArgs> allow = args => args.Allow = args.Definitions.Single() == second;
            handlers.Subscribe(allow);
            try
            {
                var delete = QuabeNix.ZALVOTODeploy.Reports.DeploymentDetailReportNotificationDefinitionViewModel.CommandHandlers.Delete;
                delete.Execute(new[] { first });
                delete.Execute(new[] { second });
            }
            finally
            {
                handlers.Unsubscribe(allow);
            }

            var left = new[] { "Deployment Report", "Schedule Report", "Schedule Report (2)" };
            Assert.Equal(left, DetailReportDefinition.OpenAll().Select(item => item.Name));
            Assert.Equal(left, settings.NotificationDefinitions.Select(item => item.Name));
        }
    }
}
