namespace QuabeNix.Output
{
    using System.Data;

    /// <summary>
    /// The data a report prints: its tables, and the relations that name the rows under a row. Reset empties it.
    /// </summary>
    public class ReportDataSet : DataSet
    {
    }
}
