namespace QuabeNix.DevEx
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;
    using QuabeNix.Containers;

    /// <summary>
    /// The rows a grid has selected, as it sets them.
    /// </summary>
    public interface ITableGridSelectedObjects
    {
        void Reset([NotNull] IEnumerable rows);
    }

    /// <summary>
    /// The rows of one type that a grid has selected; Changed publishes each change of the selection.
    /// </summary>
    public class TableGridSelectedObjects<T> : ITableGridSelectedObjects, Controls.IAAListBoxSelectedObjects, IEnumerable<T>, INotifyPropertyChanged
    {
        [NotNull]
        private readonly List<T> _items = new List<T>();

        [NotNull]
        public NotifyEvent<NotifyListChangedEventArgs<T>> Changed { get; } = new NotifyEvent<NotifyListChangedEventArgs<T>>();

        public event PropertyChangedEventHandler PropertyChanged;

        public int Count => _items.Count;

        /// <summary>
        /// The selected row when one is selected, as a sidebar shows it.
        /// </summary>
        [CanBeNull]
        public T Single => _items.Count == 1 ? _items[0] : default(T);

        public void Reset(IEnumerable rows)
        {
            var items = rows.OfType<T>().ToList();
            if (items.SequenceEqual(_items))
            {
                return;
            }

            var oldItems = _items.Except(items).ToList();
            var newItems = items.Except(_items).ToList();
            _items.Clear();
            _items.AddRange(items);
            Changed.Publish(this, new NotifyListChangedEventArgs<T>(newItems, oldItems));
            if (LogSelectionChanged)
            {
                Diagnostics.Log.Current.Debug("{0}: {1} selected", GetType().Name, _items.Count);
            }

            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Single)));
        }

        public IEnumerator<T> GetEnumerator() => _items.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        /// <summary>
        /// Whether each change of the selection goes to the log.
        /// </summary>
        public bool LogSelectionChanged { get; set; }

        /// <summary>
        /// The first selected row, none when none is selected.
        /// </summary>
        [CanBeNull]
        public T First => _items.FirstOrDefault();

        /// <summary>
        /// Calls the handler for each property change of a selected row, of the rows selected from now on too.
        /// </summary>
        public void BindPropertyChanged([NotNull] EventHandler<PropertyChangedEventArgs> handler)
        {
            PropertyChangedEventHandler forward = (sender, e) => handler(sender, e);
            _items.OfType<INotifyPropertyChanged>().ForEach(item => item.PropertyChanged += forward);
            Changed.Subscribe((sender, e) =>
            {
                e.OldItems.OfType<INotifyPropertyChanged>().ForEach(item => item.PropertyChanged -= forward);
                e.NewItems.OfType<INotifyPropertyChanged>().ForEach(item => item.PropertyChanged += forward);
            });
        }

        public TableGridSelectedObjects()
        {
        }

        /// <summary>
        /// A copy of the selection given.
        /// </summary>
        public TableGridSelectedObjects([NotNull] IEnumerable<T> items)
        {
            _items.AddRange(items);
        }
    }
}
