namespace QuabeNix.Dialogs
{
    using System.Collections.Generic;
    using System.Linq;
    using QuabeNix.Controls;
    using QuabeNix.Output;

    /// <summary>
    /// The save file dialog, offering its file types and opening in the folder that the settings kept.
    /// </summary>
    public sealed class SaveDialog
    {
        [NotNull]
        private readonly UISettings _settings;

        [NotNull]
        private readonly string _title;

        public SaveDialog([NotNull] UISettings settings, [NotNull] string title)
        {
            _settings = settings;
            _title = title;
        }

        [NotNull]
        public List<DialogFileType> FileTypes { get; } = new List<DialogFileType>();

        /// <summary>
        /// The file type of the file chosen last.
        /// </summary>
        [CanBeNull]
        public DialogFileType SelectedFileType { get; private set; }

        /// <summary>
        /// Asks for a file to save, named fileName at first; null when the user cancels.
        /// </summary>
        [CanBeNull]
        public string SelectFile([CanBeNull] string fileName, [CanBeNull] string defaultFolder)
        {
            using (var dialog = new System.Windows.Forms.SaveFileDialog())
            {
                dialog.Title = _title;
                dialog.FileName = fileName ?? string.Empty;
                dialog.Filter = string.Join("|", FileTypes.Select(item => item.ToString()));
                dialog.OverwritePrompt = true;
                _settings.ReadFileDialog(dialog, "Save Dialog", defaultFolder.IsEmpty() ? null : defaultFolder);
                if (dialog.ShowDialog() != System.Windows.Forms.DialogResult.OK)
                {
                    return null;
                }

                SelectedFileType = FileTypes.ElementAtOrDefault(dialog.FilterIndex - 1) ?? FileTypes.FirstOrDefault();
                return dialog.FileName;
            }
        }
    }
}
