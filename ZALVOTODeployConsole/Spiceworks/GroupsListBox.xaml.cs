/*
 * A user control that lists Spiceworks groups in a grid, filled once at construction. The
 * ManualOverride setting decides whether the groups are read straight from the server or taken
 * from the local cache. A load failure is caught and stored in the Error dependency property
 * instead of escaping the constructor. Callers read the choice through SelectedGroups or
 * SelectedSpiceworksGroup and learn of changes through SelectionChanged, which fires whenever the
 * grid's current item moves. IsMultiselect switches the grid between row multi-select and no
 * multi-select.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using QuabeNix.Containers;
using QuabeNix.Controls;
using QuabeNix.Preferences;
using QuabeNix.ZALVOTODeploy.Integration;
using QuabeNix.Diagnostics;
using QuabeNix.Spiceworks;

namespace QuabeNix.ZALVOTODeploy.Spiceworks
{
    [PublicAPI]
    public sealed partial class GroupsListBox : AAUserControl
    {
        /// <summary>
        /// Defaults to true, and the grid's SelectionMode is set from it in OnPropertyChanged when
        /// its value changes.
        /// </summary>
        public static readonly DependencyProperty IsMultiselectProperty = DependencyProperty.Register("IsMultiselect", typeof(bool), typeof(GroupsListBox), new FrameworkPropertyMetadata(true));

        [NotNull]
        public static readonly DependencyProperty ErrorProperty = DependencyProperty.Register(nameof(Error), typeof(Error), typeof(GroupsListBox), new FrameworkPropertyMetadata(default(Error)));

        private readonly SpiceworksCacheViewModel _cache = new SpiceworksCacheViewModel(new SpiceworksCache());
        private NotifyCollection<SpiceworksGroupViewModel> _items = new NotifyCollection<SpiceworksGroupViewModel>();

        public GroupsListBox()
        {
            InitializeComponent();

            if (SpiceworksSettings.Current.ManualOverride)
            {
                // With manual override on, the groups come from the server, and each one is
                // wrapped in a new view model.
                try { _items.ResetWith(SpiceworksSettings.Current.Server.GetAllGroups().Select(item => new SpiceworksGroupViewModel(item))); }
                catch (Exception error) { Error = Error.Create(error); }
            }
            else
            {
                // Otherwise the cache's view models are used. On either path, an exception is kept
                // in Error so the control is still created and shown.
                try { _items.ResetWith(_cache.Groups); }
                catch (Exception error) { Error = Error.Create(error); }
            }

            List.ItemsSource = _items.SynchronizedView;
        }

        public Error Error
        {
            get => this.GetValue<Error>(ErrorProperty);
            set => SetValue(ErrorProperty, value);
        }

        public bool IsMultiselect
        {
            get => this.GetValue<bool>(IsMultiselectProperty);
            set => SetValue(IsMultiselectProperty, value);
        }

        /// <summary>
        /// Cast is deferred, so this reflects the grid's selection at the moment it is enumerated,
        /// not when the property was read.
        /// </summary>
        public IEnumerable<SpiceworksGroupViewModel> SelectedGroups => List.SelectedItems.Cast<SpiceworksGroupViewModel>();

        /// <summary>
        /// The as-cast gives null when nothing is selected or the current item is not a
        /// SpiceworksGroupViewModel.
        /// </summary>
        public SpiceworksGroupViewModel SelectedSpiceworksGroup => List.SelectedItem as SpiceworksGroupViewModel;

        private void List_CurrentItemChanged(object sender, DevExpress.Xpf.Grid.CurrentItemChangedEventArgs e) => OnSelectionChanged();

        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);

            if (e.Property == IsMultiselectProperty)
                List.SelectionMode = IsMultiselect ? DevExpress.Xpf.Grid.MultiSelectMode.Row : DevExpress.Xpf.Grid.MultiSelectMode.None;
        }

        /// <summary>
        /// Sends null event args, so handlers must read SelectedGroups or SelectedSpiceworksGroup
        /// to learn what changed.
        /// </summary>
        private void OnSelectionChanged() => SelectionChanged?.Invoke(this, null);

        public event EventHandler SelectionChanged;
    }
}
