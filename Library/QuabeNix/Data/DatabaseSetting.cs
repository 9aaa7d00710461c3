namespace QuabeNix.Data
{
    using System;
    using System.ComponentModel;

    /// <summary>
    /// A value kept in the database's Settings table under a name, with a default for when it was never set.
    /// </summary>
    public class DatabaseSetting<T>
    {
        [CanBeNull]
        private readonly Action<T> _validator;

        public DatabaseSetting([NotNull] string name, T defaultValue, [CanBeNull] Action<T> validator = null)
        {
            Name = name;
            DefaultValue = defaultValue;
            _validator = validator;
        }

        [NotNull]
        public string Name { get; }

        public T DefaultValue { get; }

        /// <summary>
        /// Published when this program sets a new value.
        /// </summary>
        [NotNull]
        public NotifyPublisher Changed { get; } = new NotifyPublisher();

        public T Value
        {
            get
            {
                var text = DatabaseManager.ReadSetting(Name, null);
                return text == null ? DefaultValue : (T)TypeDescriptor.GetConverter(typeof(T)).ConvertFromInvariantString(text);
            }

            set
            {
                _validator?.Invoke(value);
                var changed = !Equals(Value, value);
                DatabaseManager.WriteSetting(Name, value == null ? null : TypeDescriptor.GetConverter(typeof(T)).ConvertToInvariantString(value));
                if (changed)
                {
                    Changed.Publish();
                }
            }
        }
    }

    public sealed class StringDatabaseSetting : DatabaseSetting<string>
    {
        public StringDatabaseSetting([NotNull] string name, [CanBeNull] string defaultValue, [CanBeNull] Action<string> validator)
            : base(name, defaultValue, validator)
        {
        }
    }
}
