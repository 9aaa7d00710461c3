// Stand-in for DevExpress, a commercial UI suite not available here. Holds only what the console's
// code names from DevExpress.Mvvm and DevExpress.Mvvm.UI.Interactivity.

using System.Collections.ObjectModel;
using System.Windows;

namespace DevExpress.Mvvm
{
    // InterfacePreferencesControl imports DevExpress.Mvvm but names none of its types; this marker
    // only keeps the namespace in being.
    internal static class NamespaceMarker
    {
    }
}

namespace DevExpress.Mvvm.UI.Interactivity
{
    // A behavior is attached to the element whose behaviors it is added to.
    public abstract class Behavior : DependencyObject
    {
        protected DependencyObject AssociatedObject { get; private set; }

        internal void Attach(DependencyObject associatedObject)
        {
            AssociatedObject = associatedObject;
            OnAttached();
        }

        protected virtual void OnAttached()
        {
        }
    }

    public class BehaviorCollection : ObservableCollection<Behavior>
    {
        private readonly DependencyObject _owner;

        internal BehaviorCollection(DependencyObject owner)
        {
            _owner = owner;
        }

        protected override void InsertItem(int index, Behavior item)
        {
            base.InsertItem(index, item);
            item.Attach(_owner);
        }
    }

    public static class Interaction
    {
        public static readonly DependencyProperty BehaviorsProperty =
            DependencyProperty.RegisterAttached("BehaviorsInternal", typeof(BehaviorCollection), typeof(Interaction));

        public static BehaviorCollection GetBehaviors(DependencyObject target)
        {
            var behaviors = (BehaviorCollection)target.GetValue(BehaviorsProperty);
            if (behaviors == null)
            {
                behaviors = new BehaviorCollection(target);
                target.SetValue(BehaviorsProperty, behaviors);
            }
            return behaviors;
        }
    }
}
