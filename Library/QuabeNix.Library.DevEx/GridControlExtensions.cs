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

        /// <summary>
        /// Adds the rows to a grid's selected items.
        /// </summary>
        public static void AddItems([NotNull] this IList items, [NotNull] IEnumerable values)
        {
            foreach (var value in values)
            {
                items.Add(value);
            }
        }
    }
}
