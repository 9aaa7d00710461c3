/*
 * Builds and emails an HTML report of a finished deployment. SendNotification first asks
 * CanSendNotification, which checks the license and the configured notification mode. For
 * scheduled deployments it also checks whether the outcome differs from the previous run of the
 * same schedule. Send reloads Notification.html beside the entry assembly on every call, fills
 * %name% placeholders with HTML-encoded values, and swaps the marked computer-row block for one
 * filled row per computer. The template text lives in static fields that each Send overwrites.
 * Each address is mailed separately, and a failure for one is logged as a warning without stopping
 * the rest.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using QuabeNix.Authentication;
using QuabeNix.Diagnostics;
using QuabeNix.License;
using QuabeNix.Net;
using QuabeNix.ZALVOTODeploy;

namespace QuabeNix.ZALVOTODeploy
{
    internal static class Notification
    {
        /// <summary>
        /// Holds the block between the computerrow start and end markers, or an empty string when
        /// those markers are absent.
        /// </summary>
        private static string _computerRowTemplate;
        /// <summary>
        /// Holds the whole file contents, or an empty string when Notification.html does not exist,
        /// in which case an empty body is mailed.
        /// </summary>
        private static string _messageTemplate;

        [NotNull]
        private static string ComputerRowTemplate
        {
            get { return _computerRowTemplate; }
            set { _computerRowTemplate = value; }
        }

        [NotNull]
        private static string MessageTemplate
        {
            get { return _messageTemplate; }
            set { _messageTemplate = value; }
        }

        /// <summary>
        /// Free-mode licenses never send, and the Never and Always modes settle the question
        /// directly. Any other mode sends only when something changed relative to the schedule's
        /// previous deployment.
        /// </summary>
        private static bool CanSendNotification([NotNull] RunningDeployment runningDeployment)
        {
            if (ProductLicense.Current.IsFreeMode) { return false; }

            SendDeploymentNotificationMode mode = MailServerSettings.Current.SendDeploymentNotificationMode;
            if (mode == SendDeploymentNotificationMode.Never) { return false; }
            if (mode == SendDeploymentNotificationMode.Always) { return true; }

            var result = false;
            // The deployment is reopened by id; if it cannot be opened, result stays false and no
            // mail is sent.
            Deployment deployment = Deployment.Open(runningDeployment.Deployment.Id);
            if (deployment != null)
            {
                // A deployment not started by a schedule has nothing to compare with, so it
                // notifies.
                if (deployment.ScheduleId == null)
                {
                    result = true;
                }
                else
                {
                    // Picks the most recently created deployment of the same schedule, excluding
                    // the current one by id.
                    Deployment prevDeployment = Deployment.OpenAllForSchedule(deployment.ScheduleId)
                            .Where(delegate(Deployment item) { return item != null && item.Id != deployment.Id; })
                            .OrderBy(delegate(Deployment item) { return Assert.NotNull(item).Created; })
                            .LastOrDefault();
                    if (prevDeployment == null)
                    {
                        result = true;
                    }
                    else
                    {
                        // A different computer count counts as a change; for example, 4 computers
                        // now against 3 before sends mail.
                        if (deployment.Computers.Count() != prevDeployment.Computers.Count())
                        {
                            result = true;
                        }
                        else
                        {
                            // Computers are matched by case-insensitive name. A computer absent
                            // before, or one whose failed flag flipped, triggers mail and ends the
                            // scan; if all match with the same flag, no mail is sent.
                            foreach (DeploymentComputer computer in deployment.Computers)
                            {
                                DeploymentComputer prevComputer = prevDeployment.Computers.FirstOrDefault(delegate(DeploymentComputer item) { return item != null && item.Name.EqualsIgnoreCase(computer.Name); });
                                if (prevComputer == null)
                                {
                                    result = true;
                                    break;
                                }
                                else
                                {
                                    if (computer.IsFailed != prevComputer.IsFailed)
                                    {
                                        result = true;
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            return result;
        }

        [NotNull]
        private static string EncodeHtml([NotNull] string value)
        {
            // & is replaced first so the entities produced by the later replacements are not
            // encoded twice; single quotes are left as they are.
            return value.Replace("&", "&amp;").Replace("\"", "&quot;").Replace("<", "&lt;").Replace(">", "&gt;");
        }

        [NotNull]
        private static string GetComputerRows([NotNull] RunningDeployment deployment)
        {
            var rows = new System.Collections.Generic.List<string>();
            // Rows are sorted by lower-cased name, then by !IsFailed; false sorts before true, so
            // failed entries come first among equal names.
            foreach (RunningDeploymentComputer computer in deployment.Computers.OrderBy(delegate(RunningDeploymentComputer item) { return item.Target.Name.ToLower(); }).ThenBy(delegate(RunningDeploymentComputer item) { return !Assert.NotNull(item).IsFailed; }))
            {
                string row = ComputerRowTemplate;
                row = ReplaceVariable(row, "name", computer.Target.Name);
                row = ReplaceVariable(row, "status", computer.IsFailed ? "Failed" : "Successful");
                // The first failed step, if any, supplies the error and the step text; otherwise
                // the computer's own error is used and the step column is empty.
                RunningDeploymentComputerStep failedStep = computer.Steps.FirstOrDefault(delegate(RunningDeploymentComputerStep item) { return item.IsFailed; });
                Error error = failedStep == null ? computer.Error : failedStep.Error;
                row = ReplaceVariable(row, "step", failedStep == null ? string.Empty : failedStep.ToString());
                row = ReplaceVariable(row, "error", error.Message);
                rows.Add(row);
            }
            return rows.JoinWith("\r\n");
        }

        private static string GetDeploymentStatus([NotNull] RunningDeployment deployment)
        {
            int failedCount = deployment.Computers.Count(delegate(RunningDeploymentComputer item) { return item != null && item.IsFailed; });
            int totalCount = deployment.Computers.Count();
            // For example, 2 failed of 5 gives Partially Failed, 5 of 5 gives Failed and 0 of 5
            // gives Successful, while an empty computer list gives (no computers).
            if (totalCount != 0)
            {
                if (failedCount == totalCount) { return "Failed"; }
                if (failedCount <= 0) { return "Successful"; } else { return "Partially Failed"; }
            }
            else { return "(no computers)"; }
        }

        [NotNull]
        private static string GetSubTemplate([NotNull] string template, [NotNull] string name)
        {
            // Singleline lets the captured block span several lines; without matching markers the
            // result is empty.
            Match match = Regex.Match(template, GetSubTemplatePattern(name), RegexOptions.IgnoreCase | RegexOptions.Singleline);
            if (!match.Success) { return string.Empty; }
            else { return match.Groups[1].Value; }
        }

        [NotNull]
        private static string GetSubTemplatePattern([NotNull] string name)
        {
            // Matches <!-- nametemplate start --> up to <!-- nametemplate end --> with flexible
            // whitespace. The greedy (.+) means repeated markers capture from the first start to
            // the last end.
            return "<\\!--\\s*{0}template\\s+start\\s*-->(.+)<\\!--\\s*{0}template\\s+end\\s*-->".FormatWith(Regex.Escape(name));
        }

        private static string GetSuccessRate([NotNull] RunningDeployment deployment)
        {
            int successCount = deployment.Computers.Count(delegate(RunningDeploymentComputer item) { return item != null && !item.IsFailed; });
            int totalCount = deployment.Computers.Count();
            // Integer division truncates, so 2 successful of 3 gives 66%, not 67%.
            if (totalCount != 0) { return "{0}%".FormatWith(successCount * 100 / totalCount); }
            else { return "n/a"; }
        }

        private static void LoadHtmlTemplate()
        {
            string templatePath = Path.Combine(AppInfo.Entry.AssemblyDirectory, "Notification.html");
            // The file is read fresh on each Send, so edits take effect with the next
            // notification.
            MessageTemplate = File.Exists(templatePath) ? File.ReadAllText(templatePath) : string.Empty;
            ComputerRowTemplate = GetSubTemplate(MessageTemplate, "computerrow");
        }

        [NotNull]
        private static string ReplaceSubTemplate([NotNull] string template, [NotNull] string name, [NotNull] string value)
        {
            string pattern = GetSubTemplatePattern(name);
            // The whole block, markers included, is replaced by the built rows.
            return Regex.Replace(template, pattern, value, RegexOptions.IgnoreCase | RegexOptions.Singleline);
        }

        [NotNull]
        private static string ReplaceVariable([NotNull] string message, string name, object value)
        {
            // The %name% placeholder is escaped into a literal pattern and matched
            // case-insensitively, so every occurrence is replaced with the value converted by
            // AsString and then HTML-encoded.
            string pattern = Regex.Escape("%{0}%".FormatWith(name));
            return Regex.Replace(message, pattern, EncodeHtml(value.AsString()), RegexOptions.IgnoreCase);
        }

        public static void SendNotification([NotNull] RunningDeployment deployment)
        {
            if (!CanSendNotification(deployment)) { return; }
            Send(deployment);
        }

        private static void Send([NotNull] RunningDeployment deployment)
        {
            // The settings are copied into the shared MailSender before the host check, so they
            // are updated even when no mail goes out.
            MailSender.Host = MailServerSettings.Current.Host;
            MailSender.EnableSSL = MailServerSettings.Current.EnableSSL;
            MailSender.UserName = MailServerSettings.Current.User;
            MailSender.Password = MailServerSettings.Current.Password;

            // An empty host disables sending entirely.
            if (MailSender.Host.IsEmpty()) { return; }
            LoadHtmlTemplate();
            string message = MessageTemplate;
            message = ReplaceVariable(message, "status", GetDeploymentStatus(deployment));
            message = ReplaceVariable(message, "packagetitle", deployment.Deployment.PackagePath);
            // With no user name on the deployment, the default credentials' user is shown with a
            // (default) prefix.
            message = ReplaceVariable(message, "username", deployment.Deployment.UserName.IfEmpty("(default) " + Credentials.OpenDefault().UserName));
            message = ReplaceVariable(message, "successrate", GetSuccessRate(deployment));
            message = ReplaceVariable(message, "successcount", deployment.Computers.Count(delegate(RunningDeploymentComputer item) { return item != null && !item.IsFailed; }));
            message = ReplaceVariable(message, "computercount", deployment.Computers.Count());
            message = ReplaceVariable(message, "startdatetime", deployment.StartTime);
            // The finish time is the moment the message is built, and the elapsed time runs from
            // the start until now with milliseconds stripped.
            message = ReplaceVariable(message, "finishdatetime", DateTime.Now);
            message = ReplaceVariable(message, "elapsed", deployment.StartTime.Elapsed().StripMilliseconds());
            message = ReplaceSubTemplate(message, "computerrow", GetComputerRows(deployment));
            // Addresses are taken one per line, and blank lines are skipped.
            foreach (string address in MailServerSettings.Current.NotifyAddresses.SplitLines(false).Where(delegate(string item) { return item.IsNotEmpty(); }))
            {
                try { MailSender.SendHtml(MailServerSettings.Current.Sender, address, "ZALVOTO Deploy Deployment", message); }
                catch (Exception exception)
                {
                    Log.Current.Warning(exception);
                }
            }
        }
    }
}
