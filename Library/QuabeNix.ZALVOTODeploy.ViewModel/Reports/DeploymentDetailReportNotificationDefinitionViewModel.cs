namespace QuabeNix.ZALVOTODeploy.Reports
{
    using QuabeNix.Reports;

    /// <summary>
    /// A deployment notification as the console lists it: the definition that a deployment picks to send when it ends.
    /// </summary>
    public sealed class DeploymentDetailReportNotificationDefinitionViewModel : DeploymentDetailReportDefinitionViewModelBase
    {
        public DeploymentDetailReportNotificationDefinitionViewModel([NotNull] DetailReportDefinition model)
        {
            Model = model;
            Name = model.Name;
        }

        [NotNull]
        public DetailReportDefinition Model { get; }

        [CanBeNull]
        public DetailReportDefinitionId Id => Model.Id;

        public override string ToString()
        {
            return Name;
        }
    }
}
