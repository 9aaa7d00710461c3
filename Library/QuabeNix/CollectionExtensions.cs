namespace QuabeNix
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;

    public static class CollectionExtensions
    {
        public static bool IsEmpty<T>([CanBeNull] this IEnumerable<T> items)
        {
            return items == null || !items.Any();
        }

        public static bool IsEmpty([CanBeNull] this IEnumerable items)
        {
            return items == null || !items.GetEnumerator().MoveNext();
        }

        public static bool IsNotEmpty<T>([CanBeNull] this IEnumerable<T> items)
        {
            return !items.IsEmpty();
        }

        public static void ForEach<T>([NotNull] this IEnumerable<T> items, [NotNull] Action<T> action)
        {
            foreach (var item in items)
            {
                action(item);
            }
        }

        public static void AddItems<T>([NotNull] this ICollection<T> items, [NotNull] IEnumerable<T> values)
        {
            values.ToList().ForEach(items.Add);
        }

        /// <summary>
        /// Adds the values to a list of objects, such as a grid's selected items.
        /// </summary>
        public static void AddItems([NotNull] this IList items, [NotNull] IEnumerable values)
        {
            foreach (var value in values.Cast<object>().ToList())
            {
                items.Add(value);
            }
        }

        /// <summary>
        /// Adds the value when the condition holds.
        /// </summary>
        public static void AddIf<T>([NotNull] this ICollection<T> items, [NotNull] Func<bool> condition, T value)
        {
            if (condition())
            {
                items.Add(value);
            }
        }

        public static void RemoveItems<T>([NotNull] this ICollection<T> items, [NotNull] IEnumerable<T> values)
        {
            values.ToList().ForEach(value => items.Remove(value));
        }

        [NotNull]
        public static List<T> AsList<T>([NotNull] this IEnumerable<T> items)
        {
            return items as List<T> ?? items.ToList();
        }

        [NotNull]
        public static HashSet<TKey> ToHashSet<T, TKey>([NotNull] this IEnumerable<T> items, [NotNull] Func<T, TKey> keySelector)
        {
            return new HashSet<TKey>(items.Select(keySelector));
        }

        [NotNull]
        public static HashSet<TKey> ToHashSet<T, TKey>([NotNull] this IEnumerable<T> items, [NotNull] Func<T, TKey> keySelector, [NotNull] IEqualityComparer<TKey> comparer)
        {
            return new HashSet<TKey>(items.Select(keySelector), comparer);
        }

        public static void RemoveWhere<T>([NotNull] this ICollection<T> items, [NotNull] Func<T, bool> predicate)
        {
            foreach (var item in items.Where(predicate).ToList())
            {
                items.Remove(item);
            }
        }

        public static void ResetWith<T>([NotNull] this ICollection<T> items, [NotNull] IEnumerable<T> values)
        {
            var list = values.ToList();
            items.Clear();
            list.ForEach(items.Add);
        }

        /// <summary>
        /// The value under the key, or the default when the dictionary has none.
        /// </summary>
        [CanBeNull]
        public static TValue GetValue<TKey, TValue>([NotNull] this IDictionary<TKey, TValue> dictionary, [NotNull] TKey key)
        {
            return dictionary.TryGetValue(key, out var value) ? value : default(TValue);
        }

        /// <summary>
        /// Moves the item at oldIndex to newIndex, as an observable collection's Move does.
        /// </summary>
        public static void Move<T>([NotNull] this IList<T> items, int oldIndex, int newIndex)
        {
            if (items is System.Collections.ObjectModel.ObservableCollection<T> collection)
            {
                collection.Move(oldIndex, newIndex);
                return;
            }

            var item = items[oldIndex];
            items.RemoveAt(oldIndex);
            items.Insert(newIndex, item);
        }
    }
}
