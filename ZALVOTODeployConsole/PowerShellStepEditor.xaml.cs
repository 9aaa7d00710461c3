/*
 * Code-behind for the PowerShell step editor that handles a dismissible Write-Host warning and a
 * button that adds a script file to the step. The warning flag is a dependency property. The
 * constructor loads it from stored UI settings, and dismissing the warning sets it to false and
 * saves it under the same name. Inserting a script lets the user pick a .ps1 file and adds its
 * variable-collapsed path to the step's file list without duplicates. It then inserts a line that
 * runs that file by name into the script editor.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Documents;
using QuabeNix.Controls;
using QuabeNix.General;
using QuabeNix.ZALVOTODeploy.Packages;

// ReSharper disable once CheckNamespace
namespace QuabeNix.ZALVOTODeploy
{
    partial class PowerShellStepEditor
    {
        // Using a DependencyProperty as the backing store for ShowWriteHostWarning.  This enables animation, styling, binding, etc...
        [NotNull]
        public static readonly DependencyProperty ShowWriteHostWarningProperty =
            DependencyProperty.Register(nameof(ShowWriteHostWarning), typeof (Boolean), typeof (PowerShellStepEditor), new FrameworkPropertyMetadata(false));

        public PowerShellStepEditor()
        {
            InitializeComponent();

            using (UISettings settings = this.Settings())
            {
                // When nothing has been saved yet, the default of true applies, so the warning
                // starts out visible.
                ShowWriteHostWarning = settings.ReadBoolean(nameof(ShowWriteHostWarning), true);
            }
        }

        /// <summary>
        /// This is null whenever the data context is not a PowerShell step view model, which
        /// InsertScript_OnClick checks before touching it.
        /// </summary>
        private PowerShellStepViewModel PowerShellStep => DataContext as PowerShellStepViewModel;

        public Boolean ShowWriteHostWarning
        {
            get { return this.GetValue<Boolean>(ShowWriteHostWarningProperty); }
            set { SetValue(ShowWriteHostWarningProperty, value); }
        }

        public static String WriteHostCmdletName => "Write-Host";
        public static String WriteOutputCmdletName => "Write-Output";

        private void DontShowAgain_OnClick(Object sender, RoutedEventArgs e)
        {
            ShowWriteHostWarning = false;
            using (UISettings settings = this.Settings())
            {
                settings.WriteBoolean(nameof(ShowWriteHostWarning), ShowWriteHostWarning);
            }
        }

        private void InsertScript_OnClick(Object sender, RoutedEventArgs e)
        {
            // With no step to change, or a read-only one, the dialog is never opened.
            if (PowerShellStep == null || PowerShellStep.IsReadOnly)
            {
                return;
            }

            Prompt.ShowWaitPointer();
            using var dialog = new System.Windows.Forms.OpenFileDialog
            {
                CheckFileExists = true,
                CheckPathExists = true,
                DereferenceLinks = false,
                Multiselect = false,
                Filter = DeployAppStrings.File_Browse_Type_Powershell_Script_Files + "|*.ps1",
            };

            using (UISettings settings = this.Settings())
            {
                settings.ReadFileDialog(dialog, "PowerShell Browser", null);
            }

            if (dialog.ShowDialog().Equals(System.Windows.Forms.DialogResult.OK))
            {
                String fileName = _additionalFilesControl.CollapseVariables(dialog.FileName);

                List<String> lines = PowerShellStep.Files.SplitLines().ToList();
                lines.Add(fileName);
                // Distinct keeps the first occurrence, so re-adding a listed path changes nothing;
                // for example, a.ps1 and b.ps1 plus a.ps1 stays a.ps1, b.ps1.
                PowerShellStep.Files = lines.Distinct().JoinLines();

                // Only the file name is kept, so C:\Scripts\setup.ps1 becomes & '.\setup.ps1' and
                // runs from the current location, not its original folder.
                String scriptLine = @"& '.\" + System.IO.Path.GetFileName(fileName) + @"' " + Environment.NewLine;

                _scriptEditor.InsertText(scriptLine, focus: true);
            }
        }
    }
}
