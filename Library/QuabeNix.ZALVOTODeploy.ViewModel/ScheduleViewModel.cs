namespace QuabeNix.ZALVOTODeploy
{
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// A schedule, as the console's windows show it.
    /// </summary>
    public sealed partial class ScheduleViewModel : EditableViewModel<Schedule>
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

            /// <summary>
            /// Published to have the open schedule windows put the schedules they edit in for the requested ids.
            /// </summary>
            [NotNull]
            public static NotifyPublisher<Dictionary<ScheduleId, ScheduleViewModel>> RequestClonedSchedules { get; } = new NotifyPublisher<Dictionary<ScheduleId, ScheduleViewModel>>();

            /// <summary>
            /// Published with the copies that duplicating schedules made.
            /// </summary>
            [NotNull]
            public static NotifyPublisher<IEnumerable<ScheduleViewModel>> OnDuplicateSchedulesFinished { get; } = new NotifyPublisher<IEnumerable<ScheduleViewModel>>();

            /// <summary>
            /// Published with the schedules that a paste from the clipboard made.
            /// </summary>
            [NotNull]
            public static NotifyPublisher<IEnumerable<ScheduleViewModel>> PasteFromClipboardFinished { get; } = new NotifyPublisher<IEnumerable<ScheduleViewModel>>();

            /// <summary>
            /// Published to let the user choose schedules (SelectScheduleWindow), which it adds to Schedules.
            /// </summary>
            [NotNull]
            public static NotifyPublisher<PromptForSchedulesEventArgs> OnPromptForSchedules { get; } = new NotifyPublisher<PromptForSchedulesEventArgs>();

            /// <summary>
            /// Published to ask whether to detach the schedules from their packages or delete them.
            /// </summary>
            [NotNull]
            public static NotifyPublisher<PromptDeleteOrDetachSchedulesArgs> OnPromptDeleteOrDetachSchedules { get; } = new NotifyPublisher<PromptDeleteOrDetachSchedulesArgs>();

            /// <summary>
            /// Published to ask whether to delete the schedules.
            /// </summary>
            [NotNull]
            public static NotifyPublisher<PromptAllowSchedulesArgs> OnPromptDeleteSchedules { get; } = new NotifyPublisher<PromptAllowSchedulesArgs>();

            public sealed class PromptForSchedulesEventArgs
            {
                public PromptForSchedulesEventArgs([NotNull] List<ScheduleViewModel> alreadyAttached)
                {
                    AlreadyAttached = alreadyAttached;
                }

                [NotNull]
                public List<ScheduleViewModel> AlreadyAttached { get; }

                [NotNull]
                public List<ScheduleViewModel> Schedules { get; } = new List<ScheduleViewModel>();
            }

            public sealed class PromptDeleteOrDetachSchedulesArgs
            {
                public PromptDeleteOrDetachSchedulesArgs([NotNull] IEnumerable<ScheduleViewModel> schedules)
                {
                    Schedules = schedules.ToList();
                }

                [NotNull]
                public List<ScheduleViewModel> Schedules { get; }

                public bool AllowDelete { get; set; }

                public bool AllowDetach { get; set; }
            }

            public sealed class PromptAllowSchedulesArgs
            {
                public PromptAllowSchedulesArgs([NotNull] IEnumerable<ScheduleViewModel> schedules)
                {
                    Schedules = schedules.ToList();
                }

                [NotNull]
                public List<ScheduleViewModel> Schedules { get; }

                public bool Allow { get; set; }
            }
        }
    }
}
