using QuabeNix.RemoteRepair.Engine;

namespace QuabeNix.RemoteRepair
{
    internal sealed class RepairListBoxItem : ProcessorListBoxItem
    {
        public RepairListBoxItem([NotNull] Repair repair)
            : base(repair)
        {
        }
    }
}
