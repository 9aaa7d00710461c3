namespace QuabeNix.Reports.DevEx
{
    using System.Collections.Generic;
    using DevExpress.XtraReports.UI;

    /// <summary>
    /// Sorts pairs of table cells, a label with its field or a header with its detail, into those shown and those
    /// hidden, so that a report can lay out the rows of a table from the pairs shown.
    /// </summary>
    public sealed class XRTableCellVisibilityController
    {
        [NotNull]
        public List<KeyValuePair<XRTableCell, XRTableCell>> VisibleCells { get; } = new List<KeyValuePair<XRTableCell, XRTableCell>>();

        [NotNull]
        public List<KeyValuePair<XRTableCell, XRTableCell>> HiddenCells { get; } = new List<KeyValuePair<XRTableCell, XRTableCell>>();

        /// <summary>
        /// Shows or hides the pair of cells, and puts it last among the pairs shown or hidden.
        /// </summary>
        public void Control(bool visible, [NotNull] XRTableCell first, [NotNull] XRTableCell second)
        {
            first.Visible = visible;
            second.Visible = visible;
            (visible ? VisibleCells : HiddenCells).Add(new KeyValuePair<XRTableCell, XRTableCell>(first, second));
        }

        /// <summary>
        /// The two cells of the shown pair at the index, none past the last.
        /// </summary>
        [NotNull]
        public IEnumerable<XRTableCell> GetCells(int index)
        {
            if (index < 0 || index >= VisibleCells.Count)
            {
                return new XRTableCell[0];
            }

            return new[] { VisibleCells[index].Key, VisibleCells[index].Value };
        }
    }
}
