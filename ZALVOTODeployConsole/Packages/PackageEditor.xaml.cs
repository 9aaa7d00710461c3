/*
 * Edits one package in a WPF control. A tree lists a properties node and step sections, and a side
 * panel shows the editor built for the selected node. When the DataContext becomes a
 * PackageViewModel, the control subscribes to its events, builds the top-level nodes and sorts the
 * package's steps into pre, main and post lists that back the section nodes. Step edits restart a
 * one-shot timer whose tick re-sorts those lists and restores the selection. Copy, paste and
 * drag-and-drop change the package definition's step list, and UI settings keep the section
 * expansion and the last selected index between loads.
 */
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using QuabeNix.Containers;
using QuabeNix.Controls;
using QuabeNix.Converters;
using QuabeNix.Data;
using QuabeNix.DevEx;
using QuabeNix.General;
using QuabeNix.Help;
using QuabeNix.QA;
using QuabeNix.ZALVOTODeploy.Help;
using QuabeNix.ZALVOTODeploy.Library;
using DevExpress.Xpf.Docking;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.Grid.DragDrop;
using DevExpress.Xpf.Grid.TreeList;
using Binding = System.Windows.Data.Binding;
using UserControl = System.Windows.Controls.UserControl;

namespace QuabeNix.ZALVOTODeploy.Packages {
    internal sealed partial class PackageEditor : AAUserControl {
        /// <summary>
        /// Settings keys for the section expansion states. The constructor reads them with a
        /// default of true, and UserControl_Unloaded writes them back. The pre and post keys are
        /// written only for auto-download packages.
        /// </summary>
        private const string _preStepExpandedKey = "PreStepNode Expanded";
        private const string _postStepExpandedKey = "PostStepNode Expanded";
        private const string _stepExpandedKey = "StepNode Expanded";

        /// <summary>
        /// Clipboard format name for copied steps. Tree_CopyToDataObject stores a
        /// List&lt;string&gt; of step JSON under it, and Paste_CanExecute and Paste_Execute look
        /// for that same format.
        /// </summary>
        private static readonly string _stepClipboardName = typeof(PackageStepViewModel).FullName;

        /// <summary>
        /// StepChanged and StepsChanged restart this timer. Its single tick runs
        /// RefreshPrePostSteps, so several step changes in a row can be handled by one
        /// reorganization.
        /// </summary>
        private readonly SafeDispatcherTimer _delayedStepsRefreshTimer = new SafeDispatcherTimer();
        /// <summary>
        /// Mirrors the tree's selected rows. SelectedRowsChanged keeps it current, and copy, paste
        /// and drag-and-drop read it to know which nodes are involved.
        /// </summary>
        [NotNull] private readonly NotifyCollection<object> _selectedNodes = new NotifyCollection<object>();
        /// <summary>
        /// Holds the ViewModel of every selected node, so it can include non-step objects when a
        /// section or properties node is selected. Consumers filter it with OfType.
        /// </summary>
        [NotNull] private readonly NotifyCollection<object> _selectedSteps = new NotifyCollection<object>();
        /// <summary>
        /// Guards the three step lists and the section nodes while they are created, cleared or
        /// reorganized.
        /// </summary>
        private readonly object _stepsLock = new object();
        /// <summary>
        /// Top-level nodes only: the properties node plus two or four section nodes. Step nodes are
        /// children of the sections.
        /// </summary>
        private SortedNotifyList<PackageEditorTreeNodeBase> _itemsSource;
        /// <summary>
        /// Created once in LazyCacheConverter_GetResult and reused each time the properties node,
        /// or no node, is shown.
        /// </summary>
        private PackageDetailsEditor _detailsEditor;
        /// <summary>
        /// Set while SelectedNode is assigned from tree events. SelectedNodeChanged then updates
        /// SelectedStep only and does not push the selection back into the tree.
        /// </summary>
        private bool _freezeSelectedNode;
        private PackageEditorTreeSectionNode _postStepNode;
        /// <summary>
        /// Saved expansion flags. OrganizeSteps applies them each time it re-sorts the steps.
        /// </summary>
        private bool _postStepNodeExpanded;
        /// <summary>
        /// The three step lists back the section nodes. InitializeItemsSource creates them once and
        /// keeps them across packages, and the OrganizeSteps methods edit them in place.
        /// </summary>
        private NotifyList<PackageStepViewModel> _postSteps;
        private PackageEditorTreeSectionNode _preStepNode;
        private bool _preStepNodeExpanded;
        private NotifyList<PackageStepViewModel> _preSteps;
        private PackageEditorTreePropertiesNode _propertiesNode;
        private PackageEditorTreeSectionNode _stepNode;
        private bool _stepNodeExpanded;
        private NotifyList<PackageStepViewModel> _steps;
        /// <summary>
        /// Steps to select once their nodes exist, for example a step just created or pasted before
        /// the debounced refresh has added its node. RefreshPrePostSteps uses and then clears it.
        /// </summary>
        private List<object> _stepsToSelect;
        /// <summary>
        /// Remembered by ShowStep and selected again in This_OnLoaded, so a step requested before
        /// loading is still shown.
        /// </summary>
        private PackageStepViewModel _stepToShow;

        /// <summary>
        /// Public, settable selected node. Its change callback runs SelectedNodeChanged, which
        /// keeps SelectedStep and the tree selection in line with it.
        /// </summary>
        [NotNull]
        public static readonly DependencyProperty SelectedNodeProperty = DependencyProperty.Register(
            nameof(SelectedNode),
            typeof(PackageEditorTreeNodeBase),
            typeof(PackageEditor),
            new FrameworkPropertyMetadata(null, OnSelectedNodeChanged));

        /// <summary>
        /// Read-only SelectedStep. Its callback copies each new value into _selectedStep.
        /// </summary>
        [NotNull]
        private static readonly DependencyPropertyKey _selectedStepProperty = DependencyProperty.RegisterReadOnly(
            nameof(SelectedStep),
            typeof(PackageStepViewModel),
            typeof(PackageEditor),
            new FrameworkPropertyMetadata(null, SelectedStepChanged));

        /// <summary>
        /// Identifies the library package that This_OnLoaded resolves into _libraryPackage.
        /// </summary>
        public static readonly DependencyProperty LibraryPackageIdProperty = DependencyProperty.Register(
            nameof(LibraryPackageId),
            typeof(LibraryPackageId),
            typeof(PackageEditor),
            new PropertyMetadata(default(LibraryPackageId)));

        /// <summary>
        /// Read-only definition of the current package. The details editor's Definition property is
        /// bound one-way to it.
        /// </summary>
        [NotNull]
        private static readonly DependencyPropertyKey _packageDefinitionProperty = DependencyProperty.RegisterReadOnly(
            nameof(PackageDefinition),
            typeof(PackageDefinitionViewModel),
            typeof(PackageEditor),
            new FrameworkPropertyMetadata(null));

        private LibraryPackageViewModel _libraryPackage;
        /// <summary>
        /// Field copy of SelectedStep kept by SelectedStepChanged.
        /// PackageViewModelOnRequestSelectedPackageStepId reads this field instead of calling
        /// GetValue.
        /// </summary>
        [CanBeNull] private PackageStepViewModel _selectedStep;

        public PackageEditor() {
            this.InitializeComponent();

            // Row selection changes keep _selectedNodes current. Focused-item changes set
            // SelectedNode.
            this.Tree.Tree.SelectionChanged += this.SelectedRowsChanged;
            this.Tree.Tree.SelectedItemChanged += this.SelectedItemChanged;

            this._itemsSource = new SortedNotifyList<PackageEditorTreeNodeBase>();
            // The tree binds to the list's synchronized view rather than to the list itself.
            // Changes such as ResetWith on _itemsSource reach the grid through that view.
            this.Tree.DataControl.ItemsSource = ((ISynchronizableList<PackageEditorTreeNodeBase>)this.ItemsSource).SynchronizedView;

            // TickOnce with a 10 ms interval makes each Restart lead to one RefreshPrePostSteps
            // call shortly afterwards.
            this._delayedStepsRefreshTimer.TickOnce = true;
            this._delayedStepsRefreshTimer.Interval = TimeSpan.FromSeconds(0.01);
            this._delayedStepsRefreshTimer.Tick.Published += (sender, args) => this.RefreshPrePostSteps();
            // A missing key counts as expanded, so every section starts open the first time.
            using (UISettings settings = this.Settings()) {
                this._preStepNodeExpanded = settings.ReadBoolean(_preStepExpandedKey, true);
                this._postStepNodeExpanded = settings.ReadBoolean(_postStepExpandedKey, true);
                this._stepNodeExpanded = settings.ReadBoolean(_stepExpandedKey, true);
            }
        }

        /// <summary>
        /// The `as` cast makes the callback do nothing for any sender that is not a PackageEditor.
        /// </summary>
        private static void OnSelectedNodeChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e) => (sender as PackageEditor)?.SelectedNodeChanged();

        private static void SelectedStepChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) => ((PackageEditor)d)._selectedStep = (PackageStepViewModel)e.NewValue;

        /// <summary>
        /// Acts only when the request names this editor's package; a null id or another package is
        /// ignored. An unknown step id passes null to SelectItem.
        /// </summary>
        internal void PackageViewModelOnSelectPackageStep(PackageId packageId, PackageStepId packageStepId) {
            if (packageId is null) {
                return;
            }
            if (this.Package?.Id == packageId) {
                this.SelectItem(this.Package.Steps.FirstOrDefault(item => item.Id == packageStepId));
            }
        }

        /// <summary>
        /// Answers only for this editor's package and returns null otherwise, including when
        /// nothing or a non-step node is selected.
        /// </summary>
        internal PackageStepId PackageViewModelOnRequestSelectedPackageStepId([CanBeNull] PackageId packageId) {
            if (packageId is null) {
                return null;
            }
            if (this.Package?.Id == packageId) {
                return this._selectedStep?.Id;
            }
            return null;
        }

        /// <summary>
        /// Counts only the top-level nodes: 2 for a normal package and 4 for an auto-download one.
        /// Steps are not counted.
        /// </summary>
        public int AllItemCount => this.ItemsSource.Count;

        public IEnumerable<object> AllItems => this.ItemsSource;

        /// <summary>
        /// True when the number of selected rows reached the tree's visible row count at the last
        /// selection change. ToggleSelectAllExecuted uses it to choose between select all and
        /// unselect all.
        /// </summary>
        private bool IsAllSelected { get; set; }

        private QuabeNix.Containers.INotifyListView<PackageEditorTreeNodeBase> ItemsSource => this._itemsSource;

        public LibraryPackageId LibraryPackageId {
            get => (LibraryPackageId)this.GetValue(LibraryPackageIdProperty);
            set => this.SetValue(LibraryPackageIdProperty, value);
        }

        /// <summary>
        /// Set from the DataContext in This_DataContextChanged. It is null while the DataContext is
        /// not a PackageViewModel.
        /// </summary>
        [CanBeNull]
        public PackageViewModel Package { get; private set; }

        public PackageDefinitionViewModel PackageDefinition {
            get => (PackageDefinitionViewModel)this.GetValue(PackageDefinitionProperty);
            private set => this.SetValue(_packageDefinitionProperty, value);
        }

        /// <summary>
        /// Public handle for the read-only PackageDefinition property, taken from its key. The
        /// details editor binding uses its Name.
        /// </summary>
        public static DependencyProperty PackageDefinitionProperty {get;} = _packageDefinitionProperty.DependencyProperty;

        public PackageEditorTreeNodeBase SelectedNode {
            get => (PackageEditorTreeNodeBase)this.GetValue(SelectedNodeProperty);
            set => this.SetValue(SelectedNodeProperty, value);
        }

        /// <summary>
        /// Only SelectedNodeChanged sets this. It holds a step view model only while a single step
        /// node is the selected node.
        /// </summary>
        public PackageStepViewModel SelectedStep {get => (PackageStepViewModel)this.GetValue(SelectedStepProperty);
            private set => this.SetValue(_selectedStepProperty, value);
        }

        public static DependencyProperty SelectedStepProperty {get;} = _selectedStepProperty.DependencyProperty;

        [NotNull]
        public IEnumerable<object> SelectedSteps => this._selectedSteps;

        public void AcceptChanges() => this.Package?.AcceptChanges();

        /// <summary>
        /// Adds the node's row to the tree selection without clearing other rows. Nothing happens
        /// when the tree has no row for this content.
        /// </summary>
        public void AddSelectedNode([NotNull] PackageEditorTreeNodeBase node) {
            if (node == null) {
                throw new ArgumentNullException(nameof(node));
            }
            var nodeItem = this.Tree.GetNodeByContent(node);
            if (nodeItem != null) {
                this.Tree.Tree.SelectItem(nodeItem);
            }
        }

        /// <summary>
        /// Depends only on modify permission. Without a package or an RBAC manager it is false.
        /// </summary>
        public bool CanCut() => this.Package?.RBACManager?.HasPermissionToModify ?? false;

        /// <summary>
        /// Blocks new items on the main steps section of an auto-download package and requires
        /// modify permission. The step that a new one would follow, from GetSelectedStep, must also
        /// be auto-download compatible; when there is no such step, the answer is true.
        /// </summary>
        public bool CanNewItem() {
            if (this.Package is not null && this.Package.IsAutoDownload && ReferenceEquals(this.SelectedNode, this._stepNode)) {
                return false;
            }

            if (this.Package?.RBACManager?.HasPermissionToModify is not true) {
                return false;
            }

            return this.GetSelectedStep()?.IsAutoDownloadCompatible ?? true;
        }

        public void DeselectAll() => this.Tree.Tree.SelectedItems.Clear();

        /// <summary>
        /// Expands the node's row and then every collapsed ancestor row. Nothing happens if the
        /// node has no row.
        /// </summary>
        public void ExpandNode([NotNull] PackageEditorTreeNodeBase node) {
            if (node == null) {
                throw new ArgumentNullException(nameof(node));
            }
            var nodeItem = this.Tree.GetNodeByContent(node);
            if (nodeItem != null) {
                nodeItem.IsExpanded = true;
                this.ExpandParent(nodeItem);
            }
        }

        /// <summary>
        /// Recurses up first, so ancestors are expanded from the root down. The node itself is not
        /// expanded; for a step, only its section is.
        /// </summary>
        public void ExpandNodeParents([NotNull] PackageEditorTreeNodeBase node) {
            if (node == null) {
                throw new ArgumentNullException(nameof(node));
            }
            if (node.ParentNode != null) {
                this.ExpandNodeParents(node.ParentNode);
                this.ExpandNode(node.ParentNode);
            }
        }

        /// <summary>
        /// Climbs while the parent is collapsed, expanding the topmost one first. It stops at the
        /// first ancestor that is already expanded.
        /// </summary>
        private void ExpandParent([NotNull] TreeListNode nodeItem) {
            if (nodeItem.ParentNode != null && !nodeItem.ParentNode.IsExpanded) {
                this.ExpandParent(nodeItem.ParentNode);
                nodeItem.ParentNode.IsExpanded = true;
            }
        }


        /// <summary>
        /// The custom filter handler is detached first, so it is never attached twice. Empty text
        /// clears FilterString and leaves the handler off. Otherwise the handler is re-attached and
        /// FilterString becomes the text in brackets, for example "copy" becomes "[copy]".
        /// Tree_CustomNodeFilter then decides visibility itself.
        /// </summary>
        private void FilterBox_OnFilterTextChanged(object sender, EventArgs e) {
            if (this.Tree.DataControl != null) {
                this.Tree.CustomNodeFilter -= this.Tree_CustomNodeFilter;
                if (this.FilterBox.Text.IsEmpty()) {
                    this.Tree.DataControl.FilterString = null;
                    return;
                }
                this.Tree.CustomNodeFilter += this.Tree_CustomNodeFilter;
                this.Tree.DataControl.FilterString = $"[{this.FilterBox.Text}]";
            }
        }

        /// <summary>
        /// Depth-first, pre-order walk: each node is yielded before its children, so a section
        /// comes before its steps.
        /// </summary>
        private IEnumerable<PackageEditorTreeNodeBase> GetAllNodes(IEnumerable<PackageEditorTreeNodeBase> nodes) {
            foreach (PackageEditorTreeNodeBase node in nodes) {
                yield return node;
                foreach (PackageEditorTreeNodeBase child in this.GetAllNodes(node.Children)) {
                    yield return child;
                }
            }
        }

        [NotNull]
        public IEnumerable<PackageEditorTreeNodeBase> GetExpandedNodes() {
            // ToList takes a snapshot, so later expand or collapse actions do not change the
            // returned sequence.
            return this.Tree.GetExpandedNodes<PackageEditorTreeNodeBase>().ToList();
        }

        /// <summary>
        /// Finds the step a new step is placed after. The selected step wins. Otherwise it is the
        /// last step of the selected pre or post section, and for any other selection (properties
        /// node, main section, nothing, or several rows) it is the last main step. An empty list
        /// gives null.
        /// </summary>
        [CanBeNull]
        private PackageStepViewModel GetSelectedStep() {
            if (this.SelectedStep != null) {
                return this.SelectedStep;
            }

            lock (this._stepsLock) {
                if (ReferenceEquals(this.SelectedNode, this._preStepNode)) {
                    return this._preSteps.LastOrDefault();
                }
                if (ReferenceEquals(this.SelectedNode, this._postStepNode)) {
                    return this._postSteps.LastOrDefault();
                }
                return this._steps.LastOrDefault();
            }
        }

        /// <summary>
        /// Rebuilds the top-level nodes for the current package. The properties node is recreated
        /// each time for the current definition, but the section nodes and their lists are created
        /// only on the first call and reused. SortOrder 0 to 3 fixes the order: properties, pre,
        /// main, post.
        /// </summary>
        private void InitializeItemsSource(int? selection = null) {
            PackageViewModel package = this.Package;
            if (package is null) {
                return;
            }
            lock (this._stepsLock) {
                this._propertiesNode = new PackageEditorTreePropertiesNode(package.Definition) { SortOrder = 0 };

                if (this._preSteps == null) {
                    this._preSteps = new NotifyList<PackageStepViewModel>();
                    this._preStepNode = new PackageEditorTreeSectionNode(this._preSteps, DeployAppStrings.Auto_Download_Label_Pre_Steps, PackageStepSectionType.Pre) {SortOrder = 1 };
                    this._preStepNode.Description = DeployAppStrings.Auto_Download_Description_Pre_Steps;

                    this._steps = new NotifyList<PackageStepViewModel>();
                    this._stepNode = new PackageEditorTreeSectionNode(this._steps, DeployAppStrings.Steps_Header, PackageStepSectionType.Main) {SortOrder = 2 };

                    this._postSteps = new NotifyList<PackageStepViewModel>();
                    this._postStepNode = new PackageEditorTreeSectionNode(this._postSteps, DeployAppStrings.Auto_Download_Label_Post_Steps, PackageStepSectionType.Post) {SortOrder = 3 };
                    this._postStepNode.Description = DeployAppStrings.Auto_Download_Description_Post_Steps;
                }

                PackageEditorTreeNodeBase[] items = new PackageEditorTreeNodeBase[] { this._propertiesNode, this._preStepNode, this._stepNode, this._postStepNode };
                // For a normal package the pre and post nodes still exist but are left out of the
                // tree.
                if (!package.IsAutoDownload) {
                    items = new PackageEditorTreeNodeBase[] { this._propertiesNode, this._stepNode }; // only show steps when this is not an Auto-download package
                }
                this._itemsSource.ResetWith(items);

                // The main section is expanded on every rebuild, regardless of its saved expansion
                // flag.
                this.TreeGrid.View.ExpandNode(this._stepNode);

                // The optional selection is a visible row index; for example, 0 selects the first
                // visible row after the rebuild.
                if (selection != null) {
                    TreeListNode node = ((TreeListView)this.TreeGrid.View).GetNodeByVisibleIndex(selection.Value);
                    this.Tree.Tree.SelectItem(node);
                }
            }
        }

        /// <summary>
        /// Clearing first makes OrganizeSteps insert every step fresh, instead of reordering items
        /// left over from a previous package.
        /// </summary>
        private void InitializePrePostSteps() {
            lock (this._stepsLock) {
                this._preSteps.Clear();
                this._postSteps.Clear();
                this._steps.Clear();
                this.OrganizeSteps();
            }
        }

        /// <summary>
        /// Returns true when item is targetNode itself or one of its ancestors, found by walking up
        /// the tree from the target. For example, a dragged section S and a target step inside S
        /// give true, which keeps a node from being dropped into itself.
        /// </summary>
        private bool IsWithin(PackageEditorTreeNodeBase targetNode, PackageEditorTreeNodeBase item) {
            TreeListNode itemNode = this.Tree.GetNodeByContent(item);
            for (TreeListNode node = this.Tree.GetNodeByContent(targetNode); node != null; node = node.ParentNode) {
                if (ReferenceEquals(node, itemNode)) {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Picks the content of the editor panel for a node. The properties node, or no node, gets
        /// the shared details editor. A step node gets a PackageStepEditor wrapping a new editor of
        /// that step type. A section gets an AddStepsPanel only when it fits the package mode; any
        /// other case leaves Result unset.
        /// </summary>
        private void LazyCacheConverter_GetResult(object sender, LazyCacheConverterEventArgs e) {
            var node = e.Value as PackageEditorTreeNodeBase;
            if (node == null || ReferenceEquals(node, this._propertiesNode)) {
                if (this._detailsEditor == null) {
                    this._detailsEditor = new PackageDetailsEditor();
                    // One-way bindings to PackageDefinition and DataContext let the one details
                    // editor follow package changes without being recreated.
                    var definitionBinding = new Binding(PackageDefinitionProperty.Name) {
                        Source = this,
                        Mode = BindingMode.OneWay,
#pragma warning disable RedundantArgumentDefaultValue
                        UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged
#pragma warning restore RedundantArgumentDefaultValue
					};
					this._detailsEditor.SetBinding(PackageDetailsEditor.DefinitionProperty, definitionBinding);

                    var packageBinding = new Binding(DataContextProperty.Name) {
                        Source = this,
                        Mode = BindingMode.OneWay,
#pragma warning disable RedundantArgumentDefaultValue
                        UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged
#pragma warning restore RedundantArgumentDefaultValue
					};

					this._detailsEditor.SetBinding(PackageDetailsEditor.PackageProperty, packageBinding);
                }
                e.Result = this._detailsEditor;
                return;
            }

            if (node.ViewModel is PackageStepViewModel step) {
                // StepTypeInfo maps the step to its editor type, and a new editor instance is
                // created on each call.
                FrameworkElement editor = StepTypeInfo.GetForViewModel(step).EditorType.Instantiate<FrameworkElement>();
                e.Result = new PackageStepEditor { Editor = editor, DataContext = node.ViewModel };
                return;
            }

            PackageViewModel package = this.Package;
            if (package is not null) {
                bool isPrePostNode = ReferenceEquals(node, this._preStepNode) ||
                    ReferenceEquals(node, this._postStepNode);

                // Pre and post sections offer the add-steps panel only for auto-download packages,
                // and the main section only for normal ones. This matches CanNewItem refusing new
                // items on the main section of an auto-download package.
                bool showAddStepsPanel = (isPrePostNode && package.IsAutoDownload) || (ReferenceEquals(node, this._stepNode) && !package.IsAutoDownload);
                if (showAddStepsPanel) {
                    e.Result = new AddStepsPanel();
                }
            }
        }

        /// <summary>
        /// A node matches when any descendant matches, found recursively, or when its title
        /// contains the filter text, ignoring case. A parent therefore stays visible whenever one
        /// of its children matches. A null node never matches.
        /// </summary>
        private bool MatchesFilter([CanBeNull] PackageEditorTreeNodeBase node) {
            if (node is null) {
                return false;
            }

            bool match = node.Children.Any(this.MatchesFilter);
            if (!match) {
                match = node.Title.ContainsIgnoreCase(this.FilterBox.FilterText.AsString());
            }

            return match;
        }

        /// <summary>
        /// The definition creates the step after GetSelectedStep. The initializer sets its section:
        /// a selected post section makes it a post step, and a selected step passes on its pre and
        /// post flags. A selected pre section makes it a pre step; otherwise the flags keep their
        /// defaults. If the step's node is not in a section yet, SelectItem stores it as pending.
        /// </summary>
        public void NewItem(StepTypeInfo typeInfo) {
            PackageStepViewModel step = this.Package?.Definition.NewStep(typeInfo, this.GetSelectedStep(), s => {
                if (ReferenceEquals(this.SelectedNode, this._postStepNode)) {
                    s.IsPostStep = true;
                } else if (this.SelectedStep != null) {
                    s.IsPreStep = this.SelectedStep.IsPreStep;
                    s.IsPostStep = this.SelectedStep.IsPostStep;
                } else if (ReferenceEquals(this.SelectedNode, this._preStepNode)) {
                    s.IsPreStep = true;
                }
            }); //Add after the currently selected step so that the user can continue creating steps of the same type

            this.SelectItem(step);
        }

        /// <summary>
        /// Asks the editor content for its help topic first, then the documentation lookup for that
        /// content (or for StepEditor itself), and falls back to the package properties topic.
        /// </summary>
        public void OpenHelp() {
            HelpTopic helpTopic = ((this.StepEditor.Content as IHelpTopicProvider)?.HelpTopic ??
                Application.Documentation.GetHelpTopic(this.StepEditor.Content as UIElement ?? this.StepEditor)
                    ) ??
            HelpTopics.Package_Properties;
            if (helpTopic is not null) {
                Application.Documentation.ShowTopic(helpTopic);
            }
        }

        /// <summary>
        /// Splits the package steps by their flags into the three section lists, keeping the
        /// package order, and then applies the saved expansion flags. The pre and post sections are
        /// expanded only for auto-download packages.
        /// </summary>
        private void OrganizeSteps() {
            PackageViewModel package = this.Package;
            if (package is null) {
                return;
            }

            PackageEditor.OrganizeSteps(package.Steps.Where(item => item.IsPreStep).ToList(), this._preSteps);
            PackageEditor.OrganizeSteps(package.Steps.Where(item => item.IsPostStep).ToList(), this._postSteps);
            PackageEditor.OrganizeSteps(package.Steps.Where(item => item.StepSectionType == PackageStepSectionType.Main), this._steps);

            if (this._stepNodeExpanded) {
                this.TreeGrid.View.ExpandNode(this._stepNode);
            }

            if (package.IsAutoDownload) {
                if (this._preStepNodeExpanded) {
                    this.TreeGrid.View.ExpandNode(this._preStepNode);
                }
                if (this._postStepNodeExpanded) {
                    this.TreeGrid.View.ExpandNode(this._postStepNode);
                }
            }
        }

        /// <summary>
        /// Makes existingSteps hold newSteps in the same order by editing it in place. Example:
        /// existing [A,B,C] and new [C,A,D]: B is removed, giving [A,C]; C moves from 1 to 0,
        /// giving [C,A]; A is already at 1; D is inserted at 2, giving [C,A,D].
        /// </summary>
        private static void OrganizeSteps(IEnumerable<PackageStepViewModel> newSteps, IList<PackageStepViewModel> existingSteps) {
            existingSteps.RemoveWhere(item => !newSteps.Contains(item));
            int index = 0;
            newSteps.ForEach(newStep => {
                if (existingSteps.Contains(newStep)) {
                    int oldIndex = existingSteps.IndexOf(newStep);
                    if (oldIndex != index) {
                        existingSteps.Move(oldIndex, index);
                    }
                }
                else {
                    existingSteps.Insert(index, newStep);
                }
                index++;
            });
        }

        /// <summary>
        /// Only a change of IsAutoDownload matters here, because it decides which sections the tree
        /// shows. The rebuild goes through ViewModelThreads.InvokeOrBegin.
        /// </summary>
        private void PackagePropertyChanged(object sender, PropertyChangedEventArgs e) {
            if (e.HasProperty(PackageViewModel.IsAutoDownloadProperty)) {
                ViewModelThreads.InvokeOrBegin(() => {
                    this.InitializeItemsSource();
                });
            }
        }



        /// <summary>
        /// Requires clipboard step data and modify permission. Normal packages accept a paste
        /// anywhere. Auto-download packages need exactly one section involved, counting selected
        /// sections plus the parents of selected steps, and that section must be pre or post. For
        /// example, steps selected in both pre and post give two sections and false. Any exception
        /// is shown as a warning and gives false.
        /// </summary>
        public bool Paste_CanExecute() {
            try {
                if (!ClipboardEx.HasData(_stepClipboardName)) {
                    return false;
                }
                if (this.Package?.RBACManager?.HasPermissionToModify is not true) {
                    return false;
                }

                if (this.Package is not null && !this.Package.IsAutoDownload) {
                    return true;
                }

                IEnumerable<PackageEditorTreeNode> leafs = this._selectedNodes.OfType<PackageEditorTreeNode>();
                List<PackageEditorTreeSectionNode> sections =
                    this._selectedNodes.OfType<PackageEditorTreeSectionNode>()
                        .Union(leafs.Select((PackageEditorTreeNode leaf) => leaf.ParentNode).OfType<PackageEditorTreeSectionNode>())
                        .Distinct().AsList();
                if (sections.Count != 1) {
                    return false;
                }
                PackageStepSectionType sectionType = sections.First().StepSectionType;
                return sectionType == PackageStepSectionType.Pre ||
                    sectionType == PackageStepSectionType.Post;
            } catch (Exception ex) {
                Prompt.Warning(ex);
                return false;
            }
        }

        /// <summary>
        /// Reads the copied JSON list and works out the target section and index. The section type
        /// comes from the first involved section, or Main when none is involved. The index is the
        /// position of SelectedStep, or -1 when it is null or not found. The pasted steps are then
        /// selected, pending until their nodes exist.
        /// </summary>
        public bool Paste_Execute() {
            if (!(ClipboardEx.GetData(_stepClipboardName) is List<string> copiedSteps)) {
                return false;
            }

            PackageViewModel package = this.Package;
            if (package is null) {
                return false;
            }

            IEnumerable<PackageEditorTreeNode> leafs = this._selectedNodes.OfType<PackageEditorTreeNode>();
            List<PackageEditorTreeSectionNode> sections =
                this._selectedNodes.OfType<PackageEditorTreeSectionNode>()
                    .Union(leafs.Select((PackageEditorTreeNode leaf) => leaf.ParentNode).OfType<PackageEditorTreeSectionNode>())
                    .Distinct().AsList();
            // Only auto-download packages insist on a single section. A normal package with
            // several sections involved uses the first one's type.
            if (sections.Count != 1 && package.IsAutoDownload) {
                return false;
            }

            PackageStepSectionType sectionType = sections.Any() ? sections.First().StepSectionType : PackageStepSectionType.Main;
            int stepIndex = package.Definition.Steps.IndexOf(this.SelectedStep);
            // With a section node selected, the index becomes that of the section's last step. An
            // empty section keeps the index taken from SelectedStep.
            PackageEditorTreeSectionNode sectionNode = this._selectedNodes.OfType<PackageEditorTreeSectionNode>().FirstOrDefault();
            if (sectionNode != null) {
                PackageStepViewModel lastItemInSection = package.Definition.Steps.LastOrDefault(item => item.StepSectionType == sectionNode.StepSectionType);
                if (lastItemInSection != null) {
                    stepIndex = package.Definition.Steps.IndexOf(lastItemInSection);
                }
            }

            List<PackageStepViewModel> newSteps = package.Definition.PasteSteps(copiedSteps, sectionType, stepIndex);
            this.SelectItems(newSteps);
            return true;
        }

        /// <summary>
        /// Captures the selected view models and the focused node's content before OrganizeSteps
        /// changes the sections, then clears the selection. Pending _stepsToSelect replace the
        /// captured list once and are then cleared. Matching step nodes are reselected with their
        /// sections expanded, and focus is restored by content.
        /// </summary>
        private void RefreshPrePostSteps() {
            List<object> selectedVMs =
                this.Tree.Tree.GetSelectedNodes()
                    .Select(item => ((PackageEditorTreeNodeBase)item.Content).ViewModel)
                    .ToList();

            PackageEditorTreeNodeBase focusedVM = (PackageEditorTreeNodeBase)this.Tree.FocusedNode?.Content;
            //Remove and reorganize the steps into the appropriate lists
            lock (this._stepsLock) {
                this.OrganizeSteps();
            }
            this.Tree.Tree.UnselectAll();

            if (this._stepsToSelect != null) {
                selectedVMs = this._stepsToSelect;
                this._stepsToSelect = null;
            }
            // Only step children of sections are reselected; a selected properties or section row
            // is not restored.
            this.ItemsSource.OfType<PackageEditorTreeSectionNode>()
                .SelectMany(item => item.Children.Where(step => selectedVMs.Contains(step.ViewModel)))
                .Where(item => item is not null)
                .ToList()
                .ForEach(item => {
                    this.ExpandNodeParents(item);
                    this.AddSelectedNode(item);
                });
            // Focus becomes null when the previously focused content no longer has a row.
            this.Tree.FocusedNode = (focusedVM == null ? null : this.Tree.GetNodeByContent(focusedVM));
        }

        /// <summary>
        /// The freeze flag stops SelectedNodeChanged from writing this tree-driven change back into
        /// the tree.
        /// </summary>
        private void SelectedItemChanged(object sender, SelectedItemChangedEventArgs e) {
            this._freezeSelectedNode = true;
            try {
                this.SelectedNode = e.NewItem as PackageEditorTreeNodeBase;
            } finally {
                this._freezeSelectedNode = false;
            }
        }

        /// <summary>
        /// Always updates SelectedStep first: a step node gives its view model, and a section, the
        /// properties node or null gives null. When the change came from the tree, it stops there.
        /// Otherwise, null clears the selection, and any other node replaces the tree selection
        /// unless that node is already the only selected row; its ancestors are expanded and it
        /// becomes the current item.
        /// </summary>
        private void SelectedNodeChanged() {
            PackageEditorTreeNodeBase selection = this.SelectedNode;
            if (selection is not null) {
                if (selection is PackageEditorTreeNode) {
                    this.SelectedStep = selection.ViewModel as PackageStepViewModel;
                } else {
                    this.SelectedStep = null;
                }
            } else {
                this.SelectedStep = null;
            }

            if (this._freezeSelectedNode) {
                return;
            }

            if (selection == null) {
                if (this._selectedNodes.IsNotEmpty()) {
                    this.TreeGrid.UnselectAll();
                }
                return;
            }

            if (this._selectedNodes.Count != 1 || this._selectedNodes.First() != this.SelectedNode) {
                this.Tree.Tree.UnselectAll();

                this.AddSelectedNode(selection);
                this.ExpandNodeParents(selection);
                this.Tree.Tree.CurrentItem = selection;
                this.Tree.Tree.SelectedItem = selection;
            }
        }

        public event EventHandler SelectionChanged;

        /// <summary>
        /// Applies the incremental change to _selectedNodes, and a Refresh rebuilds it from the
        /// tree. SelectedNode is set only when exactly one row is selected and is null for several
        /// rows. IsAllSelected compares the count with the visible row count; for example, 5
        /// selected out of 5 visible gives true. Listeners are then told through
        /// UpdateSelectedSteps.
        /// </summary>
        private void SelectedRowsChanged(object sender, TreeListSelectionChangedEventArgs e) {
            switch (e.Action) {
            case CollectionChangeAction.Refresh:
                this._selectedNodes.ResetWith(this.Tree.Tree.SelectedItems.OfType<PackageEditorTreeNodeBase>());
                break;
            case CollectionChangeAction.Add:
                this._selectedNodes.Add((PackageEditorTreeNodeBase)e.Node.Content);
                break;
            case CollectionChangeAction.Remove:
                this._selectedNodes.Remove((PackageEditorTreeNodeBase)e.Node.Content);
                break;
            }

            var nodes = this._selectedNodes.OfType<PackageEditorTreeNodeBase>().ToList();
            this._freezeSelectedNode = true;
            try {
                this.SelectedNode = nodes.Count == 1 ? nodes.First() : null;
            } finally {
                this._freezeSelectedNode = false;
            }
            this.IsAllSelected = nodes.Count >= this.Tree.Tree.VisibleRowCount;
            this.UpdateSelectedSteps();
        }

        /// <summary>
        /// Index 0 selects the first top-level item, which is the properties node; index n selects
        /// Package.Steps[n-1]. For example, 3 selects the third step. This is the same scheme as
        /// the saved "Last Selected Index".
        /// </summary>
        public void SelectIndex(int index) {
            if (index == 0 || this.Package is null) {
                this.TreeGrid.SelectedItems.Clear();
                this.TreeGrid.SelectedItems.Add(this.Package);
                this.TreeGrid.SelectedItem = this.ItemsSource.FirstOrDefault();
            } else {
                this.TreeGrid.SelectedItems.Clear();
                this.SelectItem(this.Package.Steps[index - 1]);
            }
        }

        /// <summary>
        /// Finds the section whose child wraps the step. If there is none, the step is stored as
        /// pending for the next RefreshPrePostSteps and nothing is selected now. Otherwise the tree
        /// selection is replaced by that row and its section is expanded. A row that cannot be
        /// found leaves the selection unchanged.
        /// </summary>
        public void SelectItem([CanBeNull] PackageStepViewModel stepViewModel) {
            var match = this.ItemsSource.OfType<PackageEditorTreeSectionNode>().FirstOrDefault(item => item.Children.Any(child => child.ViewModel == stepViewModel));

            if (match is null) {
                this._stepsToSelect = new List<object> { stepViewModel };
                return;
            }

            PackageEditorTreeNodeBase step =
                match.Children.FirstOrDefault(child => child.ViewModel == stepViewModel);
            TreeListNode nodeItem = this.Tree.GetNodeByContent(step);
            if (nodeItem != null) {
                this.Tree.Tree.UnselectAll();
                this.Tree.Tree.SelectItem(nodeItem);
                if (step is not null) {
                    this.ExpandNodeParents(step);
                }
            }
        }

        /// <summary>
        /// Searches every node depth-first. If any step has no node yet, the whole list becomes
        /// pending, so the next refresh selects all of them; the ones found are selected now. For
        /// example, three pasted steps with no nodes yet leave the selection unchanged until the
        /// refresh.
        /// </summary>
        public void SelectItems(IEnumerable<PackageStepViewModel> steps) {
            var stepList = steps.AsList();
            var items = this.GetAllNodes(this.ItemsSource).Where(node => stepList.Contains(node.ViewModel)).ToList();
            if (items.Count != stepList.Count) {
                this._stepsToSelect = new List<object>(stepList);
            }

            if (items.IsNotEmpty()) {
                this.Tree.Tree.SelectedItems = items;
                items.ForEach(this.ExpandNodeParents);
            }
        }

        /// <summary>
        /// Runs through BeginInvoke. It selects the properties row and then switches tabs only if
        /// StepEditor is showing the details editor at that moment.
        /// </summary>
        public void ShowTab(PackageWindow.PackageTabs tab) {
            ViewModelThreads.BeginInvoke(() => {
                var propertiesNode = this.ItemsSource.OfType<PackageEditorTreePropertiesNode>().FirstOrDefault();
                if (propertiesNode is not null) {
                    var propertyItem = this.TreeGrid.View.GetNodeByContent(propertiesNode);
                    if (propertyItem != null) {
                        this.TreeGrid.SelectedItems.Clear();
                        this.TreeGrid.SelectItem(propertyItem);
                        if (this.StepEditor.Content is PackageDetailsEditor details) {
                            switch (tab) {
                            case PackageWindow.PackageTabs.Details:
                                details._tabControl.SelectTabItem(details._details);
                                break;
                            case PackageWindow.PackageTabs.Conditions:
                                details._tabControl.SelectTabItem(details._conditionsTab);
                                break;
                            case PackageWindow.PackageTabs.Options:
                                details._tabControl.SelectTabItem(details._optionsTab);
                                break;
                            case PackageWindow.PackageTabs.Offline:
                                details._tabControl.SelectTabItem(details._offlineTab);
                                break;
                            }
                        }
                    }
                }
            });
        }

        /// <summary>
        /// Same as ShowTab, but runs at once and always opens the options tab.
        /// </summary>
        public void ShowRunAsOption() {
            var propertiesNode = this.ItemsSource.OfType<PackageEditorTreePropertiesNode>().FirstOrDefault();
            if (propertiesNode is not null) {
                var propertyItem = this.TreeGrid.View.GetNodeByContent(propertiesNode);
                if (propertyItem != null) {
                    this.TreeGrid.SelectedItems.Clear();
                    this.TreeGrid.SelectItem(propertyItem);
                    (this.StepEditor.Content as PackageDetailsEditor)?._tabControl.SelectTabItem(((PackageDetailsEditor)this.StepEditor.Content)._optionsTab);
                }
            }
        }

        /// <summary>
        /// Selects the step now if the control is loaded, and always remembers it so This_OnLoaded
        /// selects it again.
        /// </summary>
        public void ShowStep(PackageStepViewModel step) {
            if (this.IsLoaded) {
                this.SelectItem(step);
            }
            this._stepToShow = step;
        }

        /// <summary>
        /// An IsEnabled change refreshes SelectedSteps and raises SelectionChanged. A pre or post
        /// flag change moves the step to another section, so the debounced refresh is restarted.
        /// </summary>
        private void StepChanged(object sender, PropertyChangedEventArgs e) {
            if (e.HasProperty(PackageStepViewModel.IsEnabledProperty.Name)) {
                this.UpdateSelectedSteps();
            }

            if (e.HasProperty(PackageStepViewModel.IsPostStepProperty, PackageStepViewModel.IsPreStepProperty))
                this._delayedStepsRefreshTimer.Restart();
        }

        private void StepsChanged(object sender, NotifyListChangedEventArgs<PackageStepViewModel> e) => this._delayedStepsRefreshTimer.Restart();

        /// <summary>
        /// When the grid's filter string is cleared elsewhere, the filter box is emptied as well so
        /// the two stay in step.
        /// </summary>
        private void TableGrid_OnFilterChanged(object sender, RoutedEventArgs e) {
            if (this.Tree.DataControl.FilterString.IsEmpty()) {
                this.FilterBox.Text = string.Empty;
            }
        }

        /// <summary>
        /// Detaches all four handlers from the old package before attaching them to the new one. A
        /// DataContext that is not a package sets Package to null and leaves the tree's current
        /// nodes as they are.
        /// </summary>
        private void This_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e) {
            if (e.OldValue is (PackageViewModel oldPackage)) {
                oldPackage.PropertyChanged.Unsubscribe(this.PackagePropertyChanged);
                oldPackage.Definition.Commands.SelectItemEvent.Unsubscribe(this.SelectItem);
                oldPackage.Steps.UnbindPropertyChangedTo(this.StepChanged);
                oldPackage.Steps.Changed.Unsubscribe(this.StepsChanged);
            }

            this.Package = e.NewValue as PackageViewModel;
            if (this.Package != null) {
                this.Package.PropertyChanged.Subscribe(this.PackagePropertyChanged);
                this.Package.Definition.Commands.SelectItemEvent.Subscribe(this.SelectItem);
                this.Package.Steps.BindPropertyChanged(this.StepChanged);
                this.Package.Steps.Changed.Subscribe(this.StepsChanged);

                this.PackageDefinition = this.Package.Definition;
                // InitializeItemsSource has to run first: it creates the step lists that
                // InitializePrePostSteps clears and fills.
                this.InitializeItemsSource();
                this.InitializePrePostSteps();
            }
        }

        /// <summary>
        /// A step given to ShowStep takes priority. Otherwise, for a package that is not new, the
        /// saved index is restored; when the key is missing, the default is the selected step's
        /// position plus one. The library package is resolved afterwards, and any exception is only
        /// logged at debug level.
        /// </summary>
        private void This_OnLoaded(object sender, RoutedEventArgs e) {
            try {
                if (this.Package is not { } package) {
                    return;
                }
                if (this._stepToShow != null) {
                    this.SelectItem(this._stepToShow);
                } else if (!package.IsNew) {
                    using (UISettings settings = this.Settings()) {
                        int lastIndex = 0;
                        if (this.SelectedStep != null) {
                            lastIndex = package.Steps.IndexOf(this.SelectedStep) + 1;
                        }
                        // The saved index is clamped to the step count; for example, a stored 7
                        // with 4 steps gives 4, which selects Steps[3].
                        int index = Math.Min(settings.ReadInt("Last Selected Index", lastIndex), package.Steps.Count);
                        this.SelectIndex(index);
                    }
                }

                this._libraryPackage = LibraryPackageViewModel.Get(this.LibraryPackageId);
            } catch (Exception ex) {
                Diagnostics.Log.Current.Debug(ex);
            }
        }

        private void ToggleSelectAllCanExecute(object sender, System.Windows.Input.CanExecuteRoutedEventArgs e) {
            TreeGrid grid = ((TreeGrid)sender);
            // Select-all toggling is offered only while the grid shows at least one row.
            e.CanExecute = grid.VisibleRowCount > 0;
        }

        private void ToggleSelectAllExecuted(object sender, System.Windows.Input.ExecutedRoutedEventArgs e) {
            TreeGrid grid = (TreeGrid)sender;
            if (this.IsAllSelected) {
                grid.UnselectAll();
            } else {
                grid.SelectAll();
            }
        }

        private void Tree_CopyToDataObject(object sender, CopyToDataObjectArgs e) {
            try {
                // Only step view models are copied; any selected section or properties node is
                // skipped by OfType. Each step's model is serialized to JSON, and failures are
                // shown as warnings.
                var steps = this.SelectedSteps.OfType<PackageStepViewModel>()
                    .Select(item => item.Model.ToTransfer().ToJson()).ToList();
                e.DataObject.SetData(_stepClipboardName, steps);

                //In this case it really is most appropriate to use the app of the sender, as we need to
                // run this in the current process - not the case of the window which might use a
                // different application which makes for a cross process command execution.
                QuabeNix.Application.ApplicationExtensions.UpdateCommands(System.Windows.Application.Current);
            } catch (Exception ex) {
                Prompt.Warning(ex);
            }
        }

        /// <summary>
        ///     Shows a node when the filter is off or when its title or a child's title contains the filter text
        /// </summary>
        private void Tree_CustomNodeFilter(object sender, [NotNull] TreeListNodeFilterEventArgs e) {
            // With filtering off or an empty filter string, every node is shown. Handled set to
            // true makes the grid use e.Visible as decided here.
            if (!this.Tree.DataControl.IsFilterEnabled || this.Tree.DataControl.FilterString.IsEmpty()){
                e.Visible = true;
            } else {
                e.Visible = this.MatchesFilter(e.Node.Content as PackageEditorTreeNodeBase);
            }
            e.Handled = true;
        }

        /// <summary>
        /// Paste_Execute's result becomes Handled, so a failed paste leaves the event unhandled.
        /// </summary>
        private void Tree_PasteFromClipboard(object sender, PastingFromClipboardEventArgs e) {
            if (!this.Paste_CanExecute()) {
                return;
            }
            e.Handled = this.Paste_Execute();
        }

        private void TreeGrid_OnCanCopy(object sender, System.Windows.Input.CanExecuteRoutedEventArgs e) {
            // Copy needs at least one selected row, and every selected row must be a step node.
            e.CanExecute = this._selectedNodes.Any() && this._selectedNodes.All(item => item is PackageEditorTreeNode);
        }

        private void UpdateSelectedSteps() {
            var nodes = this._selectedNodes.OfType<PackageEditorTreeNodeBase>().ToList();
            // Raises SelectionChanged after each rebuild, including after step IsEnabled changes.
            this._selectedSteps.ResetWith(nodes.Select(node => node.ViewModel));
            this.SelectionChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Saves the 1-based index of the selected step, or 0 when no step is selected, and the
        /// expansion of the main section. Pre and post expansion is saved only for auto-download
        /// packages. A section without a row is saved as expanded. Exceptions are only logged.
        /// </summary>
        private void UserControl_Unloaded(object sender, RoutedEventArgs e) {
            try {
                using (UISettings settings = this.Settings()) {
                    int index = 0;
                    if (this.SelectedStep != null) {
                        index = this.Package.NotNull().Steps.IndexOf(this.SelectedStep) + 1;
                    }

                    settings.WriteInt("Last Selected Index", index);
                    settings.WriteBoolean(_stepExpandedKey, this.Tree.GetNodeByContent(this._stepNode)?.IsExpanded ?? true);
                    if (this.Package.NotNull().IsAutoDownload) {
                        settings.WriteBoolean(_preStepExpandedKey, this.Tree.GetNodeByContent(this._preStepNode)?.IsExpanded ?? true);
                        settings.WriteBoolean(_postStepExpandedKey, this.Tree.GetNodeByContent(this._postStepNode)?.IsExpanded ?? true);
                    }
                }
            } catch (Exception ex) {
                Diagnostics.Log.Current.Debug(ex);
            }
        }

        /// <summary>
        /// Before or after a row means the row's parent is the real target. The move is refused
        /// without modify permission, when the target is itself being dragged, when dropping into
        /// the section the nodes are already in, when the target lies inside a dragged node, or
        /// when any node's CanMoveTo refuses.
        /// </summary>
        private bool CanMoveNodesToTarget(PackageEditorTreeNodeBase targetNode, DropTargetType position) {
            if (targetNode is not null && position.IsOneOf(DropTargetType.InsertRowsBefore, DropTargetType.InsertRowsAfter)) {
                targetNode = targetNode.ParentNode;
            }
            if (this.Package?.RBACManager?.HasPermissionToModify is not true) {
                return false;
            }
            if (targetNode is not null && this._selectedNodes.Contains(targetNode)) {
                return false;
            }
            List<PackageEditorTreeNodeBase> draggingNodes = this._selectedNodes.OfType<PackageEditorTreeNodeBase>().ToList();
            if (position == DropTargetType.InsertRowsIntoNode && draggingNodes.Any(item => ReferenceEquals(item.ParentNode, targetNode))) {
                return false;
            }
            if (targetNode != null && draggingNodes.Any(item => this.IsWithin(targetNode, item))) {
                return false;
            }
            if (!draggingNodes.All(item => item.CanMoveTo(targetNode))) {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Disallows the drop unless every check passes, and only drags that start in this same
        /// tree are considered. The checks match CanMoveNodesToTarget, except that CanMoveTo is
        /// checked on the grid's dragging rows.
        /// </summary>
        private void DragDropManager_OnDragOver(object sender, TreeListDragOverEventArgs e) {
            e.Handled = true;
            e.AllowDrop = false;
            PackageEditorTreeNodeBase targetNode =
                e.Manager.GetObject(this.Tree.GetNodeByRowHandle(e.HitInfo.RowHandle)) as PackageEditorTreeNodeBase;
            DropTargetType targetPosition = e.Manager.ViewInfo.DropTargetType;
            if (e.Manager == e.SourceManager) {
                if (targetNode != null && targetPosition.IsOneOf(DropTargetType.InsertRowsAfter, DropTargetType.InsertRowsBefore)) {
                    // Rows can't be inserted before or after the top-level section or properties
                    // rows.
                    if (targetNode is PackageEditorTreeSectionNode or PackageEditorTreePropertiesNode) {
                        return;
                    }
                    targetNode = targetNode.ParentNode;
                }
                var draggingNodes = this._selectedNodes.OfType<PackageEditorTreeNodeBase>().ToList();
                if (targetNode != null && draggingNodes.Contains(targetNode)) {
                    return;
                }
                if (targetPosition == DropTargetType.InsertRowsIntoNode && draggingNodes.Any(item => item.ParentNode == targetNode)) {
                    // dropping into a node means the target is a section node
                    return;
                }
                if (targetNode != null && draggingNodes.Any(item => this.IsWithin(targetNode, item))) {
                    return;
                }
                if (e.Manager.ViewInfo.DraggingRows.Cast<TreeListNode>().Select(item => (PackageEditorTreeNodeBase)item.Content).All(item => item.CanMoveTo(targetNode))) {
                    e.AllowDrop = true;
                }
            }
        }

        /// <summary>
        /// Handles drops within this same tree. It collects the dragged step nodes, finds the
        /// target section, changes the steps' pre and post flags and moves them in
        /// Definition.Steps. Then it expands the target row and selects the moved steps. Errors are
        /// shown as warnings.
        /// </summary>
        private void DragDropManager_OnDrop(object sender, TreeListDropEventArgs e) {
            try {
                Prompt.ShowWaitPointer();
                e.Handled = true;

                object target = e.TargetNode?.Content;
                PackageEditorTreeNode targetLeaf = target as PackageEditorTreeNode;
                // The new parent is the target leaf's section, or the target itself when it is a
                // section. Dropping on the properties node or on no row gives null.
                PackageEditorTreeSectionNode newParentNode = (targetLeaf != null ? targetLeaf.ParentNode : target) as PackageEditorTreeSectionNode;
                DropTargetType targetPosition = e.DropTargetType;
                if (e.Manager == e.SourceManager) {
                    List<PackageEditorTreeNode> movingNodes = new List<PackageEditorTreeNode>();
                    List<PackageEditorTreeNodeBase> sourceNodes =
                        e.SourceManager.DraggingRows.OfType<TreeListNode>().Select(item => item.Content)
                            .Cast<PackageEditorTreeNodeBase>().ToList();
                    foreach (PackageEditorTreeNodeBase sourceNode in sourceNodes) {
                        var sourceTreeNode = this.Tree.GetNodeByContent(sourceNode);
                        // Only step nodes are moved, and a node whose ancestor is also being
                        // dragged is skipped so it moves with that ancestor.
                        if (sourceTreeNode != null && sourceTreeNode.Content is PackageEditorTreeNode nodeItem &&
                            !sourceNodes.Any(item => item.GetAllChildren().Contains(nodeItem))) {
                            movingNodes.Add(nodeItem);
                        }
                    }

                    if (targetLeaf != null && targetPosition.IsOneOf(DropTargetType.InsertRowsBefore, DropTargetType.InsertRowsAfter)) {
                        var nodeItem = this.Tree.GetNodeByContent(targetLeaf.ParentNode);
                        if (nodeItem != null) {
                            newParentNode = nodeItem.Content as PackageEditorTreeSectionNode;
                        }
                    }
                    else if (targetLeaf == null && targetPosition == DropTargetType.DataArea) {
                        // Move nodes after the last child
                        newParentNode = this.ItemsSource.OfType<PackageEditorTreeSectionNode>().LastOrDefault();
                        // On empty space, the drop goes after the last step of the last section.
                        // If that section is empty, there is no leaf and the position becomes
                        // into-node, handled by the section branches below.
                        targetLeaf = newParentNode?.Children.LastOrDefault() as PackageEditorTreeNode;
                        targetPosition = targetLeaf == null ? DropTargetType.InsertRowsIntoNode : DropTargetType.InsertRowsAfter;
                    }

                    if (targetLeaf != null) {
                        var insertViewModel = targetLeaf.ViewModel;
                        // Example: with steps [A,B,C,D], dropping A after C makes D the anchor.
                        // A's old index is 0 and D's index is 3, lowered to 2, so Move(0,2) gives
                        // [B,C,A,D].
                        if (targetPosition == DropTargetType.InsertRowsAfter || targetPosition == DropTargetType.InsertRowsIntoNode) {// this is just a quirk of Insert and Move working differently; we need to work around it.
                            int index = this.Package.NotNull().Definition.Steps.IndexOf(insertViewModel) + 1;
                            insertViewModel = index < this.Package.NotNull().Definition.Steps.Count ? this.Package.NotNull().Definition.Steps[index] : null;
                        }

                        // Nodes are moved in Sequence order, and the index is recomputed for each
                        // one because earlier moves shift positions. Continuing the example,
                        // moving A and B after C gives [B,C,A,D] and then [C,A,B,D], keeping A
                        // before B.
                        movingNodes.OrderBy(node => node.ViewModel.Sequence).ForEach(node => {
                            int oldIndex = this.Package.NotNull().Definition.Steps.IndexOf(node.ViewModel);
                            int index = insertViewModel == null ? this.Package.NotNull().Definition.Steps.Count : this.Package.NotNull().Definition.Steps.IndexOf(insertViewModel);
                            // move down; account for node being moved...
                            if (index > oldIndex) {
                                index--;
                            }
                            // Flags change only in auto-download packages: post for the post
                            // section, and pre for the pre section or when no section was found.
                            // In normal packages both flags become false.
                            node.ViewModel.IsPostStep = ReferenceEquals(newParentNode, this._postStepNode) && this.Package.NotNull().IsAutoDownload;
                            node.ViewModel.IsPreStep = (ReferenceEquals(newParentNode, this._preStepNode) || newParentNode == null) && this.Package.NotNull().IsAutoDownload;
                            if (oldIndex != index) {
                                this.Package.NotNull().Definition.Steps.Move(oldIndex, index);
                            }
                            else {
                                this.Package.NotNull().Definition.Steps.Remove(node.ViewModel);
                                this.Package.NotNull().Definition.Steps.Insert(index, node.ViewModel);
                            }
                        });
                        //now refresh the titles of the nodes that were not moved
                        if (newParentNode is not null) {
                            newParentNode.Children.Where(item => !movingNodes.Contains(item)).ForEach(item => item.TitleDisplayUpdated());
                        }
                    }
                    else if (ReferenceEquals(newParentNode, this._preStepNode)) {
                        // A drop on the pre section moves each node to index 0 in descending
                        // Sequence order. For example, A (sequence 2) and B (sequence 5) end as
                        // [A,B,...], keeping their order.
                        movingNodes.OrderByDescending(node => node.ViewModel.Sequence).ForEach(node => {
                            node.ViewModel.IsPostStep = false;
                            node.ViewModel.IsPreStep = this.Package.NotNull().IsAutoDownload;
                            int oldIndex = this.Package.NotNull().Definition.Steps.IndexOf(node.ViewModel);
                            if (oldIndex != 0) {
                                this.Package.NotNull().Definition.Steps.Move(oldIndex, 0);
                            }
                            else {
                                this.Package.NotNull().Definition.Steps.Remove(node.ViewModel);
                                this.Package.NotNull().Definition.Steps.Insert(0, node.ViewModel);
                            }
                        });
                    }
                    else if (ReferenceEquals(newParentNode, this._postStepNode)) {
                        // Every node is moved to the same index: the pre-step count, counted
                        // before any flag changes, minus one and at least 0. For example, three
                        // pre steps give index 2.
                        int lastIndex = Math.Max(0,
                            this.Package.NotNull().Definition.Steps.Count(item => item.IsPreStep) - 1);
                        movingNodes.ForEach(node => {
                            node.ViewModel.IsPostStep = this.Package.NotNull().IsAutoDownload;
                            node.ViewModel.IsPreStep = false;
                            int oldIndex = this.Package.NotNull().Definition.Steps.IndexOf(node.ViewModel);
                            if (oldIndex != lastIndex) {
                                this.Package.NotNull().Definition.Steps.Move(oldIndex, lastIndex);
                            }
                            else {
                                this.Package.NotNull().Definition.Steps.Remove(node.ViewModel);
                                this.Package.NotNull().Definition.Steps.Insert(lastIndex, node.ViewModel);
                            }
                        });
                    }

                    if (e.TargetNode is not null) {
                        e.TargetNode.IsExpanded = true;
                    }
                    // The moves and flag changes restart the debounced refresh, so SelectItems
                    // keeps the steps pending when their nodes have not been regrouped yet.
                    this.SelectItems(movingNodes.Select(item => item.ViewModel));
                }
            } catch (Exception ex) {
                Prompt.Warning(ex);
            }
        }

        private void DragDropManager_OnStartDrag(object sender, TreeListStartDragEventArgs e) {
            var draggingNodes = this._selectedNodes.OfType<PackageEditorTreeNodeBase>().ToList();
            // Dragging needs modify permission, and each node's CanDrag must accept the whole
            // dragged group.
            e.CanDrag = this.Package?.RBACManager?.HasPermissionToModify is true && draggingNodes.All(item => item.CanDrag(draggingNodes));
        }

        private void StepEditor_OnContentChanged(object sender, DependencyPropertyChangedEventArgs e) {
            // Asks DetailsPanel to reset its automation peer whenever the editor content shown in
            // StepEditor is replaced.
            this.DetailsPanel.BeginResetAutomationPeer();
        }
    }
}
