namespace QuabeNix.ZALVOTODeploy.Packages
{
    using System;
    using System.ComponentModel;
    using System.Linq;
    using System.Windows;
    using System.Windows.Input;
    using QuabeNix.Application;
    using QuabeNix.Controls;
    using QuabeNix.ZALVOTODeploy.Library;

    /// <summary>
    /// The window that edits a package in the package editor; one window a package.
    /// </summary>
    internal sealed partial class PackageWindow : AAWindow
    {
        private PackageWindow([NotNull] PackageViewModel package)
        {
            InitializeComponent();
            Title = package.Name;
            using (var settings = this.Settings())
            {
                settings.ReadWindowSize(this);
            }

            Editor.DataContext = package;
        }

        /// <summary>
        /// The tabs of the package's properties that the window can open on.
        /// </summary>
        public enum PackageTabs
        {
            None,
            Details,
            Conditions,
            Options,
            Offline
        }

        [NotNull]
        public PackageViewModel Package => (PackageViewModel)Editor.DataContext;

        /// <summary>
        /// Opens the package's window (or brings the open one forward) on the step or the tab.
        /// </summary>
        public static void Open([NotNull] PackageViewModel package, [CanBeNull] PackageStepViewModel step = null, [CanBeNull] LibraryPackageId libraryPackageId = null, PackageTabs tab = PackageTabs.None)
        {
            var window = System.Windows.Application.Current.Windows.OfType<PackageWindow>().FirstOrDefault(item => item.Package.Id == package.Id);
            if (window == null)
            {
                window = new PackageWindow(package) { Owner = ProductApplication.ActiveWindow };
                if (libraryPackageId != null)
                {
                    window.Editor.LibraryPackageId = libraryPackageId;
                }

                window.Show();
            }
            else
            {
                window.Activate();
            }

            if (step != null)
            {
                window.Editor.ShowStep(step);
            }

            if (tab != PackageTabs.None)
            {
                window.Editor.ShowTab(tab);
            }
        }

        private void Save_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = Package.CanSave;
            e.Handled = true;
        }

        private void Save_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            e.Handled = true;
            Save();
        }

        private bool Save()
        {
            try
            {
                Package.Save();
                return true;
            }
            catch (Exception exception)
            {
                Prompt.Warning(exception);
                return false;
            }
        }

        private void Close_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            Close();
        }

        private void This_Closing(object sender, CancelEventArgs e)
        {
            if (Package.IsChanged && Prompt.YesNo(DeployAppStrings.Save_Package_Changes_Prompt.FormatWith(Package.Name), MessageBoxResult.Yes) == MessageBoxResult.Yes)
            {
                if (!Save())
                {
                    e.Cancel = true;
                    return;
                }
            }

            Package.RejectChanges();
        }

        private void NewPackageStep_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = e.Parameter is StepTypeInfo && Editor.CanNewItem();
            e.Handled = true;
        }

        /// <summary>
        /// Adds a step of the menu's or the add-steps panel's type after the selected step.
        /// </summary>
        private void NewPackageStep_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            e.Handled = true;
            Editor.NewItem((StepTypeInfo)e.Parameter);
        }

        private void NewNestedPackage_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = Editor.CanNewItem();
            e.Handled = true;
        }

        /// <summary>
        /// Adds a nested package step after the selected step.
        /// </summary>
        private void NewNestedPackage_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            e.Handled = true;
            Editor.NewItem(StepTypeInfo.All.OfType<NestedPackageStepTypeInfo>().First());
        }

        private void Delete_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = Editor.CanCut() && Package.Definition.CanRemoveSteps(Editor.SelectedSteps.OfType<PackageStepViewModel>().ToList());
            e.Handled = true;
        }

        /// <summary>
        /// Removes the steps selected in the editor's tree.
        /// </summary>
        private void Delete_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            e.Handled = true;
            Package.Steps.RemoveItems(Editor.SelectedSteps.OfType<PackageStepViewModel>().ToList());
        }

        /// <summary>
        /// Copies the selected steps, as the tree's Copy does, then removes them.
        /// </summary>
        private void Cut_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            ApplicationCommands.Copy.Execute(null, Editor.TreeGrid);
            Delete_Executed(sender, e);
        }

        private void Paste_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = Editor.Paste_CanExecute();
            e.Handled = true;
        }

        private void Paste_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            e.Handled = Editor.Paste_Execute();
        }
    }
}
