/*
 * Defines the shared terms for DCOM security settings. It has bit values for limits, the four
 * permission lists those limits apply to, and the standard Windows well-known security identifiers
 * as SID strings.
 */
namespace QuabeNix.RemoteRepair.Engine.Dcom
{
    internal enum Limit
    {
        [UsedImplicitly] None = 0,
        /// <summary>
        /// Each non-zero value is its own power of two, so values can be OR-ed into one mask. For
        /// example, Local | RemoteActivation gives 18.
        /// </summary>
        Local = 2,
        Remote = 4,
        LocalActivation = 8,
        RemoteActivation = 16
    }

    internal enum PermissionSet
    {
        MachineLaunchRestriction,
        MachineAccessRestriction,
        DefaultLaunchPermission,
        DefaultAccessPermission
    }

    internal static class Sids
    {
        public const string Administrators = @"S-1-5-32-544";
        public const string Anonymous = @"S-1-5-7";
        public const string DcomUsers = @"S-1-5-32-562";
        public const string Everyone = @"S-1-1-0";
        public const string Interactive = @"S-1-5-4";
        public const string LocalSystem = @"S-1-5-18";
        public const string PerformanceLogUsers = @"S-1-5-32-559";
        public const string Self = @"S-1-5-10";
    }
}
