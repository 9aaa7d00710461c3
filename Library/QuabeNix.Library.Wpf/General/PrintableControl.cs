namespace QuabeNix.General
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows;
    using QuabeNix.Controls;
    using QuabeNix.Output;

    /// <summary>
    /// The base of the controls that print what they show. By default a control prints what its printable children
    /// print; a control that prints a report of its own gives its own print sources.
    /// </summary>
    public class PrintableControl : AAUserControl, IReportSourceProvider, IDisposable
    {
        public PrintableControl()
        {
            Loaded += (sender, e) =>
            {
                IsAlreadyLoaded = _wasLoaded;
                _wasLoaded = true;
            };
        }

        /// <summary>
        /// How the printed copy of a control takes its content.
        /// </summary>
        [Flags]
        public enum BindingFlags
        {
            /// <summary>
            /// Cells are printed through the templates that show them.
            /// </summary>
            ApplyTemplate = 1,

            /// <summary>
            /// Cells are printed as the text they show.
            /// </summary>
            EvaluateText = 2,

            /// <summary>
            /// Rows are printed from their view-models.
            /// </summary>
            ViewModel = 4,

            /// <summary>
            /// Columns too wide for the page are wrapped onto further pages.
            /// </summary>
            WrapColumns = 8,
        }

        /// <summary>
        /// No print sources.
        /// </summary>
        [NotNull]
        public static IEnumerable<IPrintSource> EmptyPrintSources { get; } = new IPrintSource[0];

        public virtual bool CanPrint => PrintableChildren.OfType<IPrintSourceProviderBase>().Any(item => item.CanPrint);

        [NotNull]
        public virtual IEnumerable<IPrintSource> PrintSources => PrintableChildren.OfType<IPrintSourceProviderBase>().SelectMany(item => item.PrintSources).ToList();

        IEnumerable<IReportSourceProvider> IReportSourceProvider.ChildProviders => PrintableChildren.OfType<IReportSourceProvider>().ToList();

        /// <summary>
        /// How the printed copy of the control takes its content.
        /// </summary>
        protected virtual BindingFlags BindingOptions => default(BindingFlags);

        /// <summary>
        /// The children whose content the control prints.
        /// </summary>
        [NotNull]
        protected virtual IEnumerable<DependencyObject> PrintableChildren => Enumerable.Empty<DependencyObject>();

        /// <summary>
        /// Whether the control had been loaded before the Loaded event that is being handled.
        /// </summary>
        protected bool IsAlreadyLoaded { get; private set; }

        void IPrintSourceProviderBase.InvalidatePrintSource()
        {
            InvalidatePrintSource();
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
        }

        /// <summary>
        /// Drops the print sources, so that they are made again from what is shown now.
        /// </summary>
        protected virtual void InvalidatePrintSource()
        {
            PrintableChildren.OfType<IPrintSourceProviderBase>().ForEach(item => item.InvalidatePrintSource());
        }

        private bool _wasLoaded;
    }
}
