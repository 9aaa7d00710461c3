namespace QuabeNix.Data
{
    /// <summary>
    /// Something the user exports to a file that another installation imports, such as a package of the tree.
    /// </summary>
    public interface IExportable : ITransferable
    {
    }
}
