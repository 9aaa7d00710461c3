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
            : this(type.Name)
        {
        }

        private UISettings([NotNull] string name)
            : base(true, Path.Combine(AppInfo.Entry.AssemblyRegistryPath, "UI", name))
        {
        }

        /// <summary>
        /// Takes the settings kept under the control's older name, while it has none of its own.
        /// </summary>
        public void UpgradeFrom([NotNull] string oldName)
        {
            if (IsEmpty)
            {
                using (var old = new UISettings(oldName))
                {
                    CopyTo(old, this);
                }
            }
        }
    }
}
