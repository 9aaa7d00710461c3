namespace QuabeNix
{
    using System.Collections.Generic;
    using System.Linq;
    using System.ComponentModel;
    using System.Runtime.CompilerServices;
    using QuabeNix.Containers;

    /// <summary>
    /// The name of a notify object's property, as its changes are published.
    /// </summary>
    public class NotifyProperty
    {
        public NotifyProperty([NotNull] string name)
        {
            Name = name;
        }

        [NotNull]
        public string Name { get; }

        public override string ToString() => Name;
    }

    /// <summary>
    /// An object, such as a view-model, that publishes the changes of its properties: through PropertyChanged to the
    /// console's code, and as INotifyPropertyChanged to WPF's bindings.
    /// </summary>
    public abstract class NotifyObject : INotifyPropertyChanged
    {
        private PropertyChangedEventHandler _bindings;

        event PropertyChangedEventHandler INotifyPropertyChanged.PropertyChanged
        {
            add => _bindings += value;
            remove => _bindings -= value;
        }

        [NotNull]
        public NotifyEvent<PropertyChangedEventArgs> PropertyChanged { get; } = new NotifyEvent<PropertyChangedEventArgs>();

        /// <summary>
        /// Publishes that every property may have changed.
        /// </summary>
        public void NotifyAllPropertiesChanged() => NotifyPropertyChanged(string.Empty);

        protected void NotifyPropertyChanged([NotNull] string name)
        {
            var e = new PropertyChangedEventArgs(name);
            PropertyChanged.Publish(this, e);
            _bindings?.Invoke(this, e);
        }

        /// <summary>
        /// Sets a value of the model the object shows, and publishes the property's change, when it changes it.
        /// </summary>
        protected void SetModel([NotNull] System.Action set, bool changed, [NotNull] NotifyProperty property)
        {
            if (changed)
            {
                set();
                NotifyPropertyChanged(property.Name);
            }
        }

        protected bool SetField<T>(ref T field, T value, [CallerMemberName] string name = null)
        {
            if (EqualityComparer<T>.Default.Equals(field, value))
            {
                return false;
            }

            field = value;
            NotifyPropertyChanged(name);
            return true;
        }
    }

    /// <summary>
    /// The change of a view-model's property, as its subscribers get it.
    /// </summary>
    public sealed class ViewModelPropertyChangedEventArgs : PropertyChangedEventArgs
    {
        public ViewModelPropertyChangedEventArgs([NotNull] string name) : base(name)
        {
        }
    }

    public static class PropertyChangedEventArgsExtensions
    {
        /// <summary>
        /// Whether the change is of the named property; a change of every property (no name) is of each.
        /// </summary>
        public static bool HasProperty([NotNull] this PropertyChangedEventArgs e, [NotNull] string name) => e.PropertyName.IsEmpty() || e.PropertyName == name;

        public static bool HasProperty([NotNull] this PropertyChangedEventArgs e, [NotNull] params string[] names) => names.Any(e.HasProperty);

        public static bool HasProperty([NotNull] this PropertyChangedEventArgs e, [NotNull] params NotifyProperty[] properties) => properties.Any(property => e.HasProperty(property.Name));
    }
}
