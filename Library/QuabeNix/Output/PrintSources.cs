namespace QuabeNix.Output
{
    using System.Collections.Generic;

    /// <summary>
    /// Something the console can print, such as a report of the rows selected in a list.
    /// </summary>
    public interface IPrintSource
    {
        /// <summary>
        /// What is printed, as the user sees it.
        /// </summary>
        [NotNull]
        string Name { get; }

        /// <summary>
        /// Builds the printout with the settings of the definition, or with the defaults when there is none, and prints it.
        /// </summary>
        void Print([CanBeNull] IPrintSourceDefinition definition);
    }

    /// <summary>
    /// A page or control that has something to print.
    /// </summary>
    public interface IPrintSourceProviderBase
    {
        bool CanPrint { get; }

        [NotNull]
        IEnumerable<IPrintSource> PrintSources { get; }

        /// <summary>
        /// Drops the print sources, so that they are made again from what is shown now.
        /// </summary>
        void InvalidatePrintSource();
    }

    /// <summary>
    /// A page or control that prints reports, and holds others that do.
    /// </summary>
    public interface IReportSourceProvider : IPrintSourceProviderBase
    {
        [NotNull]
        IEnumerable<IReportSourceProvider> ChildProviders { get; }
    }

    /// <summary>
    /// The user's settings of a printout: its name and the texts above and below each page.
    /// </summary>
    public interface IPrintSourceDefinition
    {
        [CanBeNull]
        string Name { get; }

        [CanBeNull]
        string HeaderText { get; }

        [CanBeNull]
        string FooterText { get; }
    }
}
