namespace QuabeNix.Containers
{
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;

    /// <summary>
    /// A list that publishes the items each add, remove or clear changes through Changed, and shows its items to
    /// WPF's bindings through SynchronizedView.
    /// </summary>
    public class NotifyList<T> : ObservableCollection<T>
    {
        [NotNull]
        public NotifyEvent<NotifyListChangedEventArgs<T>> Changed { get; } = new NotifyEvent<NotifyListChangedEventArgs<T>>();

        [NotNull]
        public IEnumerable<T> SynchronizedView => this;

        protected override void InsertItem(int index, T item)
        {
            base.InsertItem(index, item);
            Changed.Publish(this, new NotifyListChangedEventArgs<T>(new[] { item }, new T[0]));
        }

        protected override void RemoveItem(int index)
        {
            var item = this[index];
            base.RemoveItem(index);
            Changed.Publish(this, new NotifyListChangedEventArgs<T>(new T[0], new[] { item }));
        }

        protected override void ClearItems()
        {
            var items = this.ToArray();
            base.ClearItems();
            Changed.Publish(this, new NotifyListChangedEventArgs<T>(new T[0], items));
        }
    }
}
