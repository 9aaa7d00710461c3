#region

using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;

using QuabeNix.Application;
using QuabeNix.Containers;
using QuabeNix.Controls;
using QuabeNix.DevEx;
using QuabeNix.General;
using QuabeNix.ZALVOTODeploy;
using QuabeNix.QA;

using DevExpress.Xpf.Grid;

using Formatting = QuabeNix.Formatting;

#endregion

namespace QuabeNix.ZALVOTODeploy.Integration.ZALVOTOInventory
{
    /// <summary>
    /// Prompts to browse for computers from a ZALVOTOInventory Collection.
    /// </summary>
    internal sealed partial class BrowseComputersWindow : AAWindow
    {
        private static readonly String ChosenFormat = DeployAppStrings.Browse_Computers_Label_Target;
        private static readonly String ComputerFormat = DeployAppStrings.Computer_Count_Format;
        private static readonly String SelectedFormat = $" ({SharedStrings.Status_Items_Selected})";

        [NotNull]
        private static readonly DependencyPropertyKey _selectedItemsStatusTextProperty = DependencyProperty.RegisterReadOnly("SelectedItemsStatusText", typeof(String), typeof(BrowseComputersWindow), new FrameworkPropertyMetadata(null, OnSelectedItemsStatusTextChanged));

        [NotNull]
        private static readonly DependencyPropertyKey _unselectedItemsStatusTextProperty = DependencyProperty.RegisterReadOnly("UnselectedItemsStatusText", typeof(String), typeof(BrowseComputersWindow), new FrameworkPropertyMetadata(null, OnUnselectedItemsStatusTextChanged));

        /// <summary>
        /// This keeps track of all the Unselected Computers, not just those that are being filtered on.
        /// </summary>
        [NotNull]
        private readonly List<ComputerViewModel> AllUnselectedComputers = new List<ComputerViewModel>();

        /// <summary>
        /// List of unselected Computers that the user is choosing from.
        /// </summary>
        [NotNull]
        private readonly NotifyList<ComputerViewModel> UnselectedComputers = new NotifyList<ComputerViewModel>();

        /// <summary>
        /// List of the Computers the user has chosen.
        /// </summary>
        [NotNull]
        internal readonly NotifyList<ComputerViewModel> SelectedComputers = new NotifyList<ComputerViewModel>();

        /// <summary>
        /// Creates a new BrowseComputersWindow object that manages the user choosing Computers.
        /// </summary>
        /// <param name="collections">Collections TreeView to show.</param>
        // ReSharper disable once PublicConstructorInNonPublicClass
        public BrowseComputersWindow([NotNull] Task<IEnumerable<ZALVOTOInventoryNodeViewModel>> collections)
        {
            AllUnselectedComputers = new List<ComputerViewModel>();

            InitializeComponent();

            using (UISettings settings = this.Settings())
            {
                settings.ReadWindowSize(this);
            }

            SelectedComputers.Changed.Subscribe(OnSelectedComputersChanged);
            UnselectedComputers.Changed.Subscribe(OnUnselectedComputersChanged);
            UnselectedList.ItemsSource = UnselectedComputers.SynchronizedView;
            SelectedList.ItemsSource = SelectedComputers.SynchronizedView;
            CollectionChanged();
            RefreshSelectedStatusText();
            RefreshUnselectedStatusText();
            Tree.ShowCollections(collections);

            DataContextChanged += OnDataContextChanged;
        }

        /// <summary>
        /// Event that triggers when the SelectedItemsStatusText property changes.
        /// </summary>
        public event DependencyPropertyChangedEventHandler SelectedItemsStatusTextChanged;

        /// <summary>
        /// Event that triggers when the UnselectedItemsStatusText property changes.
        /// </summary>
        public event DependencyPropertyChangedEventHandler UnselectedItemsStatusTextChanged;

        /// <summary>
        /// Backing property for the SelectedItemsStatusText.
        /// </summary>
        public static DependencyProperty SelectedItemsStatusTextProperty => _selectedItemsStatusTextProperty.DependencyProperty;

        /// <summary>
        /// Backing property for the UnselectedItemsStatusText.
        /// </summary>
        public static DependencyProperty UnselectedItemsStatusTextProperty => _unselectedItemsStatusTextProperty.DependencyProperty;

        /// <summary>
        /// Provides an overlay for the SelectedItems GridControl and informs the user how many items are selected.
        /// </summary>
        public String SelectedItemsStatusText
        {
            get { return (String)GetValue(SelectedItemsStatusTextProperty); }
            private set { SetValue(_selectedItemsStatusTextProperty, value); }
        }

        /// <summary>
        /// Provides an overlay for the UnselectedItems GridControl and informs the user how many items are selected.
        /// </summary>
        public String UnselectedItemsStatusText
        {
            get { return (String)GetValue(UnselectedItemsStatusTextProperty); }
            private set { SetValue(_unselectedItemsStatusTextProperty, value); }
        }

        /// <summary>
        /// Shows the window to the user and returns the collection of Computers the user chose.
        /// </summary>
        /// <param name="collections">Collections TreeView to show.</param>
        /// <returns>Collection of Computers the user chose.</returns>
        [CanBeNull]
        public static IEnumerable<ComputerViewModel> BrowseComputers([NotNull] Task<IEnumerable<ZALVOTOInventoryNodeViewModel>> collections)
        {
            BrowseComputersWindow form = new BrowseComputersWindow(collections);

            return form.ShowDialog(ProductApplication.ActiveWindow)
                ? form.SelectedComputers
                : null;
        }

        private static void OnSelectedItemsStatusTextChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
            => ((BrowseComputersWindow)d).SelectedItemsStatusTextChanged?.Invoke(d, e);

        private static void OnUnselectedItemsStatusTextChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
            => ((BrowseComputersWindow)d).UnselectedItemsStatusTextChanged?.Invoke(d, e);

        /// <summary>
        /// Updates the computer list based on the Collections the user chose.
        /// </summary>
        private void CollectionChanged()
        {
            Prompt.ShowWaitPointer();

            SelectedComputers.Changed.Unsubscribe(OnSelectedComputersChanged);
            UnselectedComputers.Changed.Unsubscribe(OnUnselectedComputersChanged);
            AllUnselectedComputers.Clear();
            UnselectedComputers.Clear();

            if (Tree.SelectedCollection != null)
            {
                HashSet<String> selectedNames = SelectedComputers.ToHashSet(item => item.AssertNotNull().Name, StringComparer.CurrentCultureIgnoreCase);

                AllUnselectedComputers.AddRange(Tree.SelectedCollection.Computers);
                UnselectedComputers.AddItems(AllUnselectedComputers
                    .Where(item => item != null && !selectedNames.Contains(item.Name))
                    .OrderBy(item => item.HostName.ToUpperInvariant()));

                FlagDuplicates(UnselectedComputers);
            }

            if (UnselectedComputers.IsNotEmpty() && UnselectedList.SelectedItem == null)
            {
                UnselectedList.SelectedItem = UnselectedComputers.First();
            }

            SelectedComputers.Changed.Subscribe(OnSelectedComputersChanged);
            UnselectedComputers.Changed.Subscribe(OnUnselectedComputersChanged);
            RefreshUnselectedStatusText();
            RefreshSelectedStatusText();
        }

        /// <summary>
        /// Marks the event handled
        /// </summary>
        /// <param name="sender">Control that fired the event</param>
        /// <param name="e">Arguments for the event.</param>
        private void FindCommand_Executed(object sender, ExecutedRoutedEventArgs e) => e.Handled = true;

        /// <summary>
        /// Determines whether DeselectItemCommand is valid.
        /// </summary>
        /// <param name="sender">Control that fired the command.</param>
        /// <param name="e">Event arguments.</param>
        private void DeselectItemCommand_CanExecute(object sender, [NotNull] CanExecuteRoutedEventArgs e)
        {
            if (!IsLoaded)
            {
                return;
            }

            if (e.Parameter.Reflect().AsBool())
            {
                e.CanExecute = SelectedList.GetVisibleRows().OfType<ComputerViewModel>().IsNotEmpty();
            }
            else
            {
                e.CanExecute = SelectedList.SelectedItems.Count > 0;
            }
        }

        /// <summary>
        /// Removes the selected items from the Selected list and put them back in the unselected list.
        /// </summary>
        /// <param name="sender">Control that fired the command.</param>
        /// <param name="e">Event arguments.</param>
        private void DeselectItemCommand_Executed(object sender, [NotNull] ExecutedRoutedEventArgs e)
        {
            List<ComputerViewModel> items = (e.Parameter.Reflect().AsBool()
                ? SelectedList.GetVisibleRows().OfType<ComputerViewModel>()
                : SelectedList.SelectedItems.OfType<ComputerViewModel>()).ToList();

            SelectedComputers.RemoveItems(items);
            HashSet<String> unselectedNames = AllUnselectedComputers.ToHashSet(item => item.AssertNotNull().Name, StringComparer.CurrentCultureIgnoreCase);
            List<ComputerViewModel> newComputers = items.Where(item => item != null && unselectedNames.Contains(item.Name)).ToList();

            UnselectedComputers.AddItems(newComputers);
            UnselectedList.SelectRows(newComputers);
        }

        /// <summary>
        /// Make any items with matching names set their DisplayName to the HostName.
        /// This will help distinguish them.
        /// </summary>
        /// <param name="source">Source Collection to work against.</param>
        private void FlagDuplicates([NotNull] ICollection<ComputerViewModel> source)
        {
            source.GroupBy(comp => comp.Name).ForEach(group =>
            {
                if (group.Count() > 1)
                {
                    group.ForEach(comp => comp.ShowHostName = true);
                }
            });
        }

        private void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs dependencyPropertyChangedEventArgs)
            => this.ResetAutomationPeer();

        private void OnSelectedComputersChanged(object sender, NotifyListChangedEventArgs<ComputerViewModel> e)
            => RefreshSelectedStatusText();

        private void OnUnselectedComputersChanged(object sender, NotifyListChangedEventArgs<ComputerViewModel> e)
        {
            RefreshUnselectedStatusText();
        }

        /// <summary>
        /// Informs the user with the Overlay about how many items are chosen.
        /// </summary>
        private void RefreshSelectedStatusText()
        {
            String status = ChosenFormat.Plural(SelectedComputers.Count);

            SelectedItemsStatusText = status;

            if (SelectedList.FilterBox?.Text.IsNotEmpty() == true)
            {
                SelectedList.ApplyTextFilter(SelectedList.FilterBox?.Text);
            }
        }

        /// <summary>
        /// Informs the user with the Overlay about how many items are available and selected.
        /// </summary>
        private void RefreshUnselectedStatusText()
        {
            String status = ComputerFormat.Plural(UnselectedComputers.Count);

            if (UnselectedList.SelectedItems.Count > 0)
            {
                status += SelectedFormat.FormatWith(UnselectedList.SelectedItems.Count);
            }

            UnselectedItemsStatusText = status;

            if (UnselectedList.FilterBox?.Text.IsNotEmpty() == true)
            {
                UnselectedList.ApplyTextFilter(UnselectedList.FilterBox?.Text);
            }
        }

        /// <summary>
        /// Determines whether the SaveCommand Command is valid.
        /// </summary>
        /// <param name="sender">Control that fired the command.</param>
        /// <param name="e">Arguments associated with the event.</param>
        private void SaveCommand_CanExecute(object sender, [NotNull] CanExecuteRoutedEventArgs e)
            => e.CanExecute = IsLoaded && SelectedComputers.IsNotEmpty();

        /// <summary>
        /// Closes the form with a true result which indicates an operation should continue.
        /// </summary>
        /// <param name="sender">Control that fired the command.</param>
        /// <param name="e">Arguments associated with the event.</param>
        private void SaveCommand_Executed(object sender, ExecutedRoutedEventArgs e)
            => this.Close(true);

        /// <summary>
        /// A selected computer was double clicked, moves it back to left list
        /// </summary>
        /// <param name="sender">Object that fired the event.</param>
        /// <param name="mouseButtonEventArgs">Arguments associated with the event.</param>
        private void SelectedList_MouseDoubleClick(object sender, MouseButtonEventArgs mouseButtonEventArgs)
            => GeneralCommands.MoveItemLeft.Execute(null, this);

        /// <summary>
        /// Computers were added or removed from the SelectedList.
        /// Triggers notifications indicating the SelectionChange.
        /// </summary>
        /// <param name="sender">Object that fired the event.</param>
        /// <param name="e">Arguments associated with the event.</param>
        private void SelectedList_OnSelectionChanged(object sender, GridSelectionChangedEventArgs e)
            => RefreshSelectedStatusText();

        /// <summary>
        /// Moves the selected items back to the left list when Enter is pressed.
        /// </summary>
        /// <param name="sender">Control that fired the event.</param>
        /// <param name="e">Event arguments.</param>
        private void SelectedList_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                // make enter key on list behave like double click
                if (e.Key == Key.Return && GeneralCommands.MoveItemLeft.CanExecute(false, this))
                {
                    GeneralCommands.MoveItemLeft.Execute(false, this);
                    e.Handled = true;
                }
            }
            catch (Exception x)
            {
                Prompt.Warning(x);
            }
        }

        /// <summary>
        /// Determines whether SelectItemCommand is valid.
        /// </summary>
        /// <param name="sender">Control that fired the command.</param>
        /// <param name="e">Event arguments.</param>
        private void SelectItemCommand_CanExecute(object sender, [NotNull] CanExecuteRoutedEventArgs e)
        {
            if (!IsLoaded)
            {
                return;
            }

            if (e.Parameter.Reflect().AsBool())
            {
                e.CanExecute = UnselectedList.GetVisibleRows().OfType<ComputerViewModel>().IsNotEmpty();
            }
            else
            {
                e.CanExecute = UnselectedList.SelectedItems.Count > 0;
            }
        }

        /// <summary>
        /// Removes the selected items from the Unselected list and put them in the selected list.
        /// </summary>
        /// <param name="sender">Control that fired the command.</param>
        /// <param name="e">Event arguments.</param>
        private void SelectItemCommand_Executed(object sender, [NotNull] ExecutedRoutedEventArgs e)
        {
            List<ComputerViewModel> items = (e.Parameter.Reflect().AsBool()
                ? UnselectedList.GetVisibleRows().OfType<ComputerViewModel>()
                : UnselectedList.SelectedItems.OfType<ComputerViewModel>()).ToList();

            UnselectedComputers.RemoveItems(items);
            SelectedComputers.AddItems(items);
            SelectedList.SelectRows(items);
        }

        /// <summary>
        /// Selection on the Tree changed, update the list of Computers in Unselected list.
        /// </summary>
        /// <param name="sender">Object that fired the event.</param>
        /// <param name="e">Arguments associated with the event.</param>
        private void Tree_SelectionChanged(object sender, EventArgs e)
        {
            try
            {
                CollectionChanged();
                this.ResetAutomationPeer();
                UnselectedList.ResetAutomationPeer();
            }
            catch (Exception x)
            {
                Prompt.Warning(x);
            }
        }

        /// <summary>
        /// Computers were added or removed from the Unselected.
        /// Triggers notifications indicating the SelectionChange.
        /// </summary>
        /// <param name="sender">Object that fired the event.</param>
        /// <param name="e">Arguments associated with the event.</param>
        private void UnselectedList_OnSelectionChanged(object sender, GridSelectionChangedEventArgs e) => RefreshUnselectedStatusText();

        /// <summary>
        /// Moves the selected items to the right list when Enter is pressed.
        /// </summary>
        /// <param name="sender">Control that fired the event.</param>
        /// <param name="e">Event arguments.</param>
        private void UnselectedList_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                if (e.Key == Key.Return && GeneralCommands.MoveItemRight.CanExecute(false, this))
                {
                    GeneralCommands.MoveItemRight.Execute(false, this);
                    e.Handled = true;
                }
            }
            catch (Exception x)
            {
                Prompt.Warning(x);
            }
        }
    }
}
