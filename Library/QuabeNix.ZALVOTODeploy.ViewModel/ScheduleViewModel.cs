namespace QuabeNix.ZALVOTODeploy
{
    /// <summary>
    /// A schedule, as the console's windows show it.
    /// </summary>
    public sealed partial class ScheduleViewModel : NotifyObject
    {
        public ScheduleViewModel([CanBeNull] ScheduleId id)
        {
            Id = id;
        }

        [CanBeNull]
        public ScheduleId Id { get; private set; }

        /// <summary>
        /// The events that the console's windows handle for the schedules.
        /// </summary>
        public static class CommandHandlers
        {
            /// <summary>
            /// Published when a schedule was made from the deployment window.
            /// </summary>
            [NotNull]
            public static NotifyPublisher<ScheduleViewModel> OnCreateScheduleFinished { get; } = new NotifyPublisher<ScheduleViewModel>();

            /// <summary>
            /// Published to open a schedule in its window.
            /// </summary>
            [NotNull]
            public static NotifyPublisher<OpenScheduleEventArgs> OnOpenForEdit { get; } = new NotifyPublisher<OpenScheduleEventArgs>();

            public static void OnOpenForEditPublish([NotNull] OpenScheduleEventArgs args) => OnOpenForEdit.Publish(args);
        }
    }
}
