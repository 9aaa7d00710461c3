using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using QuabeNix.Containers;
using QuabeNix.Protocol;

namespace QuabeNix.ZALVOTODeploy.Targets
{
    /// <summary>
    /// Computers read for targets on a worker thread, each listed in Notifications while it is read; one that is
    /// cancelled adds none.
    /// </summary>
    public sealed class TargetRetrievals
    {
        [NotNull]
        public NotifyList<TargetRetrievalNotification> Notifications { get; } = new NotifyList<TargetRetrievalNotification>();

        public async Task ImportAsync([NotNull] TargetsViewModel targets, [NotNull] string statusTitle, [CanBeNull] string status, [NotNull] Func<CancellationToken, IEnumerable<string>> read)
        {
            var task = new ProtocolTask();
            var notification = new TargetRetrievalNotification(targets, task, statusTitle, status ?? string.Empty);
            Notifications.Add(notification);
            try
            {
                var names = await Task.Run(() => read(task.Token).ToList());
                if (!task.IsCancellationRequested)
                {
                    targets.ImportComputers(names);
                }
            }
            catch (OperationCanceledException) when (task.IsCancellationRequested)
            {
            }
            finally
            {
                Notifications.Remove(notification);
            }
        }
    }
}
