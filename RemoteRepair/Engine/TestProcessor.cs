using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Security;

using QuabeNix.Data;
using QuabeNix.Net;
using QuabeNix.RemoteRepair.Engine.Repairs;
using QuabeNix.RemoteRepair.Engine.Tests;

namespace QuabeNix.RemoteRepair.Engine
{
    /// <summary>
    /// Runs processor items, allowing item to run asynchronously.
    /// </summary>
    internal sealed class TestProcessor : Processor
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="TestProcessor"/> class.
        /// </summary>
        /// <param name="computerName">Computer name.</param>
        /// <param name="userName">User name.</param>
        /// <param name="password">Password.</param>
        internal TestProcessor(string computerName, string userName, SecureString password)
        {
            // computerName may be null, which selects the local tests below.
            ComputerName = Network.GetEffectiveHostName(computerName);

            UserName = userName;

            // check if local domain
            if (Network.IsLocalDomain(UserName))
            {
                // A user in the local domain is rewritten as localhost\name.
                UserName = @"{0}\{1}".FormatWith(@"localhost", Parsing.ParseUserName(UserName));
            }

            // Kept as a SecureString; GetPassword converts it to plain text only when a call needs
            // it.
            Password = password;

            // The original argument decides the test set, not the normalized ComputerName.
            if (computerName != null)
            {
                // Remote checks run against the target computer with the given credentials.
                AddItems(new ProcessorItem[]
                {
                    new RemoteTests.TestConnectToIPC(this),
                    new RemoteTests.TestAdminShare(this),
                    new RemoteTests.TestCreateService(this),
                    new RemoteTests.TestReadPrivileges(this)
                });
            }
            else
            {
                // Local checks queue repairs through AddRepair instead of only failing.
                AddItems(new ProcessorItem[]
                {
                    new TestFirewall(this),
                    new TestServices(this),
                    new TestSimpleFileSharing(this),
                    new TestAdminShare(this)
                });
            }
        }

        internal string ComputerName
        {
            [DebuggerNonUserCode]
            get;
            [DebuggerNonUserCode]
            private set;
        }

        internal SecureString Password
        {
            [DebuggerNonUserCode]
            get;
            [DebuggerNonUserCode]
            private set;
        }

        internal string UserName
        {
            [DebuggerNonUserCode]
            get;
            [DebuggerNonUserCode]
            private set;
        }

        /// <summary>
        /// Gets password as a string.
        /// </summary>
        /// <returns>The password.</returns>
        internal string GetPassword()
        {
            // A null password is passed on as null rather than converted.
            return Password != null ? Password.ToUnsecureString() : null;
        }

        /// <summary>
        /// Gets repair objects to run if a test failed.
        /// </summary>
        [NotNull]
        public Repair[] GetRepairs()
        {
            // declare variable to keep list of repair objects
            var repairs = new List<Repair>();

            // iterate through tests
            foreach (var test in GetTests())
            {
                // iterate through repairs from tests
                foreach (var repair in test.GetRepairs())
                {
                    // were no previous repairs the same repair object?
                    if (repairs.All(item => item != null && item.GetType() != repair.GetType()))
                    {
                        // add repair item
                        repairs.Add(repair);
                    }
                }
            }

            // Repairs are deduplicated by type, and the first instance of each type is kept.
            // Example: TestServices and TestAdminShare can both queue RepairServerService, but
            // only one is returned.
            return repairs.ToArray();
        }

        /// <summary>
        /// Gets an array of test objects.
        /// </summary>
        [NotNull]
        public Test[] GetTests()
        {
            // Cast throws InvalidCastException for any item that is not a Test; the constructor
            // adds only Test instances.
            return GetItems().Cast<Test>().ToArray();
        }
    }
}
