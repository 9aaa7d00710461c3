namespace QuabeNix.ZALVOTODeploy.Net
{
    using System.Linq;
    using System.Xml.Linq;
    using QuabeNix.Containers;
    using QuabeNix.Data;
    using QuabeNix.Reports;
    using QuabeNix.ZALVOTODeploy.RBAC;
    using QuabeNix.ZALVOTODeploy.Reports;

    /// <summary>
    /// The deployment notifications that the console lists, for the notifications window and for the deployments
    /// that pick one; the list follows the definitions the console saves.
    /// </summary>
    public sealed class MailNotificationSettingsViewModel
    {
        private static MailNotificationSettingsViewModel _current;

        private MailNotificationSettingsViewModel()
        {
            Refresh();
            DetailReportDefinition.Saved.Subscribe(Refresh);
        }

        /// <summary>
        /// The console's list, read from the database when first asked for.
        /// </summary>
        [NotNull]
        public static MailNotificationSettingsViewModel Current
        {
            get { return _current ?? (_current = new MailNotificationSettingsViewModel()); }
        }

        [NotNull]
        public NotifyCollection<DetailReportDefinitionViewModel> NotificationDefinitions { get; } = new NotifyCollection<DetailReportDefinitionViewModel>();

        [NotNull]
        public ReportsPermissionTracker PermissionTracker { get; } = new ReportsPermissionTracker();

        /// <summary>
        /// The notification the list has selected.
        /// </summary>
        [CanBeNull]
        public DetailReportDefinitionViewModel SelectedMailNotificationSetting { get; set; }

        /// <summary>
        /// Published with the notifications the list is to select, as a new one.
        /// </summary>
        [NotNull]
        public NotifyEvent<SelectDefinitionsEventArgs> SelectDefinitions { get; } = new NotifyEvent<SelectDefinitionsEventArgs>();

        /// <summary>
        /// Gives the definition a name that no other definition has (ignoring case), numbering it if need be.
        /// </summary>
        public void MakeNameUnique([NotNull] DetailReportDefinition definition)
        {
            definition.Name = GetDistinctName(definition);
        }

        /// <summary>
        /// The definition's name, numbered if another definition has it (ignoring case).
        /// </summary>
        [NotNull]
        public string GetDistinctName([NotNull] DetailReportDefinition definition)
        {
            var names = DetailReportDefinition.OpenAll().Where(item => item.Id != definition.Id).Select(item => item.Name).ToList();
            var name = definition.Name;
            for (var number = 2; names.Any(item => item.EqualsIgnoreCase(name)); number++)
            {
                name = "{0} ({1})".FormatWith(definition.Name, number);
            }

            return name;
        }

        /// <summary>
        /// Reads the definitions again, keeping the view-models of those still there.
        /// </summary>
        public void Refresh()
        {
            var models = DetailReportDefinition.OpenAll();
            NotificationDefinitions.Where(item => models.All(model => model.Id != item.Id)).ToList().ForEach(NotificationDefinitions.Remove);
            foreach (var model in models)
            {
                var existing = NotificationDefinitions.FirstOrDefault(item => item.Id == model.Id);
                if (existing == null)
                {
                    NotificationDefinitions.Add(model.IsScheduleReport ? new ScheduleDetailReportDefinitionViewModel(model) : (DetailReportDefinitionViewModel)new DeploymentDetailReportNotificationDefinitionViewModel(model));
                }
                else
                {
                    existing.Model.Name = model.Name;
                    existing.Name = model.Name;
                }
            }
        }

        /// <summary>
        /// Adds a notification named after its kind (a deployment or a schedule report), under a name no other has,
        /// as the notifications window's New menu and the Add*Notification commands do.
        /// </summary>
        [NotNull]
        public DetailReportDefinitionViewModel AddNotification([NotNull] string name)
        {
            var definition = DetailReportDefinition.Create(name);
            definition.IsScheduleReport = name == DeployAppStrings.Menu_Schedule_Report;
            MakeNameUnique(definition);
            definition.Save();
            var added = NotificationDefinitions.First(item => item.Id == definition.Id);
            SelectDefinitions.Publish(this, new SelectDefinitionsEventArgs(added));
            return added;
        }

        /// <summary>
        /// Saves the definitions of an export under names no other has, as the notifications window's Import does.
        /// </summary>
        public void Import([NotNull] XDocument document)
        {
            document.Root?.Elements("ReportDefinition")?.ForEach(xDef =>
            {
                var def = DetailReportDefinition.Import(TransferFormat.Xml.Parse(xDef));
                MakeNameUnique(def);
                ReportNotificationRBACManager.QueueLogReportNotificationImported(def.Name);
                def.Save();
            });
        }

        /// <summary>
        /// Saves the copied definitions (a JSON TransferList, as the list copies them) under names no other has, as the
        /// list's Paste does.
        /// </summary>
        public void Paste([CanBeNull] string json)
        {
            if (TransferFormat.Json.ParseOrDefault(json) is TransferList list)
            {
                list.ListItems.ForEach(item =>
                {
                    if (item is TransferMap map)
                    {
                        var notification = DetailReportDefinition.Import(map);
                        if (notification != null)
                        {
                            notification.Name = GetDistinctName(notification);
                            // Queue log before saving.
                            ReportNotificationRBACManager.QueueLogReportNotificationPasted(notification?.Name);
                            notification.Save();
                        }
                    }
                });
            }
        }
    }

    public sealed class SelectDefinitionsEventArgs : System.EventArgs
    {
        public SelectDefinitionsEventArgs([NotNull] params DetailReportDefinitionViewModel[] selectItems)
        {
            SelectItems = selectItems;
        }

        [NotNull]
        public DetailReportDefinitionViewModel[] SelectItems { get; }
    }
}
