// Stand-in for DevExpress, a commercial UI suite not available here. Holds only what the console's
// code names from DevExpress.Xpf.Data and DevExpress.Xpf.Data.Native. The stand-in source fetches no
// pages: it yields no rows and its page cache stays empty.

using System;
using System.Collections;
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
            yield break;
        }
    }

    public class PagedAsyncSource : VirtualSourceBase
    {
        public Type ElementType { get; set; }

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
