namespace QuabeNix.FileDetail
{
    using System;
    using System.Linq;
    using System.Windows.Controls;
    using System.Windows.Data;

    /// <summary>
    /// The additional files of a step, one a line: its data context's Files.
    /// </summary>
    public class AdditionalFilesControl : TextBox
    {
        /// <summary>
        /// The folders that are the same for every account of a computer, the service's too, by their variables.
        /// </summary>
        [NotNull]
        private static readonly string[] FolderVariables = { "PUBLIC", "ProgramData", "ProgramFiles", "SystemRoot" };

        public AdditionalFilesControl()
        {
            AcceptsReturn = true;
            MinLines = 3;
            SetBinding(TextProperty, new Binding("Files") { UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged });
        }

        /// <summary>
        /// The path with the variable of the folder it is in (%PUBLIC%...) in place of that folder, as the runner
        /// expands it.
        /// </summary>
        [NotNull]
        public string CollapseVariables([NotNull] string path)
        {
            var variable = FolderVariables.FirstOrDefault(name => Environment.GetEnvironmentVariable(name) is string folder && folder.Length > 0 && path.StartsWith(folder.TrimEnd('\\') + "\\", StringComparison.OrdinalIgnoreCase));
            return variable == null ? path : "%" + variable + "%" + path.Substring(Environment.GetEnvironmentVariable(variable).TrimEnd('\\').Length);
        }
    }
}
