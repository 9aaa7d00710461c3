// Stand-in for the product's analytics client, which sends usage events to MixPanel, an outside analytics
// service that can't be reached here. It keeps the client's calls and its opt-in setting; an event that the
// setting lets through is written to the program's log instead of being sent.

namespace QuabeNix.Analytics
{
    using QuabeNix.Data;
    using QuabeNix.Diagnostics;

    public enum AnalyticEventName
    {
        DeploymentStarted,
        ScheduleCreated,
        ScheduleEdited,
    }

    public sealed class AnalyticsSettings
    {
        [NotNull]
        public static AnalyticsSettings Current { get; } = new AnalyticsSettings();

        /// <summary>
        /// Whether the user agreed to send usage events.
        /// </summary>
        public bool UseAnalytics => new DatabaseSetting<bool>("Analytics.UseAnalytics", false).Value;
    }

    public sealed class AnalyticsUsersClient
    {
        [NotNull]
        public static AnalyticsUsersClient Current { get; } = new AnalyticsUsersClient();

        /// <summary>
        /// The anonymous id that events of the user are sent under.
        /// </summary>
        [NotNull]
        public string GetAnalyticsUserId([NotNull] string userId) => userId.ToUpperInvariant().GetHashCode().ToString("X8");
    }

    public sealed class MixPanelAnalyticTracker
    {
        [NotNull]
        public static MixPanelAnalyticTracker Current { get; } = new MixPanelAnalyticTracker();

        public void TrackSingleEvent(AnalyticEventName name, [NotNull] string userId, [CanBeNull] object properties, bool useAnalytics)
        {
            if (useAnalytics)
            {
                Log.Current.Info("Analytics event " + name + " of " + userId + ": " + properties);
            }
        }
    }
}
