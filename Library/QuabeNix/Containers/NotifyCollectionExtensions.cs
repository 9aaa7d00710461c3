namespace QuabeNix.Containers
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;

    public static class NotifyCollectionExtensions
    {
        [NotNull]
        private static readonly Dictionary<Tuple<object, EventHandler<PropertyChangedEventArgs>>, Delegate> Bindings =
            new Dictionary<Tuple<object, EventHandler<PropertyChangedEventArgs>>, Delegate>();

        /// <summary>
        /// Has the handler hear the property changes of every item of the view, those added later included.
        /// </summary>
        public static void BindPropertyChanged<T>([NotNull] this INotifyCollectionView<T> view, [NotNull] EventHandler<PropertyChangedEventArgs> handler)
            where T : NotifyObject
        {
            Bind(view, view, handler, view.Changed.Subscribe);
        }

        /// <summary>
        /// Ends what BindPropertyChanged began.
        /// </summary>
        public static void UnbindPropertyChangedTo<T>([NotNull] this INotifyCollectionView<T> view, [NotNull] EventHandler<PropertyChangedEventArgs> handler)
            where T : NotifyObject
        {
            Unbind(view, view, handler, view.Changed.Unsubscribe);
        }

        /// <summary>
        /// Has the handler hear the property changes of every item of the list, those added later included.
        /// </summary>
        public static void BindPropertyChanged<T>([NotNull] this INotifyList<T> list, [NotNull] EventHandler<PropertyChangedEventArgs> handler)
            where T : NotifyObject
        {
            Bind(list, list, handler, changed => list.Changed.Subscribe(new EventHandler<NotifyListChangedEventArgs<T>>(changed)));
        }

        /// <summary>
        /// Ends what BindPropertyChanged began.
        /// </summary>
        public static void UnbindPropertyChangedTo<T>([NotNull] this INotifyList<T> list, [NotNull] EventHandler<PropertyChangedEventArgs> handler)
            where T : NotifyObject
        {
            Unbind(list, list, handler, changed => list.Changed.Unsubscribe(new EventHandler<NotifyListChangedEventArgs<T>>(changed)));
        }

        private static void Bind<T>([NotNull] object source, [NotNull] IEnumerable<T> items, [NotNull] EventHandler<PropertyChangedEventArgs> handler, [NotNull] Action<EventHandler<NotifyCollectionChangedEventArgs<T>>> subscribe)
            where T : NotifyObject
        {
            EventHandler<NotifyCollectionChangedEventArgs<T>> changed = (sender, e) =>
            {
                e.OldItems.ForEach(item => item.PropertyChanged.Unsubscribe(handler));
                e.NewItems.ForEach(item => item.PropertyChanged.Subscribe(handler));
            };
            lock (Bindings)
            {
                Bindings[Tuple.Create(source, handler)] = changed;
            }

            subscribe(changed);
            items.ForEach(item => item.PropertyChanged.Subscribe(handler));
        }

        private static void Unbind<T>([NotNull] object source, [NotNull] IEnumerable<T> items, [NotNull] EventHandler<PropertyChangedEventArgs> handler, [NotNull] Action<EventHandler<NotifyCollectionChangedEventArgs<T>>> unsubscribe)
            where T : NotifyObject
        {
            Delegate changed;
            lock (Bindings)
            {
                var key = Tuple.Create(source, handler);
                if (Bindings.TryGetValue(key, out changed))
                {
                    Bindings.Remove(key);
                }
            }

            if (changed != null)
            {
                unsubscribe((EventHandler<NotifyCollectionChangedEventArgs<T>>)changed);
            }

            items.ForEach(item => item.PropertyChanged.Unsubscribe(handler));
        }
    }
}
