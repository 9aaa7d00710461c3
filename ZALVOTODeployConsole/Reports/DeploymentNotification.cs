/*
 * Builds and emails a notification once a deployment finishes. SendNotification loads the
 * notification definition named by the deployment and asks CanSendNotification whether to send,
 * judging licence, recipients, the mail-server mode, retry suppression and, optionally, whether
 * per-computer outcomes changed since other deployments of the same package. It then configures
 * the mail sender through SetupMailSender, picks and orders computers with GetComputers, and adds
 * the HTML table from GetComputerDetails to the expanded body. It exports the report as an
 * attachment and sends the mail. Failures while exporting or sending are logged as warnings and
 * not rethrown; every setting comes from MailServerSettings.Current.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Mail;
using System.IO;
using QuabeNix._QuabeNix;
using QuabeNix.Data;
using QuabeNix.Diagnostics;
using QuabeNix.License;
using QuabeNix.Net;
using QuabeNix.Output;
using QuabeNix.ZALVOTODeploy;
using QuabeNix.ZALVOTODeploy.ViewModel;
using QuabeNix.Reports;
using QuabeNix.Reports.DevEx;
using QuabeNix.Variables;
using QuabeNix.Analytics;

namespace QuabeNix.ZALVOTODeploy.Reports
{
    /// <summary>
    /// Every member shown here is static, so the class keeps no instance state of its own.
    /// </summary>
    public class DeploymentNotification : Notification
    {
        /// <summary>
        /// Checks run cheapest first, and any failing check returns false. The definition may be
        /// null, and a null definition means no notification.
        /// </summary>
        public static bool CanSendNotification([NotNull] DeploymentReportModel runningDeployment, DeploymentDetailReportNotificationDefinition definition)
        {
            // Can't send notifications in free mode.
            if (definition == null || ProductLicense.Current.IsFreeMode)
            {
                return false;
            }

            // If there aren't any recipients, there's no reason to send a notification.
            if ((definition.Recipients.IsEmpty() && definition.CcRecipients.IsEmpty() && definition.BccRecipients.IsEmpty()))
            {
                return false;
            }

            // The Never and Always modes decide without loading anything. Every other mode falls
            // to the default branch, which reloads the deployment from DeploymentClient instead of
            // trusting the report model.
            switch (MailServerSettings.Current.SendDeploymentNotificationMode)
            {
                case SendDeploymentNotificationMode.Never:
                    return false;
                case SendDeploymentNotificationMode.Always:
                    return true;
                default:
                    // Open may yield null, which the null-conditional check below treats like a
                    // missing package.
                    var deployment = DeploymentClient.Current.Open(runningDeployment.Deployment.Id);

                    // If the deployment no longer has a package, we cannot check for changes.
                    if (deployment?.PackageId == null)
                    {
                        return false;
                    }

                    // If the notification mode is set to suppress for retry deployments, and the deployment is in fact a retry, do not send notification.
                    if (deployment.IsRetryDeployment && definition.DoNotSendForRetryQueue)
                    {
                        return false;
                    }

                    // Without SendOnlyOnChange, any deployment that passed the checks above is
                    // sent, with no history comparison.
                    if (!definition.SendOnlyOnChange)
                    {
                        return true;
                    }

                    // Get all other deployments which have the same package and sort them descending (most recent first).
                    var sortedDeployments = DeploymentClient.Current.OpenAllForPackage(deployment.PackageId).Where(item => item != null && item.Id != deployment.Id).OrderByDescending(item => item.AssertNotNull().Created);

                    // A match means nothing changed, so the result is negated. If computer A
                    // failed now but succeeded in the latest earlier deployment that contains A,
                    // the sets don't match and the mail is sent.
                    return !DeploymentComputersMatch(deployment, sortedDeployments);
            }
        }

        /// <summary>
        /// Returns quietly at each gate. Only the export and the send are wrapped so that their
        /// exceptions become log warnings.
        /// </summary>
        internal static void SendNotification([NotNull] DeploymentReportModel deployment)
        {
            // SendNotify holds the definition id. The "as" cast yields null for any other
            // definition type, and CanSendNotification then returns false.
            var deploymentReport = QuabeNix.Reports.DetailReportDefinition.Open(deployment.Deployment.SendNotify) as DeploymentDetailReportNotificationDefinition;

            // Scheduled-deployment definitions share the base type but are never sent from this
            // path.
            if (deploymentReport is ScheduleDeploymentsDetailReportNotificationDefinition || !CanSendNotification(deployment, deploymentReport))
            {
                return;
            }

            // A mail server that isn't configured stops the notification without any message.
            if (!SetupMailSender())
            {
                return;
            }

            var deploymentViewModel = new DeploymentViewModel(deployment.Deployment, null);

            // Materialised once so the emptiness check and GetComputerDetails enumerate the same
            // list; the IList cast there then avoids another copy.
            var computers = GetComputers(deploymentReport, deploymentViewModel).ToList();

            // When a filter such as SuccessOnly leaves no computers, no mail is sent at all. Only
            // the None filter lets an empty list through.
            if (!computers.Any() && deploymentReport.AssertNotNull().ComputerFilter != DeploymentDetailReportComputerFilter.None)
            {
                return;
            }

            // The body is expanded with GetVariableScopes(true), while the subject below uses
            // GetVariableScopes(false).
            var emailBody = Variables.Variables.Current.Expand(deploymentReport.AssertNotNull().EmailBody, true, deployment.GetVariableScopes(true));

            // Ordinal, case-sensitive search: a body that lacks a literal "</body>" gets no
            // computer table. The table call sits outside both try blocks, so its exceptions leave
            // this method.
            var endBodyIndex = emailBody.IndexOf("</body>", StringComparison.Ordinal);
            if (endBodyIndex > -1)
            {
                emailBody = emailBody.Insert(endBodyIndex, GetComputerDetails(computers, deploymentReport));
            }

            // Stays empty when export fails or returns no path; the mail is still sent without an
            // attachment.
            var attachments = new List<Attachment>();
            try
            {
                // Sets a global colour flag before the report is built so the report picks up the
                // printing setting.
                AAXRColors.IsInColor = PrintingSettings.Current.IsInColor;
                using (var report = new DeploymentsXtraReport(new[] { deploymentViewModel }))
                {
                    report.Margins = OutputManager.Current.Margins;
                    report.UseDefinition(new DeploymentDetailReportNotificationDefinitionViewModel(deploymentReport));
                    // An empty path means nothing was exported, and no attachment is added.
                    var savePath = Export(report, deployment.Deployment.PackageName, deploymentReport);
                    if (savePath.IsNotEmpty())
                    {
                        var attachment = new Attachment(savePath);
                        var extension = Path.GetExtension(savePath);
                        // The MIME type comes from the file extension, so the exported format
                        // decides how mail clients treat it.
                        attachment.ContentType = MimeTypeHelper.GetContentType(extension);
                        attachments.Add(attachment);
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Current.Warning(ex);
            }

            try
            {
                // The analytics event is recorded before sending, so it is logged even when
                // SendHtml then throws.
                MixPanelAnalyticTracker.Current.TrackSingleEvent(AnalyticEventName.DeployReportEmailSent, AnalyticsUsersClient.Current.GetAnalyticsUserId(User.Current.ID), new {Type = "Notification", Name = deploymentReport.Subject, AuthMethod = MailServerSettings.Current.GetSelectedAuthMethodAnalyticsString()}, AnalyticsSettings.Current.UseAnalytics);

                string sender;
                // The sender address follows the selected authentication method; an unknown method
                // leaves an empty sender.
                switch (MailServerSettings.Current.SelectedAuthMethod)
                {
                    case MailAuthMethod.BasicAuthentication:
                        sender = MailServerSettings.Current.Sender;
                        break;
                    case MailAuthMethod.MSGraphAPI:
                        sender = MailServerSettings.Current.MSGraphAPISender;
                        break;
                    case MailAuthMethod.OAuth2:
                        sender = MailServerSettings.Current.OAuth2Sender;
                        break;
                    default:
                        sender = "";
                        break;
                }

                MailSender.SendHtml(sender, new List<string>(deploymentReport.Recipients.Split(new[] { ',' }).Where(item => item.IsNotEmpty())), new List<string>(deploymentReport.CcRecipients.Split(new[] { ',' }).Where(item => item.IsNotEmpty())), new List<string>(deploymentReport.BccRecipients.Split(new[] { ',' }).Where(item => item.IsNotEmpty())), Variables.Variables.Current.Expand(deploymentReport.Subject, true, deployment.GetVariableScopes(false)), emailBody, attachments);
            }
            catch (Exception ex)
            {
                Log.Current.Warning(ex);
            }
        }

        /// <summary>
        /// Returns an empty string when details are off, and a single span when there are no
        /// computers. Otherwise it returns a table with Computer, Status and Steps columns plus one
        /// column per chosen flag in enum value order.
        /// </summary>
        [NotNull]
        protected static string GetComputerDetails([NotNull] IEnumerable<DeploymentComputerViewModel> computers, DeploymentDetailReportNotificationDefinition deploymentReport)
        {
            if (!deploymentReport.ShowDetailsInEmailBody)
            {
                return string.Empty;
            }

            // Reuses the caller's list when it already is one, so the sequence is not enumerated
            // twice.
            var list = ((computers as IList<DeploymentComputerViewModel>) ?? new List<DeploymentComputerViewModel>(computers));
            if (!list.Any())
            {
                return "<span>" + DeployAppStrings.Report_Contents_No_Targets + "</span>";
            }

            var result = new List<string> { "<br/>",
                "<table style=\"font-family: sans-serif; text-align: left; border-spacing: 6px\">",
                "<thead>",
                "<tr>"
            };

            // header setup
            var header = "<th>{0}</th>";
            result.Add(header.FormatWith(DeployAppStrings.Report_Content_Header_Computer));
            result.Add(header.FormatWith(DeployAppStrings.Report_Content_Header_Status));
            result.Add(header.FormatWith(DeployAppStrings.Report_Content_Header_Steps));

            // Unknown and None are excluded because HasFlag on a zero value is true for every flag
            // set, which would add bogus columns.
            var columns = Enum.GetValues(typeof(DeploymentDetailReportComputerColumns)).Cast<DeploymentDetailReportComputerColumns>().Where(item => item != DeploymentDetailReportComputerColumns.Unknown && item != DeploymentDetailReportComputerColumns.None && deploymentReport.ComputerColumns.HasFlag(item));
            var columnsList = columns.ToList();
            // Header text is HTML-encoded just like cell text.
            result.AddRange(columnsList.Select(value => header.FormatWith(EncodeHtml(value.GetDisplay()))));
            result.Add("</tr>");
            result.Add("</thead>");

            // content setup
            result.Add("<tbody>");

            var detail = "<td>{0}</td>";
            foreach (var computer in list)
            {
                result.Add("<tr>");
                result.Add(detail.FormatWith(EncodeHtml(computer.Name)));
                result.Add(detail.FormatWith(EncodeHtml(computer.IsFailed ? DeployAppStrings.Failed_Header : DeployAppStrings.Report_Content_Status_Successful)));
                result.Add(detail.FormatWith(EncodeHtml(computer.ReportingStepDisplay)));
                // Cells follow columnsList in the same order as the headers, which keeps each
                // value under its heading.
                columnsList.ForEach(column =>
                {
                    switch (column)
                    {
                        case DeploymentDetailReportComputerColumns.Started:
                            result.Add(detail.FormatWith(EncodeHtml(computer.Started.AsString())));
                            break;
                        case DeploymentDetailReportComputerColumns.Ended:
                            result.Add(detail.FormatWith(EncodeHtml(computer.Ended.AsString())));
                            break;
                        case DeploymentDetailReportComputerColumns.Runtime:
                            result.Add(detail.FormatWith(EncodeHtml(computer.RunTimeFormatted)));
                            break;
                        case DeploymentDetailReportComputerColumns.ErrorDescription:
                            result.Add(detail.FormatWith(EncodeHtml(computer.ErrorMessage)));
                            break;
                        case DeploymentDetailReportComputerColumns.DeploymentUser:
                            result.Add(detail.FormatWith(EncodeHtml(computer.DeploymentUser)));
                            break;
                        default:
                            // A selected flag without a case here throws and aborts the whole
                            // notification.
                            throw new ArgumentOutOfRangeException("column", column, null);
                    }
                });

                result.Add("</tr>");
            }

            result.Add("</tbody>");
            result.Add("</table>");

            // Joined with CRLF so the table markup sits one tag per line inside the body.
            return result.JoinWith("\r\n");
        }

        /// <summary>
        /// Loads the deployment's computers, filters them by status, then orders them by the chosen
        /// column with name as the default key.
        /// </summary>
        [NotNull]
        protected static IEnumerable<DeploymentComputerViewModel> GetComputers(DeploymentDetailReportNotificationDefinition deploymentReport, DeploymentViewModel deploymentViewModel)
        {
            // A null view model passes a null id to OpenAllForDeployment.
            var result = DeploymentComputerClient.Current.OpenAllForDeployment(deploymentViewModel?.Id).Select(item => new DeploymentComputerViewModel(deploymentViewModel, item)).ToList();

            // Filter out bad items
            if (deploymentReport != null && deploymentReport.ComputerFilter != DeploymentDetailReportComputerFilter.All && deploymentReport.ComputerFilter != DeploymentDetailReportComputerFilter.None)
            {
                // SuccessOnly keeps successful computers; any other filter except All and None
                // keeps only unsuccessful ones.
                var getSuccessful = deploymentReport.ComputerFilter == DeploymentDetailReportComputerFilter.SuccessOnly;
                result = result.Where(item => item.IsSuccessful == getSuccessful).ToList();
            }

            // Sort by name by default.
            var sorted = result.OrderBy(item => item.Name.ToLower());

            // Check sort on def
            if (deploymentReport != null && deploymentReport.ComputerSort != DeploymentDetailReportComputerSort.None)
            {
                // A chosen sort replaces the name ordering entirely. Sort values without a case
                // keep the name order.
                switch (deploymentReport.ComputerSort)
                {
                    case DeploymentDetailReportComputerSort.Status:
                        sorted = deploymentReport.ComputerSortAscending ? result.OrderBy(item => item.StatusText) : result.OrderByDescending(item => item.StatusText);
                        break;
                    case DeploymentDetailReportComputerSort.Started:
                        sorted = deploymentReport.ComputerSortAscending ? result.OrderBy(item => item.Started) : result.OrderByDescending(item => item.Started);
                        break;
                    case DeploymentDetailReportComputerSort.Completed:
                        sorted = deploymentReport.ComputerSortAscending ? result.OrderBy(item => item.Ended) : result.OrderByDescending(item => item.Ended);
                        break;
                    // Runtime is computed as Ended minus Started rather than read from a stored
                    // field.
                    case DeploymentDetailReportComputerSort.Runtime:
                        sorted = deploymentReport.ComputerSortAscending
                                     ? result.OrderBy(item => item.Ended - item.Started)
                                     : result.OrderByDescending(item => item.Ended - item.Started);
                        break;
                }
            }

            // Tie-breaker only: among equal keys, computers that did not fail (false) come before
            // failed ones.
            sorted = sorted.ThenBy(item => item.IsFailed);

            return sorted;
        }

        /// <summary>
        /// Must run before MailSender.SendHtml. Returns false and leaves the sender untouched when
        /// the server isn't configured.
        /// </summary>
        protected static bool SetupMailSender()
        {
            if (!MailServerSettings.Current.IsConfigured)
            {
                return false;
            }

            // Secrets are turned into plain strings for the sender. The callback passed in shows a
            // warning asking the user to re-authenticate.
            MailSender.ConfigureMailSender(MailServerSettings.Current.SelectedAuthMethod, MailServerSettings.Current.User, MailServerSettings.Current.Password, MailServerSettings.Current.Host, MailServerSettings.Current.EnableSSL, MailServerSettings.Current.OAuth2ClientId, MailServerSettings.Current.OAuth2ClientSecret.ToUnsecureString(), MailServerSettings.Current.OAuth2TenantId, MailServerSettings.Current.OAuth2RedirectUri, MailServerSettings.Current.OAuth2Provider, MailServerSettings.Current.OAuth2Sender, MailServerSettings.Current.MSGraphAPITenantId, MailServerSettings.Current.MSGraphAPIClientId, MailServerSettings.Current.MSGraphAPIClientSecret.ToUnsecureString(), MailServerSettings.Current.MSGraphAPICloudHostUrl, () =>
            {
                Prompt.Warning(SharedStrings.OAuth2_Reauthenticate_Message);
            });

            return true;
        }

        /// <summary>
        /// True only if every computer of left is found by case-insensitive name in one of the
        /// right deployments, with the same failed state. The caller orders right newest first, so
        /// the newest deployment containing that name decides.
        /// </summary>
        private static bool DeploymentComputersMatch(Deployment left, IEnumerable<Deployment> right)
        {
            if (left == null)
            {
                // False here counts as a change to the caller.
                return false;
            }

            var leftComputers = DeploymentComputerClient.Current.OpenAllForDeployment(left?.Id).AsList();
            // Materialised once because it is walked again for each computer of left.
            var rightDeployments = right.AsList();

            foreach (var thisComputer in leftComputers)
            {
                var foundMatch = false;

                foreach (var otherDeployment in rightDeployments)
                {
                    // Computers are reloaded for every pair, so the cost is roughly computers ×
                    // other deployments lookups.
                    var otherComputer = DeploymentComputerClient.Current.OpenAllForDeployment(otherDeployment?.Id).FirstOrDefault(item => item.Name.EqualsIgnoreCase(thisComputer.Name));

                    if (otherComputer != null)
                    {
                        foundMatch = true;

                        if (otherComputer.IsFailed != thisComputer.IsFailed)
                        {
                            // Target computer did not match
                            return false;
                        }

                        // Only the first deployment containing this name is compared; older ones
                        // are ignored.
                        break;
                    }
                }

                // A computer absent from every other deployment counts as a change. For example, a
                // newly added target triggers a notification.
                if (!foundMatch)
                {
                    return false;
                }
            }

            // Also reached when left has no computers, so an empty deployment counts as unchanged
            // and is not sent.
            return true;
        }
    }
}
