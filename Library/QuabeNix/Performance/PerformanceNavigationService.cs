namespace QuabeNix.Performance
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Goes to the place that a performance warning leads to: the action registered for it, else the product that
    /// the place is handed off to.
    /// </summary>
    public abstract class PerformanceNavigationService
    {
        [NotNull]
        private readonly Dictionary<PerformancePreferenceLocation, Action> _locations = new Dictionary<PerformancePreferenceLocation, Action>();

        /// <summary>
        /// The program's navigation service, set where the program starts.
        /// </summary>
        [CanBeNull]
        public static PerformanceNavigationService Current { get; set; }

        public void GoTo(PerformancePreferenceLocation location)
        {
            if (_locations.TryGetValue(location, out var action))
            {
                action();
            }
            else
            {
                HandOff(location);
            }
        }

        protected internal void Register(PerformancePreferenceLocation location, [NotNull] Action action)
        {
            _locations[location] = action;
        }

        protected abstract void HandOff(PerformancePreferenceLocation location);
    }
}
