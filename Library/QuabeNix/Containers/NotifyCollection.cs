namespace QuabeNix.Containers
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Collections.Specialized;
    using System.Linq;

    /// <summary>
    /// The items a change added to a notify list and the ones it removed.
    /// </summary>
    public class NotifyCollectionChangedEventArgs<T> : EventArgs
    {
        public NotifyCollectionChangedEventArgs([NotNull] IList<T> newItems, [NotNull] IList<T> oldItems)
        {
            NewItems = newItems;
            OldItems = oldItems;
        }

        [NotNull]
        public IList<T> NewItems { get; }

        [NotNull]
        public IList<T> OldItems { get; }

        public bool HasNewItem => NewItems.Count > 0;

        public bool HasOldItem => OldItems.Count > 0;

        /// <summary>
        /// What the change did: added items, removed them, or both.
        /// </summary>
        public NotifyCollectionChange Change => HasOldItem ? (HasNewItem ? NotifyCollectionChange.Replace : NotifyCollectionChange.Remove) : NotifyCollectionChange.Add;
    }

    public enum NotifyCollectionChange
    {
        Add,
        Remove,
        Replace,
    }

    public sealed class NotifyListChangedEventArgs<T> : NotifyCollectionChangedEventArgs<T>
    {
        public NotifyListChangedEventArgs([NotNull] IList<T> newItems, [NotNull] IList<T> oldItems)
            : base(newItems, oldItems)
        {
        }
    }

    /// <summary>
    /// An event with a sender that can be passed around: its owner publishes it, others subscribe.
    /// </summary>
    public sealed class NotifyEvent<TArgs>
        where TArgs : EventArgs
    {
        public event EventHandler<TArgs> Published;

        public void Subscribe([NotNull] EventHandler<TArgs> handler) => Published += handler;

        public void Unsubscribe([NotNull] EventHandler<TArgs> handler) => Published -= handler;

        public void Publish([CanBeNull] object sender, [NotNull] TArgs e) => Published?.Invoke(sender, e);
    }

    /// <summary>
    /// A view of a collection that publishes each change of its items.
    /// </summary>
    public interface INotifyCollectionView<T> : IEnumerable<T>
    {
        [NotNull]
        NotifyEvent<NotifyCollectionChangedEventArgs<T>> Changed { get; }
    }

    /// <summary>
    /// A collection that publishes each change of its items through Changed.
    /// </summary>
    public class NotifyCollection<T> : INotifyCollectionView<T>, INotifyCollectionChanged
    {
        [NotNull]
        private readonly List<T> _items = new List<T>();

        event NotifyCollectionChangedEventHandler INotifyCollectionChanged.CollectionChanged
        {
            add => _bindings += value;
            remove => _bindings -= value;
        }

        private NotifyCollectionChangedEventHandler _bindings;

        [NotNull]
        public NotifyEvent<NotifyCollectionChangedEventArgs<T>> Changed { get; } = new NotifyEvent<NotifyCollectionChangedEventArgs<T>>();

        public NotifyCollection()
        {
        }

        public NotifyCollection([NotNull] IEnumerable<T> items)
        {
            _items.AddRange(items);
        }

        public int Count => _items.Count;

        /// <summary>
        /// The collection as WPF's bindings show it.
        /// </summary>
        [NotNull]
        public IEnumerable<T> SynchronizedView => this;

        public void Clear() => ResetWith(new T[0]);

        /// <summary>
        /// Adds the items, publishing one change.
        /// </summary>
        public void AddItems([NotNull] IEnumerable<T> items)
        {
            var newItems = items.ToArray();
            _items.AddRange(newItems);
            Publish(new NotifyCollectionChangedEventArgs<T>(newItems, new T[0]));
        }

        /// <summary>
        /// Removes the items, publishing one change.
        /// </summary>
        public void RemoveItems([NotNull] IEnumerable<T> items)
        {
            var oldItems = items.Where(_items.Remove).ToArray();
            Publish(new NotifyCollectionChangedEventArgs<T>(new T[0], oldItems));
        }

        public void Add(T item)
        {
            _items.Add(item);
            Publish(new NotifyCollectionChangedEventArgs<T>(new[] { item }, new T[0]));
        }

        public void Remove(T item)
        {
            if (_items.Remove(item))
            {
                Publish(new NotifyCollectionChangedEventArgs<T>(new T[0], new[] { item }));
            }
        }

        /// <summary>
        /// Replaces every item, publishing one change.
        /// </summary>
        public void ResetWith([NotNull] IEnumerable<T> items)
        {
            var oldItems = _items.ToArray();
            _items.Clear();
            _items.AddRange(items);
            Publish(new NotifyCollectionChangedEventArgs<T>(_items.ToArray(), oldItems));
        }

        public IEnumerator<T> GetEnumerator() => _items.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        /// <summary>
        /// Publishes the change to the console's code, and to WPF's bindings as a reset.
        /// </summary>
        private void Publish([NotNull] NotifyCollectionChangedEventArgs<T> e)
        {
            Changed.Publish(this, e);
            _bindings?.Invoke(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }
    }

    /// <summary>
    /// An observable collection that keeps its items in their natural order wherever they are added.
    /// </summary>
    public class SortedNotifyList<T> : ObservableCollection<T>, INotifyListView<T>, ISynchronizableList<T>
    {
        protected override void InsertItem(int index, T item)
        {
            index = 0;
            while (index < Count && Comparer<T>.Default.Compare(this[index], item) <= 0)
            {
                index++;
            }

            base.InsertItem(index, item);
        }

        /// <summary>
        /// Adds the items, each at its place; returns how many were added.
        /// </summary>
        public int AddItems([NotNull] IEnumerable<T> items)
        {
            var count = 0;
            foreach (var item in new List<T>(items))
            {
                Add(item);
                count++;
            }

            return count;
        }

        public SortedNotifyList()
        {
        }

        /// <summary>
        /// A list of the items, in their order.
        /// </summary>
        public SortedNotifyList([NotNull] IEnumerable<T> items)
        {
            AddItems(items);
        }

        /// <summary>
        /// The list's items as WPF's bindings show them.
        /// </summary>
        public IEnumerable<T> SynchronizedView => this;
    }
}
