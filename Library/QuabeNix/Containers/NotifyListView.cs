namespace QuabeNix.Containers
{
    using System.Collections.Generic;

    /// <summary>
    /// A read view of a list: its items, in their order, and their count.
    /// </summary>
    public interface INotifyListView<out T> : IEnumerable<T>
    {
        int Count { get; }
    }

    /// <summary>
    /// A list with a view of its items that WPF's bindings can show.
    /// </summary>
    public interface ISynchronizableList<out T>
    {
        [NotNull]
        IEnumerable<T> SynchronizedView { get; }
    }
}
