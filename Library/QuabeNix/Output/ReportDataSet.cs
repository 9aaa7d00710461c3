namespace QuabeNix.Output
{
    using System.Data;

    /// <summary>
    /// The data a report prints: its tables, and the relations that name the rows under a row. Reset empties it.
    /// </summary>
    public class ReportDataSet : DataSet
    {
    }

    /// <summary>
    /// Tells that a report's data set has loaded its data.
    /// </summary>
    public sealed class LoadingCompletedEventArgs : System.EventArgs
    {
    }

    /// <summary>
    /// A report that takes the settings of a print definition.
    /// </summary>
    public interface IPrintSourceDefinitionUser
    {
        void UseDefinition([CanBeNull] IPrintSourceDefinition definition);
    }
}
