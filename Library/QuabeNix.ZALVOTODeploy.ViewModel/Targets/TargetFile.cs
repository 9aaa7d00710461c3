namespace QuabeNix.ZALVOTODeploy
{
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;

    /// <summary>
    /// A text file of target computers, one name a line.
    /// </summary>
    public static class TargetFile
    {
        /// <summary>
        /// The computer names of the file; blank lines are skipped. A missing file, or one that names no computer, throws.
        /// </summary>
        [NotNull]
        public static List<string> ReadComputerNames([NotNull] string fileName)
        {
            if (!File.Exists(fileName))
            {
                throw new FileNotFoundException(DeployAppStrings.Text_File_Missing_Format.FormatWith(fileName), fileName);
            }

            var names = File.ReadAllLines(fileName).Select(line => line.Trim()).Where(line => line.IsNotEmpty()).ToList();
            if (names.Count == 0)
            {
                throw new InvalidDataException(DeployAppStrings.Text_File_Empty_Format.FormatWith(fileName));
            }

            return names;
        }

        /// <summary>
        /// Adds the computers of the file to targets.
        /// </summary>
        public static void Import([NotNull] string fileName, [NotNull] TargetsViewModel targets)
        {
            targets.ImportComputers(ReadComputerNames(fileName));
        }
    }
}
