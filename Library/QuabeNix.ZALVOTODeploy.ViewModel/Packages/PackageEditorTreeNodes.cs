namespace QuabeNix.ZALVOTODeploy.Packages
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.Linq;
    using QuabeNix.Containers;

    /// <summary>
    /// A row of the package editor's tree: the package's properties, a section of its steps, or a step. The rows of
    /// one level are in their SortOrder.
    /// </summary>
    public abstract class PackageEditorTreeNodeBase : NotifyObject, IComparable<PackageEditorTreeNodeBase>
    {
        [NotNull]
        public static readonly NotifyProperty TitleProperty = new NotifyProperty(nameof(Title));

        protected PackageEditorTreeNodeBase([NotNull] object viewModel)
        {
            ViewModel = viewModel;
        }

        public int SortOrder { get; set; }

        [NotNull]
        public abstract string Title { get; }

        [CanBeNull]
        public string Description { get; set; }

        /// <summary>
        /// What the row shows: the definition, the section's steps, or the step.
        /// </summary>
        [NotNull]
        public object ViewModel { get; }

        [CanBeNull]
        public PackageEditorTreeNodeBase ParentNode { get; internal set; }

        public virtual bool IsSection => false;

        [NotNull]
        public IEnumerable<PackageEditorTreeNodeBase> Children => ChildNodes;

        [NotNull]
        protected virtual IEnumerable<PackageEditorTreeNodeBase> ChildNodes => Enumerable.Empty<PackageEditorTreeNodeBase>();

        /// <summary>
        /// The rows under this one, at every level.
        /// </summary>
        [NotNull]
        public IEnumerable<PackageEditorTreeNodeBase> GetAllChildren() => Children.SelectMany(child => new[] { child }.Concat(child.GetAllChildren()));

        /// <summary>
        /// Whether the row may be dragged along with the others.
        /// </summary>
        public virtual bool CanDrag([NotNull] IEnumerable<PackageEditorTreeNodeBase> draggingNodes) => false;

        /// <summary>
        /// Whether the row may be moved into the target row (the tree's end without one).
        /// </summary>
        public virtual bool CanMoveTo([CanBeNull] PackageEditorTreeNodeBase target) => false;

        /// <summary>
        /// Has the tree show the title again.
        /// </summary>
        public void TitleDisplayUpdated() => NotifyPropertyChanged(TitleProperty.Name);

        public int CompareTo([CanBeNull] PackageEditorTreeNodeBase other) => other == null ? 1 : SortOrder.CompareTo(other.SortOrder);
    }

    /// <summary>
    /// The row of the package's properties, which the details editor shows.
    /// </summary>
    public sealed class PackageEditorTreePropertiesNode : PackageEditorTreeNodeBase
    {
        public PackageEditorTreePropertiesNode([NotNull] PackageDefinitionViewModel definition)
            : base(definition)
        {
        }

        public override string Title => DeployAppStrings.Package_Editor_Properties;
    }

    /// <summary>
    /// A section of the package's steps; its rows are those of its steps, in their order.
    /// </summary>
    public sealed class PackageEditorTreeSectionNode : PackageEditorTreeNodeBase
    {
        [NotNull]
        private readonly string _title;

        [NotNull]
        private readonly NotifyList<PackageStepViewModel> _steps;

        public PackageEditorTreeSectionNode([NotNull] NotifyList<PackageStepViewModel> steps, [NotNull] string title, PackageStepSectionType stepSectionType)
            : base(steps)
        {
            _steps = steps;
            _title = title;
            StepSectionType = stepSectionType;
            _steps.CollectionChanged += (sender, e) => Refresh();
            Refresh();
        }

        public PackageStepSectionType StepSectionType { get; }

        public override string Title => _title;

        public override bool IsSection => true;

        [NotNull]
        public new ObservableCollection<PackageEditorTreeNode> Children { get; } = new ObservableCollection<PackageEditorTreeNode>();

        protected override IEnumerable<PackageEditorTreeNodeBase> ChildNodes => Children;

        /// <summary>
        /// Keeps a row for each step, in the steps' order, and has the rows show their numbers again.
        /// </summary>
        private void Refresh()
        {
            Children.RemoveWhere(node => !_steps.Contains(node.ViewModel));
            for (var index = 0; index < _steps.Count; index++)
            {
                var node = Children.FirstOrDefault(item => item.ViewModel == _steps[index]) ?? new PackageEditorTreeNode(_steps[index]) { ParentNode = this };
                var oldIndex = Children.IndexOf(node);
                if (oldIndex < 0)
                {
                    Children.Insert(index, node);
                }
                else if (oldIndex != index)
                {
                    Children.Move(oldIndex, index);
                }
            }

            Children.ForEach(node => node.TitleDisplayUpdated());
        }
    }

    /// <summary>
    /// The row of a step: its number in the package and its title.
    /// </summary>
    public sealed class PackageEditorTreeNode : PackageEditorTreeNodeBase
    {
        public PackageEditorTreeNode([NotNull] PackageStepViewModel step)
            : base(step)
        {
            step.PropertyChanged.Subscribe(StepChanged);
        }

        [NotNull]
        public new PackageStepViewModel ViewModel => (PackageStepViewModel)base.ViewModel;

        public override string Title => "{0}. {1}".FormatWith(ViewModel.Sequence, ViewModel.Title);

        public override bool CanDrag(IEnumerable<PackageEditorTreeNodeBase> draggingNodes) => draggingNodes.All(node => node is PackageEditorTreeNode);

        /// <summary>
        /// A step moves into a section, or to the end of the steps (an auto-download package's post-steps); not into or
        /// out of an auto-download package's library steps.
        /// </summary>
        public override bool CanMoveTo(PackageEditorTreeNodeBase target)
        {
            if (target != null && !(target is PackageEditorTreeSectionNode))
            {
                return false;
            }

            var intoLibrarySteps = target is PackageEditorTreeSectionNode section && section.StepSectionType == PackageStepSectionType.Main;
            var fromLibrarySteps = ViewModel.StepSectionType == PackageStepSectionType.Main;
            return ViewModel.Package?.IsAutoDownload != true || intoLibrarySteps == fromLibrarySteps;
        }

        private void StepChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.HasProperty(PackageStepViewModel.TitleProperty))
            {
                TitleDisplayUpdated();
            }
        }
    }
}
