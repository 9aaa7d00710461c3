namespace QuabeNix.DevEx
{
    /// <summary>
    /// A column of text.
    /// </summary>
    public class GridColumnText : TableGridColumn
    {
    }

    /// <summary>
    /// A column of version text.
    /// </summary>
    public class GridColumnVersionText : TableGridColumn
    {
    }

    /// <summary>
    /// A column of check marks.
    /// </summary>
    public class GridColumnBoolean : TableGridColumn
    {
    }
}
