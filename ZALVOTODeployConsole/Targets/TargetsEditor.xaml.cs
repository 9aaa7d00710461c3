using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using QuabeNix.Controls;

namespace QuabeNix.ZALVOTODeploy.Targets
{
    /// <summary>
    /// The targets of the window it is in: computer names typed into the box are added by ConsoleCommands.AddItem
    /// (several at once when separated by commas, semicolons or spaces), the selected ones are deleted, and the
    /// list's menu starts them at a step of the package.
    /// </summary>
    internal sealed partial class TargetsEditor
    {
        public TargetsEditor()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The package whose steps the targets can start at, when the window deploys one package: the target list's
        /// menu offers them.
        /// </summary>
        [CanBeNull]
        public PackageId PackageId
        {
            get => StepMenu.PackageId;
            set => StepMenu.PackageId = value;
        }

        /// <summary>
        /// Adds the targets that the window was opened with.
        /// </summary>
        public void RetrieveTargetsAsync([NotNull] TargetsArgs targets)
        {
            Dispatcher.BeginInvoke(new Action(() => Targets?.AddItems(targets.Targets.Where(target => Targets.All(item => !item.Model.Equals(target.Model))).ToList())));
        }

        /// <summary>
        /// The computers being read for the targets, which the window's TargetNotificationBand shows.
        /// </summary>
        [NotNull]
        public TargetRetrievals Retrievals { get; } = new TargetRetrievals();

        [CanBeNull]
        private TargetsViewModel Targets => (Window.GetWindow(this) as ITargetEditorWindow)?.Targets;

        private void TargetsEditor_Loaded(object sender, RoutedEventArgs e)
        {
            TargetsList.ItemsSource = Targets;
        }

        private void AddItem_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = Targets != null && ComputerNameBox.Text.Trim().IsNotEmpty();
            e.Handled = true;
        }

        private void AddItem_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            Targets?.AddComputers(ComputerNameBox.Text.Split(new[] { ',', ';', ' ', '\t', '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries));
            ComputerNameBox.Clear();
            e.Handled = true;
        }

        private void Delete_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = TargetsList.SelectedItems.Count > 0;
            e.Handled = true;
        }

        private void Delete_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            TargetsList.SelectedItems.OfType<TargetViewModel>().ToList().ForEach(item => Targets?.Remove(item));
            e.Handled = true;
        }
    }

    /// <summary>
    /// The targets that a window that edits targets is opened with.
    /// </summary>
    public sealed class TargetsArgs
    {
        public TargetsArgs([NotNull] IEnumerable<TargetViewModel> targets)
        {
            Targets = targets.ToList();
        }

        [NotNull]
        public List<TargetViewModel> Targets { get; }
    }

    /// <summary>
    /// A window that edits targets with a TargetsEditor.
    /// </summary>
    public interface ITargetEditorWindow
    {
        [CanBeNull]
        TargetsViewModel Targets { get; }
    }
}
