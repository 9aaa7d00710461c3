namespace QuabeNix.Performance
{
    /// <summary>
    /// The places in the preferences where a performance warning's settings are changed.
    /// </summary>
    public enum PerformancePreferenceLocation
    {
        Performance,
        PackageDisk,
        PackageCommit,
        TargetList,
        CentralServer,
        BackgroundService,
        MyDeployments,
    }
}
