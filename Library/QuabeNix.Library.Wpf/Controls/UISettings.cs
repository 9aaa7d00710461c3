namespace QuabeNix.Controls
{
    using System;
    using System.Globalization;
    using System.IO;
    using System.Windows;

    /// <summary>
    /// The current user's settings of one kind of window or control, such as its layout.
    /// </summary>
    public sealed class UISettings : UIRegistrySettings
    {
        public UISettings([NotNull] Type type)
            : this(type.Name)
        {
        }

        private UISettings([NotNull] string name)
            : base(Path.Combine(AppInfo.Entry.AssemblyRegistryPath, "UI", name))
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

        /// <summary>
        /// Opens the file dialog in the folder of the file last chosen under that name, and keeps the folder of the
        /// file chosen now; the settings must stay open while the dialog is shown.
        /// </summary>
        public void ReadFileDialog([NotNull] System.Windows.Forms.FileDialog dialog, [NotNull] string name = "File Dialog", [CanBeNull] string defaultFolder = null)
        {
            var folder = ReadString(name, defaultFolder);
            if (folder.IsNotEmpty())
            {
                dialog.InitialDirectory = folder;
            }

            dialog.FileOk += (sender, e) => WriteString(name, Path.GetDirectoryName(dialog.FileName));
        }

        public int ReadInt([NotNull] string name, int defaultValue)
        {
            int value;
            return int.TryParse(ReadString(name, null), NumberStyles.Integer, CultureInfo.InvariantCulture, out value) ? value : defaultValue;
        }

        public void WriteInt([NotNull] string name, int value)
        {
            WriteString(name, value.ToString(CultureInfo.InvariantCulture));
        }
    }

    /// <summary>
    /// The current user's settings of windows and controls, kept under a registry key.
    /// </summary>
    public class UIRegistrySettings : RegistrySettings
    {
        [NotNull]
        private readonly string _keyPath;

        public UIRegistrySettings([NotNull] string keyPath)
            : base(true, keyPath)
        {
            _keyPath = keyPath;
        }

        /// <summary>
        /// Gives the window the size it had when it was last closed, and keeps its size when it closes.
        /// </summary>
        public void ReadWindowSize([NotNull] Window window)
        {
            double width, height;
            if (double.TryParse(ReadString("Width", null), NumberStyles.Float, CultureInfo.InvariantCulture, out width) &&
                double.TryParse(ReadString("Height", null), NumberStyles.Float, CultureInfo.InvariantCulture, out height))
            {
                window.Width = width;
                window.Height = height;
            }

            window.Closed += (sender, e) =>
            {
                using (var settings = new UIRegistrySettings(_keyPath))
                {
                    settings.WriteString("Width", window.ActualWidth.ToString(CultureInfo.InvariantCulture));
                    settings.WriteString("Height", window.ActualHeight.ToString(CultureInfo.InvariantCulture));
                }
            };
        }
    }
}
