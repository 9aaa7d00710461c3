namespace QuabeNix.ZALVOTODeploy
{
    using System;
    using QuabeNix.Remote.Agent;

    /// <summary>
    /// The computer is left out by the target filters.
    /// </summary>
    [Serializable]
    public sealed class TargetExcludedException : RunnerException
    {
        public TargetExcludedException(string computerName)
            : base("Computer excluded by the target filters: " + computerName)
        {
        }
    }

    /// <summary>
    /// The computer is offline, and the offline policy cancels the installation.
    /// </summary>
    [Serializable]
    public sealed class OfflinePolicyException : RunnerException
    {
        public OfflinePolicyException()
            : base("Computer offline; the offline policy canceled the installation")
        {
        }
    }
}
