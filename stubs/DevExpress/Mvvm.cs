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
    public abstract class Behavior : DependencyObject
    {
    }

    public class BehaviorCollection : ObservableCollection<Behavior>
    {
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
                behaviors = new BehaviorCollection();
                target.SetValue(BehaviorsProperty, behaviors);
            }
            return behaviors;
        }
    }
}
