namespace QuabeNix.Issues
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Diagnostics;
    using System.IO;
    using System.Security;
    using System.Windows.Controls;
    using System.Windows.Input;

    /// <summary>
    /// Opens the Remote Repair tool on a target computer, run as the deployment's user.
    /// </summary>
    public static class RemoteRepair
    {
        [NotNull]
        public static readonly RoutedUICommand OpenCommand = GeneralCommands.NewCommand(typeof(RemoteRepair), "RemoteRepair");

        /// <summary>
        /// Starts RemoteRepair.exe, beside this program, on Other Computer for the computer, as the user whose
        /// password it is given protected for the current user.
        /// </summary>
        public static void Open([NotNull] string computerName, [NotNull] string userName, [NotNull] SecureString password)
        {
            var path = Path.Combine(AppInfo.Entry.AssemblyDirectory, "RemoteRepair.exe");
            Process.Start(path, string.Join(" ", new[] { computerName, userName, Encryption.ProtectForUser(password.ToUnsecureString()) }.Select(item => "\"" + item + "\"")));
        }
    }

    /// <summary>
    /// The panel that shows an error with its diagnosis.
    /// </summary>
    public class DiagnosePanel : ContentControl
    {
        /// <summary>
        /// The names of the error types that the panel only shows, offering no diagnosis for them.
        /// </summary>
        [NotNull]
        public static List<string> DisplayOnlyErrorTypes { get; } = new List<string>();
    }
}
