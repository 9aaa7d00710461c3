/*
 * Describes one target retrieval in progress: the object that started it, the protocol task that
 * the band's Stop command cancels, and a status title and text for display. Both status strings
 * are set only in the constructor.
 */
#region Using Directives

using QuabeNix.Protocol;

#endregion

namespace QuabeNix.ZALVOTODeploy.Targets
{
    public class TargetRetrievalNotification
    {
        /// <summary>
        /// Status title and status default to empty strings when omitted.
        /// </summary>
        public TargetRetrievalNotification([NotNull] object originator, [NotNull] IProtocolTask task, string statusTitle = "", string status = "")
        {
            Originator = originator;
            Status = status;
            StatusTitle = statusTitle;
            Task = task;
        }

        #region Properties

        public object Originator { get; }

        public string Status { get; private set; }
        public string StatusTitle { get; private set; }

        /// <summary>
        /// The band reads this task's cancellation state and cancels it on Stop.
        /// </summary>
        [NotNull]
        public IProtocolTask Task { get; }

        #endregion
    }
}
