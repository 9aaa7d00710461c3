namespace QuabeNix.ZALVOTODeploy.Reports
{
    using System.Collections.Generic;
    using System.Linq;
    using QuabeNix.Controls;
    using QuabeNix.Reports;
    using QuabeNix.ZALVOTODeploy.RBAC;

    /// <summary>
    /// A deployment notification as the console lists it: the definition that a deployment picks to send when it ends.
    /// </summary>
    public sealed class DeploymentDetailReportNotificationDefinitionViewModel : DeploymentDetailReportDefinitionViewModelBase, IReportNotificationViewModel
    {
        public DeploymentDetailReportNotificationDefinitionViewModel([NotNull] DetailReportDefinition model)
        {
            Model = model;
            Name = model.Name;
        }

        [NotNull]
        public ReportNotificationRBACManager RBACManager { get; } = new ReportNotificationRBACManager();

        public override string ToString()
        {
            return Name;
        }

        /// <summary>
        /// The commands of the notifications list.
        /// </summary>
        public static class CommandHandlers
        {
            /// <summary>
            /// Deletes the definitions when the console's prompt allows it.
            /// </summary>
            [NotNull]
            public static RelayCommand<IEnumerable<DetailReportDefinitionViewModel>> Delete { get; } = new RelayCommand<IEnumerable<DetailReportDefinitionViewModel>>(
                definitions =>
                {
                    var args = new PromptAllowDefinitionsArgs(definitions);
                    OnPromptDelete.Publish(args);
                    if (args.Allow)
                    {
                        DeleteNoPrompt.Execute(args.Definitions);
                    }
                },
                CanDelete);

            /// <summary>
            /// Deletes the saved definitions, as a cut does.
            /// </summary>
            [NotNull]
            public static RelayCommand<IEnumerable<DetailReportDefinitionViewModel>> DeleteNoPrompt { get; } = new RelayCommand<IEnumerable<DetailReportDefinitionViewModel>>(
                definitions => definitions.ToList().ForEach(item => item.Model?.Delete()),
                CanDelete);

            /// <summary>
            /// Published before a delete; the console's prompt sets Allow.
            /// </summary>
            [NotNull]
            public static NotifyPublisher<PromptAllowDefinitionsArgs> OnPromptDelete { get; } = new NotifyPublisher<PromptAllowDefinitionsArgs>();

            private static bool CanDelete([NotNull] IEnumerable<DetailReportDefinitionViewModel> definitions) =>
                definitions.Any() && new ReportsPermissionTracker().HasPermissionToModify;

            public sealed class PromptAllowDefinitionsArgs
            {
                public PromptAllowDefinitionsArgs([NotNull] IEnumerable<DetailReportDefinitionViewModel> definitions)
                {
                    Definitions = definitions.ToList();
                }

                [NotNull]
                public List<DetailReportDefinitionViewModel> Definitions { get; }

                public bool Allow { get; set; }
            }
        }
    }

    /// <summary>
    /// A report definition that is mailed, with the record of what the user does with it.
    /// </summary>
    public interface IReportNotificationViewModel
    {
        [NotNull]
        ReportNotificationRBACManager RBACManager { get; }
    }
}
