namespace QuabeNix.Runner
{
    using System;

    /// <summary>
    /// The account that a deployment's steps run as on the target: the deployment's user, or the target's
    /// local system account (a deployment's or package's RunAsLocalSystem).
    /// </summary>
    public enum RunAsUser
    {
        [EnumDisplay("Deploy User")]
        DeployUser,

        [EnumDisplay("Local System")]
        LocalSystem,
    }

    public static class RunAsUserExtensions
    {
        /// <summary>
        /// Whether the licence allows the choice. None (the package's or the default setting) and both accounts
        /// are in every licence, as the service runs either without a licence check.
        /// </summary>
        public static bool IsLicenseValid(this RunAsUser? value)
        {
            return value == null || Enum.IsDefined(typeof(RunAsUser), value.Value);
        }
    }
}
