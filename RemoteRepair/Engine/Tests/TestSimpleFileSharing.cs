using QuabeNix.RemoteRepair.Engine.Repairs;
using Microsoft.Win32;

namespace QuabeNix.RemoteRepair.Engine.Tests
{
    /// <summary>
    /// Test that simple file sharing is disabled.
    /// </summary>
    internal sealed class TestSimpleFileSharing : Test
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="TestSimpleFileSharing"/> class.
        /// </summary>
        public TestSimpleFileSharing(TestProcessor processor)
            : base(processor)
        {
        }

        /// <summary>
        /// Test that simple file sharing is disabled.
        /// </summary>
        protected override void Execute()
        {
            var forceGuestObject = Registry.GetValue(RepairDisableSimpleFileSharing.RegistryKey, RepairDisableSimpleFileSharing.RegistryValue, -1).Reflect();

            // was simple file sharing enabled?
            if (forceGuestObject.AsInt() == 1)
            {
                // disable simple file sharing
                AddRepair(new RepairDisableSimpleFileSharing());
            }
        }

        /// <summary>
        /// Gets the help topic path.
        /// </summary>
        protected internal override string GetHelpTopic()
        {
            return null;
        }

        /// <summary>
        /// Gets the title representing the processor item.
        /// </summary>
        protected internal override string GetTitle()
        {
            return "Simple File Sharing";
        }
    }
}
