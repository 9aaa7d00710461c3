// Stand-in for DevExpress, a commercial UI suite not available here. Holds only what the console's
// code names from DevExpress.Xpf.Data and DevExpress.Xpf.Data.Native. The stand-in source fetches one page
// through its FetchPageCommand when it is first read or fetched again; its page cache stays empty.

using System;
using System.Collections;
using System.Collections.Specialized;
using System.Windows.Input;

namespace DevExpress.Xpf.Data
{
    public enum PageNavigationMode
    {
        ArbitraryWithTotalPageCount
    }

    public abstract class VirtualSourceBase : IEnumerable, IDisposable
    {
        public void Dispose()
        {
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetRows();
        }

        protected abstract IEnumerator GetRows();
    }

    // What a source asks its FetchPageCommand for: the rows to skip and take, as the filter allows; the command
    // sets Result.
    public class FetchPageAsyncArgs
    {
        public int Skip { get; set; }

        public int Take { get; set; }

        public object Filter { get; set; }

        public object[] Result { get; set; }
    }

    public class PagedAsyncSource : VirtualSourceBase, INotifyCollectionChanged
    {
        private object[] _rows;

        public event NotifyCollectionChangedEventHandler CollectionChanged;

        public int PageSize { get; set; } = 200;

        public Type ElementType { get; set; }

        public void Fetch(object filter)
        {
            var args = new FetchPageAsyncArgs { Skip = PageIndex * PageSize, Take = PageSize, Filter = filter };
            FetchPageCommand?.Execute(args);
            _rows = args.Result ?? new object[0];
            CollectionChanged?.Invoke(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }

        protected override IEnumerator GetRows()
        {
            if (_rows == null)
            {
                Fetch(null);
            }

            return _rows.GetEnumerator();
        }

        public PageNavigationMode PageNavigationMode { get; set; }

        public ICommand FetchPageCommand { get; set; }

        public ICommand GetTotalSummariesCommand { get; set; }

        public ICommand GetUniqueValuesCommand { get; set; }

        public int PageIndex { get; set; }
    }
}

namespace DevExpress.Xpf.Data.Native
{
    public class PageCache
    {
        public int MaxPageIndex => -1;

        public bool ContainsPage(int pageIndex)
        {
            return false;
        }

        public bool IsPageLoading(int pageIndex)
        {
            return false;
        }

        public void RemovePage(int pageIndex)
        {
        }
    }
}
