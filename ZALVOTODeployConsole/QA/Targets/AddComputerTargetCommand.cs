/*
 * Types Name into the first TargetsEditor's computer name box, then runs the add-item command from
 * that box, both on the UI thread through Invoke.
 */
using QuabeNix.ZALVOTODeploy.Commands;
using QuabeNix.ZALVOTODeploy.Targets;
using QuabeNix.QA;

namespace QuabeNix.ZALVOTODeploy.QA.Targets {
    [PublicAPI]
    internal class AddComputerTargetCommand : QAConsoleCommand {
        /// <summary>
        /// Used to set the computer name
        /// </summary>
        public string Name { get; set; }

        protected override void Execute() {
            var editor = FindControl<TargetsEditor>(0);
            Invoke(() => editor.ComputerNameBox.Text = Name);
            Invoke(() => ConsoleCommands.AddItem.Execute(null, editor.ComputerNameBox));
        }
    }
}
