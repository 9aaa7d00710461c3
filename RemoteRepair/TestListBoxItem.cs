using QuabeNix.RemoteRepair.Engine;

namespace QuabeNix.RemoteRepair
{
    internal sealed class TestListBoxItem : ProcessorListBoxItem
    {
        public TestListBoxItem([NotNull] Test test)
            : base(test)
        {
        }
    }
}
