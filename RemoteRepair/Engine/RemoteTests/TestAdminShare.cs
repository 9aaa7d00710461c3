using System;
using System.IO;

using QuabeNix.Net;

namespace QuabeNix.RemoteRepair.Engine.RemoteTests
{
    /// <summary>
    /// Test that accessing administrative shares.
    /// </summary>
    internal sealed class TestAdminShare : Test
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="TestAdminShare"/> class.
        /// </summary>
        internal TestAdminShare([NotNull] TestProcessor processor)
            : base(Assert.NotNull(processor))
        {
        }

        /// <summary>
        /// Test that user has administrative privileges.
        /// </summary>
        protected override void Execute()
        {
            // get a unique identifier for the test
            var name = Guid.NewGuid();

            // build test path
            var adminPath = @"\\{0}\ADMIN$\{1}".FormatWith(Network.MakeUncName(Processor.ComputerName), name);

            // create directory
            Directory.CreateDirectory(adminPath);

            // delete directory
            Directory.Delete(adminPath);
        }

        /// <summary>
        /// Gets the help topic path.
        /// </summary>
        protected internal override string GetHelpTopic()
        {
            // Each remote test names its own help page, while the local tests return null.
            return "Repair_Access_Admin_Share.htm";
        }

        /// <summary>
        /// Gets the title representing the processor item.
        /// </summary>
        protected internal override string GetTitle()
        {
            // Execute proves write access by creating and then deleting a directory named by a new
            // GUID under ADMIN$, so it never clashes with existing content. Any failure is
            // recorded in Error by Run.
            return "Access Admin$ Share";
        }
    }
}
