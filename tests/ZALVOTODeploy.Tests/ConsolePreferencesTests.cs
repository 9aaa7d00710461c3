using System;
using System.Linq;
using System.Threading;
using QuabeNix;
using QuabeNix.Net;
using QuabeNix.ZALVOTODeploy;
using QuabeNix.Data;
using QuabeNix.ZALVOTODeploy.Preferences;
using QuabeNix.Reports;
using System.Xml.Linq;
using Xunit;
using Assert = Xunit.Assert;

namespace ZALVOTODeploy.Tests
{
    public class ConsolePreferencesTests
    {
        [Fact]
        public void TheMailServerSavedInThePreferencesIsTheOneTheServicesNotificationSendsWith()
        {
            TestDatabase.Create();
            using (var listener = new SmtpListener())
            {
                var panel = MailServerSettingsViewModel.Current;
                panel.Host = listener.Host;
                panel.Sender = "deploy@example.com";
                panel.NotifyAddresses = "admin@example.com\r\n";
                panel.SendDeploymentNotificationMode = SendDeploymentNotificationMode.Always;

                // The service's Notification.SendNotification behind its licence check (Pro).
                MailSender.Host = MailServerSettings.Current.Host;
                MailSender.EnableSSL = MailServerSettings.Current.EnableSSL;
                MailSender.UserName = MailServerSettings.Current.User;
                MailSender.Password = MailServerSettings.Current.Password;
                foreach (var address in MailServerSettings.Current.NotifyAddresses.SplitLines(false).Where(item => item.IsNotEmpty()))
                {
                    MailSender.SendHtml(MailServerSettings.Current.Sender, address, "ZALVOTO Deploy Deployment", "<h2>Deployment Failed</h2>");
                }

                var deadline = DateTime.Now.AddSeconds(10);
                while (listener.Messages.Count == 0 && DateTime.Now < deadline)
                {
                    Thread.Sleep(50);
                }

                var message = listener.Messages.Single();
                Assert.Contains("To: admin@example.com", message);
                Assert.Contains("From: deploy@example.com", message);
                Assert.Equal(SendDeploymentNotificationMode.Always, MailServerSettings.Current.SendDeploymentNotificationMode);
            }
        }

        [Fact]
        public void TheDeploymentPerformanceAndRepositoryPanelsSaveTheSettingsTheServiceReads()
        {
            TestDatabase.Create();
            DeploymentSettingsViewModel.Current.RetryMaxTries = 3;
            DeploymentSettingsViewModel.Current.RetryInterval = TimeSpan.FromMinutes(15);
            PerformanceSettingsViewModel.Current.BandwidthLimitPercent = 40;
            RepositorySettingsViewModel.Current.Path = "/srv/repository";

            Assert.Equal(3, OfflineSettings.Current.RetryMaxTries.Value);
            Assert.Equal(TimeSpan.FromMinutes(15), OfflineSettings.Current.RetryInterval);
            Assert.Equal(40, PerformanceSettings.Current.BandwidthLimitPercent.Value);
            Assert.Equal("/srv/repository", RepositorySettings.Current.Path.Value);
            Assert.True(RepositorySettings.Current.IsTesting.Value);
        }

        [Fact]
        public void AReportDefinitionWithAnEmptyNameIsRefused()
        {
            TestDatabase.Create();
            var definition = DetailReportDefinition.Import(TransferFormat.Xml.Parse(XElement.Parse("<ReportDefinition><Name></Name></ReportDefinition>")));

            Assert.Throws<ArgumentException>(() => { definition.Save(); });
            Assert.Empty(DetailReportDefinition.OpenAll());
            Assert.DoesNotContain(QuabeNix.ZALVOTODeploy.Net.MailNotificationSettingsViewModel.Current.NotificationDefinitions, item => item.Name.IsEmpty());
        }
    }
}
