namespace QuabeNix.ZALVOTODeploy.Deployments
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows.Input;
    using DevExpress.Xpf.Data;
    using QuabeNix.Data;

    /// <summary>
    /// The finished deployments, a page at a time, read from the database as the grid's source asks for them
    /// through FetchPageCommand, newest first and narrowed by the filter.
    /// </summary>
    public sealed class DeploymentHistoryPagingViewModel : NotifyObject
    {
        private int _pageIndex;
        private int _totalCount;
        private DeploymentHistoryFilter _listFilter;

        public DeploymentHistoryPagingViewModel()
        {
            FetchPageCommand = new Command(parameter => Fetch((FetchPageAsyncArgs)parameter));
        }

        [NotNull]
        public ICommand FetchPageCommand { get; }

        /// <summary>
        /// The grid's summaries and lists of values, which the history grid does not show.
        /// </summary>
        [CanBeNull]
        public ICommand GetTotalSummariesCommand => null;

        [CanBeNull]
        public ICommand GetUniqueValuesCommand => null;

        /// <summary>
        /// Set by the list that shows the pages: fetches the current page again.
        /// </summary>
        [CanBeNull]
        public Action RequestSourceRefresh { get; set; }

        /// <summary>
        /// Set by the list: fetches the first page again, or only counts when another page is shown.
        /// </summary>
        [CanBeNull]
        public Action RequestLiveRefresh { get; set; }

        /// <summary>
        /// Set by the list: clears its column filters and sorts by id, and says whether that changed anything.
        /// </summary>
        [CanBeNull]
        public Func<bool> RequestResetColumnFiltersAndSort { get; set; }

        /// <summary>
        /// Set by the list: called when a page has been read.
        /// </summary>
        [CanBeNull]
        public Action ServerPageFetched { get; set; }

        /// <summary>
        /// The filter of the pager's box: the deployments whose package name holds the text.
        /// </summary>
        [CanBeNull]
        public DeploymentHistoryFilter Filter { get; set; }

        public int PageSize { get; set; } = 200;

        public int PageIndex
        {
            get => _pageIndex;
            set
            {
                if (SetField(ref _pageIndex, Math.Max(0, Math.Min(value, PageCount - 1))))
                {
                    Refresh();
                }
            }
        }

        public int TotalCount
        {
            get => _totalCount;
            private set
            {
                if (SetField(ref _totalCount, value))
                {
                    NotifyPropertyChanged(nameof(PageCount));
                }
            }
        }

        public int PageCount => Math.Max(1, (TotalCount + PageSize - 1) / PageSize);

        [NotNull]
        public IReadOnlyList<DeploymentViewModel> CurrentServerPageItems { get; private set; } = new List<DeploymentViewModel>();

        public void Refresh() => RequestSourceRefresh?.Invoke();

        /// <summary>
        /// Shows the deployments that have finished since: the first page again, or a new count on another page.
        /// </summary>
        public void LiveUpdate() => RequestLiveRefresh?.Invoke();

        public void RefreshCountOnly() => TotalCount = Query("select count(*) as Count", string.Empty, GetFilters()).Single().Get<int>("Count");

        /// <summary>
        /// Filters by the text of the pager's box, the package name, from the first page.
        /// </summary>
        public void FilterByPackageName([CanBeNull] string text)
        {
            Filter = text.IsEmpty() ? null : new DeploymentHistoryFilter { PackageNameLike = text };
            _pageIndex = 0;
            NotifyPropertyChanged(nameof(PageIndex));
            Refresh();
        }

        /// <summary>
        /// Forgets the list that showed the pages.
        /// </summary>
        public void Release()
        {
            CurrentServerPageItems = new List<DeploymentViewModel>();
        }

        private void Fetch([NotNull] FetchPageAsyncArgs args)
        {
            _listFilter = args.Filter as DeploymentHistoryFilter;
            var filters = GetFilters();
            TotalCount = Query("select count(*) as Count", string.Empty, filters).Single().Get<int>("Count");
            var ids = Query("select d.DeploymentId", " order by d.DeploymentId desc limit " + args.Take + " offset " + (args.Skip + PageIndex * args.Take), filters)
                .Select(row => new DeploymentId(row.Get<int>("DeploymentId")))
                .ToList();
            CurrentServerPageItems = ids.Select(DeploymentViewModel.Get).Where(item => item != null).ToList();
            args.Result = CurrentServerPageItems.Cast<object>().ToArray();
            ServerPageFetched?.Invoke();
        }

        /// <summary>
        /// The list's filter, from its columns, and the pager's box.
        /// </summary>
        [NotNull]
        private DeploymentHistoryFilter[] GetFilters() => new[] { _listFilter, Filter }.Where(item => item != null).ToArray();

        /// <summary>
        /// Queries the finished deployments that the filters keep: their status, package, folder, dates and counts.
        /// </summary>
        [NotNull]
        private static List<Dictionary<string, object>> Query([NotNull] string select, [NotNull] string tail, [NotNull] params DeploymentHistoryFilter[] filters)
        {
            var where = new List<string> { "d.Status = 'Finished'" };
            var args = new List<object>();
            string Arg(object value)
            {
                args.Add(value);
                return "@" + (args.Count - 1);
            }

            string In(IEnumerable<string> values) => "(" + string.Join(", ", values.Select(Arg)) + ")";
            var name = "substr(d.PackagePath, length(rtrim(d.PackagePath, replace(d.PackagePath, '\\', ''))) + 1)";
            var folder = "rtrim(rtrim(d.PackagePath, replace(d.PackagePath, '\\', '')), '\\')";
            foreach (var filter in filters)
            {
                if (filter.Statuses.Any())
                {
                    where.Add("d.Status in " + In(filter.Statuses));
                }

                if (filter.PackageNamesIn.Any())
                {
                    where.Add(name + " in " + In(filter.PackageNamesIn));
                }

                if (filter.PackageNameLike.IsNotEmpty())
                {
                    where.Add(name + " like " + Arg("%" + filter.PackageNameLike + "%"));
                }

                if (filter.FoldersIn.Any() || filter.FoldersIncludeBlanks)
                {
                    where.Add("(" + folder + " in " + In(filter.FoldersIn.DefaultIfEmpty(null)) + (filter.FoldersIncludeBlanks ? " or " + folder + " = ''" : string.Empty) + ")");
                }

                if (filter.FoldersExcludeBlanks)
                {
                    where.Add(folder + " != ''");
                }

                if (filter.CreatedFrom != null)
                {
                    where.Add("d.Created >= " + Arg(filter.CreatedFrom.Value.Date));
                }

                if (filter.CreatedTo != null)
                {
                    where.Add("d.Created < " + Arg(filter.CreatedTo.Value.Date.AddDays(1)));
                }

                var counts = new[]
                    {
                        Tuple.Create("count(*)", filter.TargetCountIn, filter.TargetCountMin, filter.TargetCountMax),
                        Tuple.Create("sum(c.Error is not null)", filter.FailedCountIn, filter.FailedCountMin, filter.FailedCountMax),
                        Tuple.Create("sum(c.Stage = 'Finished' and c.Error is null)", filter.SuccessfulCountIn, filter.SuccessfulCountMin, filter.SuccessfulCountMax),
                    };
                foreach (var count in counts)
                {
                    var value = "(select " + count.Item1 + " from DeploymentComputers c where c.DeploymentId = d.DeploymentId)";
                    if (count.Item2.Any())
                    {
                        where.Add(value + " in " + In(count.Item2));
                    }

                    if (count.Item3 != null)
                    {
                        where.Add(value + " >= " + Arg(count.Item3));
                    }

                    if (count.Item4 != null)
                    {
                        where.Add(value + " <= " + Arg(count.Item4));
                    }
                }
            }

            using (var database = Assert.NotNull(DatabaseManager.Current).NewDatabase(readOnly: true))
            {
                return database.Query(select + " from Deployments d where " + string.Join(" and ", where) + tail, args.ToArray());
            }
        }

        private sealed class Command : ICommand
        {
            [NotNull]
            private readonly Action<object> _execute;

            public Command([NotNull] Action<object> execute)
            {
                _execute = execute;
            }

            public event EventHandler CanExecuteChanged
            {
                add { }
                remove { }
            }

            public bool CanExecute(object parameter) => true;

            public void Execute(object parameter) => _execute(parameter);
        }
    }
}
