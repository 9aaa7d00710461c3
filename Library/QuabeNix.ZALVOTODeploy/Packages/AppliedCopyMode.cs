namespace QuabeNix.ZALVOTODeploy.Packages
{
    /// <summary>
    /// The copy mode that a deployment applies: its package's (or else the default one), or one of the
    /// copy modes.
    /// </summary>
    public enum AppliedCopyMode
    {
        UseField,

        /// <summary>
        /// Push (CopyMode.Push): the service copies the files to the target.
        /// </summary>
        [EnumDisplay("Push")]
        RemoteExe,

        /// <summary>
        /// Pull (CopyMode.Pull): the target copies the files from the repository itself.
        /// </summary>
        [EnumDisplay("Pull")]
        LocalCopy,

        /// <summary>
        /// Never copied by the target itself: push.
        /// </summary>
        [EnumDisplay("Push")]
        Never = RemoteExe,

        /// <summary>
        /// Always copied by the target itself: pull.
        /// </summary>
        [EnumDisplay("Pull")]
        Always = LocalCopy,
    }
}
