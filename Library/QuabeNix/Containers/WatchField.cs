namespace QuabeNix.Containers
{
    using System;

    /// <summary>
    /// A value that publishes each change of it through Changed.
    /// </summary>
    public sealed class WatchField<T>
    {
        private T _value;

        public WatchField(T value)
        {
            _value = value;
        }

        [NotNull]
        public NotifyEvent<WatchFieldChangeEventArgs<T>> Changed { get; } = new NotifyEvent<WatchFieldChangeEventArgs<T>>();

        public T Value
        {
            get => _value;
            set
            {
                if (!Equals(_value, value))
                {
                    _value = value;
                    Changed.Publish(this, new WatchFieldChangeEventArgs<T>(value));
                }
            }
        }
    }

    public sealed class WatchFieldChangeEventArgs<T> : EventArgs
    {
        public WatchFieldChangeEventArgs(T newValue)
        {
            NewValue = newValue;
        }

        public T NewValue { get; }
    }
}
