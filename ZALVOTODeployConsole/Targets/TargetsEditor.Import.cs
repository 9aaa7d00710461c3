using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using Microsoft.Win32;
using QuabeNix.Controls;
using QuabeNix.ZALVOTODeploy.Commands;
using QuabeNix.ZALVOTODeploy.Integration.ZALVOTOInventory;
using QuabeNix.ZALVOTODeploy.Spiceworks;

namespace QuabeNix.ZALVOTODeploy.Targets
{
    /// <summary>
    /// The import commands of the TargetsEditor's menu: target lists, text files, Active Directory, ZALVOTO Inventory and
    /// Spiceworks; the links, whose computers are read when the targets are saved; Open in ZALVOTO Inventory.
    /// </summary>
    internal sealed partial class TargetsEditor
    {
        private void ImportMenu_Loaded(object sender, RoutedEventArgs e)
        {
            ImportMenu.AllowLinks = !(Window.GetWindow(this) is TargetListWindow);
            TargetsImportMenu.SetCommandTarget(ImportMenu.ItemsSource as List<object>, this);
            OpenInInventoryItem.CommandTarget = this;
        }

        private void ImportTargetList_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = Targets != null;
            e.Handled = true;
        }

        private void ImportTargetList_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            Run(e, targets => SelectTargetListWindow.GetTargetList(false)?.ToList().ForEach(list => list.ImportInto(targets)));
        }

        private void ImportFile_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            Run(e, targets =>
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

                TargetFile.Import(fileName, targets);
                ImportFileRecentMenu.AddFile(fileName);
            });
        }

        /// <summary>
        /// Reads the container's computers on a worker thread, shown in Retrievals while read.
        /// </summary>
        private async void ImportActiveDirectory_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            e.Handled = true;
            try
            {
                var targets = Targets;
                var containerPath = e.Parameter as string;
                if (targets != null)
                {
                    await Retrievals.ImportAsync(targets, DeployAppStrings.Menu_Active_Directory, containerPath, cancellation => ActiveDirectoryTargets.GetComputerNames(containerPath, cancellation));
                }
            }
            catch (Exception exception)
            {
                Prompt.Warning(exception);
            }
        }

        private void AddLinkActiveDirectory_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            Run(e, targets => ActiveDirectoryTargets.AddLink(e.Parameter as string, targets));
        }

        private void AddLinkTargetList_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            Run(e, targets => SelectTargetListWindow.GetTargetList(true)?.ToList().ForEach(list => targets.AddLink(TargetLinkKind.TargetList, list.TargetListId?.ToString(), list.Name)));
        }

        private void ImportZALVOTOInventory_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            Run(e, targets => targets.ImportComputers(ZALVOTOInventoryIntegration.BrowseComputers()?.Select(item => item.Name) ?? new string[0]));
        }

        private void AddLinkZALVOTOInventory_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            Run(e, targets =>
            {
                var collection = ZALVOTOInventoryIntegration.BrowseCollection();
                if (collection != null)
                {
                    targets.AddLink(TargetLinkKind.ZALVOTOInventory, collection.Id.ToString(), collection.Name);
                }
            });
        }

        private void ImportSpiceworks_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            Run(e, targets => targets.ImportComputers(SelectSpiceworksComputersWindow.SelectComputers()?.Select(item => item.Name) ?? new string[0]));
        }

        private void AddLinkSpiceworksGroup_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            Run(e, targets => SelectSpiceworksGroupsWindow.SelectGroups()?.ToList().ForEach(group => targets.AddLink(TargetLinkKind.Spiceworks, group.Model.Id.Value.ToString(), group.Name)));
        }

        /// <summary>
        /// The selected computers, not links.
        /// </summary>
        [NotNull]
        private IEnumerable<string> SelectedComputerNames => TargetsList.SelectedItems.OfType<TargetViewModel>().Where(item => (item.Model as TargetPackageComputer)?.Link == null).Select(item => item.Name);

        private void OpenInInventory_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = ZALVOTOInventoryIntegration.OpenComputerInInventoryCanExecute(SelectedComputerNames);
            e.Handled = true;
        }

        private void OpenInInventory_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            e.Handled = true;
            ZALVOTOInventoryIntegration.OpenComputerInInventory(SelectedComputerNames.ToList());
        }

        /// <summary>
        /// Runs an import or a link into the targets; its failure is shown as a warning.
        /// </summary>
        private void Run([NotNull] ExecutedRoutedEventArgs e, [NotNull] Action<TargetsViewModel> action)
        {
            e.Handled = true;
            try
            {
                var targets = Targets;
                if (targets != null)
                {
                    action(targets);
                }
            }
            catch (Exception exception)
            {
                Prompt.Warning(exception);
            }
        }
    }
}
