namespace QuabeNix.ZALVOTODeploy.Reports
{
    using System;

    /// <summary>
    /// The facts of a deployment that its detail report shows above its computers.
    /// </summary>
    [Flags]
    public enum DeploymentDetailReportSummaryOptions
    {
        User = 1,
        Schedule = 2,
        SuccessRate = 4,
        Started = 8,
        Finished = 16,
        Elapsed = 32,
    }

    /// <summary>
    /// The columns of a deployment's computers that its detail report shows besides name, status and steps.
    /// </summary>
    [Flags]
    public enum DeploymentDetailReportComputerColumns
    {
        None = 0,
        Started = 1,
        Finished = 2,
        RunTime = 4,
        Error = 8,
        DeployUser = 16,

        All = Started | Finished | RunTime | Error | DeployUser,
    }

    /// <summary>
    /// The facts of a schedule that its deployments report shows above its deployments.
    /// </summary>
    [Flags]
    public enum ScheduleDeploymentsDetailReportSummaryOptions
    {
        Schedule = 1,
        SuccessRate = 2,
        Started = 4,
        Finished = 8,
        Elapsed = 16,
    }

    /// <summary>
    /// What a deployment's computers are sorted by in its detail report; the short display is the report's column.
    /// </summary>
    public enum DeploymentDetailReportComputerSort
    {
        Name,
        None,
    }

    /// <summary>
    /// Which of a deployment's computers its detail report lists.
    /// </summary>
    public enum DeploymentDetailReportComputerFilter
    {
        None,

        [EnumDisplay("Successful and Failed")]
        All,
    }
}
