using System.Linq;

namespace QuabeNix.RemoteRepair.Engine
{
    /// <summary>
    /// Runs processor items, allowing item to run asynchronously.
    /// </summary>
    internal sealed class RepairProcessor : Processor
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="RepairProcessor"/> class.
        /// </summary>
        /// <param name="repairs">The items to use in the processor.</param>
        internal RepairProcessor([NotNull] Repair[] repairs)
        {
            // The cast lets the Repair array be passed to the ProcessorItem-based AddItems.
            AddItems(repairs.Cast<ProcessorItem>().ToArray());
        }

        /// <summary>
        /// Gets an array of repairs that failed to repair.
        /// </summary>
        public Repair[] GetFailedRepairs()
        {
            // A repair counts as failed only when Run caught an exception. Items not yet run have
            // a null Error and are not included.
            return GetItems().Cast<Repair>().Where(item => item != null && item.Error != null).ToArray();
        }
    }
}
