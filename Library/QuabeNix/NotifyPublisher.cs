namespace QuabeNix
{
    using System;

    /// <summary>
    /// An event that can be passed around: its owner publishes it, others subscribe.
    /// </summary>
    public class NotifyPublisher
    {
        public event Action Published;

        public void Subscribe([NotNull] Action handler)
        {
            Published += handler;
        }

        public void Unsubscribe([NotNull] Action handler)
        {
            Published -= handler;
        }

        public void Publish()
        {
            Published?.Invoke();
        }
    }

    /// <summary>
    /// The side of a published event that others subscribe to.
    /// </summary>
    public interface INotifySubscriber<out T>
    {
        void Subscribe([NotNull] Action<T> handler);

        void Unsubscribe([NotNull] Action<T> handler);
    }

    public class NotifyPublisher<T> : INotifySubscriber<T>
    {
        public event Action<T> Published;

        public void Subscribe([NotNull] Action<T> handler)
        {
            Published += handler;
        }

        public void Unsubscribe([NotNull] Action<T> handler)
        {
            Published -= handler;
        }

        public void Publish(T value)
        {
            Published?.Invoke(value);
        }
    }

    /// <summary>
    /// The side of a published event of two values that others subscribe to.
    /// </summary>
    public interface INotifySubscriber<out T1, out T2>
    {
        void Subscribe([NotNull] Action<T1, T2> handler);
    }

    public class NotifyPublisher<T1, T2> : INotifySubscriber<T1, T2>
    {
        public event Action<T1, T2> Published;

        public void Subscribe([NotNull] Action<T1, T2> handler)
        {
            Published += handler;
        }

        public void Publish(T1 value1, T2 value2)
        {
            Published?.Invoke(value1, value2);
        }
    }
}
