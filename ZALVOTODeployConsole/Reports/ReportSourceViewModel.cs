namespace QuabeNix.ZALVOTODeploy.Reports
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using QuabeNix.Output;
    using QuabeNix.Reports.DevEx;

    /// <summary>
    /// A report that builds itself when asked, so that it reads its items as they are then.
    /// </summary>
    public abstract class ReportSource
    {
        protected ReportSource([NotNull] Func<AAXtraReportBase> createReport)
        {
            _createReport = createReport;
        }

        [NotNull]
        public abstract string Name { get; }

        /// <summary>
        /// A new report, with the settings of the definition or with the defaults when there is none.
        /// </summary>
        [NotNull]
        public AAXtraReportBase CreateReport([CanBeNull] IPrintSourceDefinition definition)
        {
            var report = NewReport(definition);
            if (report is IPrintSourceDefinitionUser user)
            {
                user.UseDefinition(definition);
            }
            else
            {
                report.UseDefinition(definition);
            }

            return report;
        }

        /// <summary>
        /// The report to build for the definition, before its settings are applied.
        /// </summary>
        [NotNull]
        protected virtual AAXtraReportBase NewReport([CanBeNull] IPrintSourceDefinition definition) => _createReport();

        [NotNull]
        private readonly Func<AAXtraReportBase> _createReport;
    }

    /// <summary>
    /// A report of some items, as they were when the source was made.
    /// </summary>
    public abstract class ReportSource<TItem> : ReportSource
        where TItem : class
    {
        protected ReportSource([NotNull] Func<AAXtraReportBase> createReport, [NotNull] IEnumerable<TItem> items)
            : base(createReport)
        {
            Items = items.Where(item => item != null).ToList();
        }

        [NotNull]
        protected IReadOnlyList<TItem> Items { get; }

        /// <summary>
        /// The report's name: the one item's, by its id, or the count of the items.
        /// </summary>
        [NotNull]
        protected string GetName([NotNull] string oneFormat, [NotNull] Func<TItem, object> getId, [NotNull] string manyFormat)
        {
            return Items.Count == 1 ? oneFormat.FormatWith(getId(Items[0])) : manyFormat.FormatWith(Items.Count);
        }
    }

    /// <summary>
    /// A report that a list or page offers to print. Printing builds the report and hands it to DevExpress,
    /// which makes its document; the report is kept until the next print or until this is disposed of.
    /// </summary>
    public abstract class ReportSourceViewModel<TSource> : IPrintSource, IDisposable
        where TSource : ReportSource
    {
        protected ReportSourceViewModel([NotNull] IPrintSourceProviderBase provider, [NotNull] TSource source)
        {
            Provider = provider;
            Source = source;
        }

        /// <summary>
        /// The list or page whose items the report is of.
        /// </summary>
        [NotNull]
        public IPrintSourceProviderBase Provider { get; }

        [NotNull]
        public TSource Source { get; }

        public string Name => Source.Name;

        /// <summary>
        /// The report the last print built, none before the first or once disposed of.
        /// </summary>
        [CanBeNull]
        public AAXtraReportBase Report { get; private set; }

        /// <summary>
        /// Builds the report and its document, unless this is disposed of or the provider has nothing to print.
        /// </summary>
        public void Print(IPrintSourceDefinition definition)
        {
            lock (_lock)
            {
                if (_isDisposed || !Provider.CanPrint)
                {
                    return;
                }

                Report?.Dispose();
                Report = Source.CreateReport(definition);
                Report.CreateDocument(false);
            }
        }

        public void Dispose()
        {
            lock (_lock)
            {
                _isDisposed = true;
                Report?.Dispose();
                Report = null;
            }
        }

        private readonly object _lock = new object();
        private bool _isDisposed;
    }
}
