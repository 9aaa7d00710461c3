namespace QuabeNix.Controls
{
    using System;
    using System.IO;

    /// <summary>
    /// The current user's settings of one kind of window or control, such as its layout.
    /// </summary>
    public sealed class UISettings : RegistrySettings
    {
        public UISettings([NotNull] Type type)
            : base(true, Path.Combine(AppInfo.Entry.AssemblyRegistryPath, "UI", type.Name))
        {
        }
    }
}
