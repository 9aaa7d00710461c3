namespace QuabeNix.Controls
{
    using System.Collections;
    using System.Windows.Controls;

    /// <summary>
    /// The selection that an AAListBox sets.
    /// </summary>
    public interface IAAListBoxSelectedObjects
    {
        void Reset([NotNull] IEnumerable items);
    }

    /// <summary>
    /// The programs' list box; SelectedObjects follows its selection.
    /// </summary>
    public class AAListBox : ListBox
    {
        [CanBeNull]
        public IAAListBoxSelectedObjects SelectedObjects { get; set; }

        protected override void OnSelectionChanged(SelectionChangedEventArgs e)
        {
            base.OnSelectionChanged(e);
            SelectedObjects?.Reset(SelectedItems);
        }
    }
}
