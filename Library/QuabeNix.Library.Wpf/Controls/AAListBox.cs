namespace QuabeNix.Controls
{
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;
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

    /// <summary>
    /// The items of one type that an AAListBox has selected.
    /// </summary>
    public class AAListBoxSelectedObjects<T> : IAAListBoxSelectedObjects, IEnumerable<T>
    {
        [NotNull]
        private List<T> _items = new List<T>();

        public void Reset(IEnumerable items) => _items = items.OfType<T>().ToList();

        public IEnumerator<T> GetEnumerator() => _items.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
