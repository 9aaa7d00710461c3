namespace QuabeNix.Containers
{
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Collections.Specialized;
    using System.Linq;

    /// <summary>
    /// A list that publishes each change of its items through Changed.
    /// </summary>
    public interface INotifyList<T> : IList<T>, INotifyCollectionChanged
    {
        [NotNull]
        NotifyEvent<NotifyListChangedEventArgs<T>> Changed { get; }
    }

    public class NotifyList<T> : ObservableCollection<T>, INotifyList<T>
    {
        public NotifyEvent<NotifyListChangedEventArgs<T>> Changed { get; } = new NotifyEvent<NotifyListChangedEventArgs<T>>();

        /// <summary>
        /// The list's items as WPF's bindings show them.
        /// </summary>
        [NotNull]
        public IEnumerable<T> SynchronizedView => this;

        protected override void ClearItems()
        {
            var oldItems = this.ToList();
            base.ClearItems();
            Changed.Publish(this, new NotifyListChangedEventArgs<T>(new T[0], oldItems));
        }

        protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            base.OnCollectionChanged(e);
            if (e.Action != NotifyCollectionChangedAction.Reset)
            {
                Changed.Publish(this, new NotifyListChangedEventArgs<T>((e.NewItems ?? new T[0]).Cast<T>().ToList(), (e.OldItems ?? new T[0]).Cast<T>().ToList()));
            }
        }
    }
}
