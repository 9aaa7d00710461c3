namespace QuabeNix.ZALVOTODeploy.Preferences
{
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Windows.Input;
    using QuabeNix.Containers;
    using QuabeNix.Controls;

    /// <summary>
    /// The target filters, as the preferences window shows them (a new one each time): the computers that deployments may reach.
    /// </summary>
    public sealed class TargetFiltersSettingsViewModel
    {
        [NotNull]
        private readonly FilterList _inclusions = new FilterList(true, FilterSettings.Inclusions);

        [NotNull]
        private readonly FilterList _exclusions = new FilterList(false, FilterSettings.Exclusions);

        /// <summary>
        /// Published with the filter just added, for the list that shows it.
        /// </summary>
        [NotNull]
        public NotifyPublisher<TargetFilterViewModel> RefreshFilters { get; } = new NotifyPublisher<TargetFilterViewModel>();

        [NotNull]
        public INotifyListView<TargetFilterViewModel> Inclusions => _inclusions;

        [NotNull]
        public INotifyListView<TargetFilterViewModel> Exclusions => _exclusions;

        /// <summary>
        /// Saves the new filter that the parameter holds.
        /// </summary>
        [NotNull]
        public ICommand AddFilter => new RelayCommand<TargetFilterViewModel>(Add);

        private void Add([NotNull] TargetFilterViewModel filter)
        {
            if (filter.Filter.IsEmpty())
            {
                return;
            }

            FilterSettings.Add(new TargetFilter(filter.Filter), !filter.IsInclude);
            var added = new TargetFilterViewModel { Filter = filter.Filter, IsInclude = filter.IsInclude };
            (filter.IsInclude ? _inclusions : _exclusions).Add(added);
            RefreshFilters.Publish(added);
        }

        /// <summary>
        /// Deletes the filters that the parameter holds (the selected ones of a list).
        /// </summary>
        [NotNull]
        public ICommand RemoveFilters => new RelayCommand<IEnumerable<TargetFilterViewModel>>(Remove);

        private void Remove([NotNull] IEnumerable<TargetFilterViewModel> filters)
        {
            foreach (var filter in filters.ToList())
            {
                FilterSettings.Remove(new TargetFilter(filter.Filter), !filter.IsInclude);
                (filter.IsInclude ? _inclusions : _exclusions).Remove(filter);
            }
        }

        private sealed class FilterList : ObservableCollection<TargetFilterViewModel>, INotifyListView<TargetFilterViewModel>
        {
            public FilterList(bool isInclude, [NotNull] IEnumerable<TargetFilter> filters)
                : base(filters.Select(filter => new TargetFilterViewModel { Filter = filter.Pattern, IsInclude = isInclude }))
            {
            }
        }
    }

    /// <summary>
    /// A target filter: a wildcard pattern of computer names or addresses, to include or to exclude.
    /// </summary>
    public sealed class TargetFilterViewModel : NotifyObject
    {
        private string _filter = string.Empty;
        private bool _isInclude;

        [NotNull]
        public string Filter
        {
            get { return _filter; }
            set { SetField(ref _filter, value ?? string.Empty); }
        }

        public bool IsInclude
        {
            get { return _isInclude; }
            set { SetField(ref _isInclude, value); }
        }

        public override string ToString() => Filter;
    }
}
