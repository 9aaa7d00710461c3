namespace QuabeNix.DevEx
{
    using System.Collections;
    using DevExpress.Xpf.Grid;

    public static class GridControlExtensions
    {
        /// <summary>
        /// The rows that the grid shows, in its order: those its filter lets through.
        /// </summary>
        [NotNull]
        public static IEnumerable GetVisibleRows([NotNull] this GridControl grid)
        {
            return grid.Items;
        }
    }
}
