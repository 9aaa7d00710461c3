using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using Microsoft.Win32;
using QuabeNix.Controls;
using QuabeNix.ZALVOTODeploy.Commands;

namespace QuabeNix.ZALVOTODeploy.Targets
{
    /// <summary>
    /// The import commands of the TargetsEditor's menu: target lists and text files.
    /// </summary>
    internal sealed partial class TargetsEditor
    {
        private void ImportMenu_Loaded(object sender, RoutedEventArgs e)
        {
            TargetsImportMenu.SetCommandTarget(ImportMenu.ItemsSource as List<object>, this);
        }

        private void ImportTargetList_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = Targets != null;
            e.Handled = true;
        }

        private void ImportTargetList_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            e.Handled = true;
            try
            {
                var targets = Targets;
                var lists = SelectTargetListWindow.GetTargetList(false);
                if (targets != null && lists != null)
                {
                    lists.ToList().ForEach(list => list.ImportInto(targets));
                }
            }
            catch (Exception exception)
            {
                Prompt.Warning(exception);
            }
        }

        private void ImportFile_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            e.Handled = true;
            try
            {
                var fileName = e.Parameter as string;
                if (fileName == null)
                {
                    var dialog = new OpenFileDialog { Filter = DeployAppStrings.Text_File_Filter };
                    if (dialog.ShowDialog(Window.GetWindow(this)) != true)
                    {
                        return;
                    }

                    fileName = dialog.FileName;
                }

                var targets = Targets;
                if (targets != null)
                {
                    TargetFile.Import(fileName, targets);
                    ImportFileRecentMenu.AddFile(fileName);
                }
            }
            catch (Exception exception)
            {
                Prompt.Warning(exception);
            }
        }

        private void ImportActiveDirectory_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            e.Handled = true;
            try
            {
                var targets = Targets;
                if (targets != null)
                {
                    ActiveDirectoryTargets.Import(e.Parameter as string, targets);
                }
            }
            catch (Exception exception)
            {
                Prompt.Warning(exception);
            }
        }
    }
}
