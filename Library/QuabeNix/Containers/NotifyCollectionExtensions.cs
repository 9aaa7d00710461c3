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
            EventHandler<NotifyCollectionChangedEventArgs<T>> changed = (sender, e) =>
            {
                e.OldItems.ForEach(item => item.PropertyChanged.Unsubscribe(handler));
                e.NewItems.ForEach(item => item.PropertyChanged.Subscribe(handler));
            };
            lock (Bindings)
            {
                Bindings[Tuple.Create((object)view, handler)] = changed;
            }

            view.Changed.Subscribe(changed);
            view.ForEach(item => item.PropertyChanged.Subscribe(handler));
        }

        /// <summary>
        /// Ends what BindPropertyChanged began.
        /// </summary>
        public static void UnbindPropertyChangedTo<T>([NotNull] this INotifyCollectionView<T> view, [NotNull] EventHandler<PropertyChangedEventArgs> handler)
            where T : NotifyObject
        {
            Delegate changed;
            lock (Bindings)
            {
                var key = Tuple.Create((object)view, handler);
                if (Bindings.TryGetValue(key, out changed))
                {
                    Bindings.Remove(key);
                }
            }

            if (changed != null)
            {
                view.Changed.Unsubscribe((EventHandler<NotifyCollectionChangedEventArgs<T>>)changed);
            }

            view.ForEach(item => item.PropertyChanged.Unsubscribe(handler));
        }

        /// <summary>
        /// Has the handler hear the property changes of every item of the list, those added later included.
        /// </summary>
        public static void BindPropertyChanged<T>([NotNull] this INotifyList<T> list, [NotNull] EventHandler<PropertyChangedEventArgs> handler)
            where T : NotifyObject
        {
            EventHandler<NotifyListChangedEventArgs<T>> changed = (sender, e) =>
            {
                e.OldItems.ForEach(item => item.PropertyChanged.Unsubscribe(handler));
                e.NewItems.ForEach(item => item.PropertyChanged.Subscribe(handler));
            };
            lock (Bindings)
            {
                Bindings[Tuple.Create((object)list, handler)] = changed;
            }

            list.Changed.Subscribe(changed);
            list.ForEach(item => item.PropertyChanged.Subscribe(handler));
        }

        /// <summary>
        /// Ends what BindPropertyChanged began.
        /// </summary>
        public static void UnbindPropertyChangedTo<T>([NotNull] this INotifyList<T> list, [NotNull] EventHandler<PropertyChangedEventArgs> handler)
            where T : NotifyObject
        {
            Delegate changed;
            lock (Bindings)
            {
                var key = Tuple.Create((object)list, handler);
                if (Bindings.TryGetValue(key, out changed))
                {
                    Bindings.Remove(key);
                }
            }

            if (changed != null)
            {
                list.Changed.Unsubscribe((EventHandler<NotifyListChangedEventArgs<T>>)changed);
            }

            list.ForEach(item => item.PropertyChanged.Unsubscribe(handler));
        }
    }
}
