using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Microsoft.Win32;
using QuabeNix.RemoteRepair;
using QuabeNix.RemoteRepair.Engine;
using QuabeNix.RemoteRepair.Engine.RemoteTests;
using QuabeNix.RemoteRepair.Engine.Repairs;
using QuabeNix.RemoteRepair.Engine.Tests;
using Xunit;
using LocalTestAdminShare = QuabeNix.RemoteRepair.Engine.Tests.TestAdminShare;
using RemoteTestAdminShare = QuabeNix.RemoteRepair.Engine.RemoteTests.TestAdminShare;

namespace ZALVOTODeploy.Tests
{
    /// <summary>
    /// Remote Repair's engine as its -test/-repair command line and its window use it. Windows calls fail
    /// here; the simple file sharing test and repair work on Mono's own registry store.
    /// </summary>
    public class RemoteRepairTests
    {
        [Fact]
        public void TheLocalComputerGetsTheLocalTestsAndANamedComputerTheRemoteOnes()
        {
            var local = new TestProcessor(null, null, null).GetTests().Select(test => test.GetType());
            var remote = new TestProcessor("server01", @"DOMAIN\admin", null).GetTests().Select(test => test.GetType());

            Assert.Equal(new[] { typeof(TestFirewall), typeof(TestServices), typeof(TestSimpleFileSharing), typeof(LocalTestAdminShare) }, local);
            Assert.Equal(new[] { typeof(TestConnectToIPC), typeof(RemoteTestAdminShare), typeof(TestCreateService), typeof(TestReadPrivileges) }, remote);
        }

        [Fact]
        public void TestListsDisablingSimpleFileSharingWhenForceGuestIsOneAndRepairSetsItToZero()
        {
            var file = Path.Combine(TestFolder.Create(), "repairs.txt");
            WithForceGuestOne(() =>
            {
                var needed = RunCommandLine("RunTests", file);
                var listed = File.ReadAllText(file);
                var failed = RunCommandLine("RunRepairs", file);

                Assert.Equal(1, needed);
                Assert.Equal("Disable Simple File Sharing\r\n", listed);
                Assert.Equal(0, failed);
                Assert.Equal(string.Empty, File.ReadAllText(file));
                Assert.Equal(0, Registry.GetValue(RepairDisableSimpleFileSharing.RegistryKey, RepairDisableSimpleFileSharing.RegistryValue, -1));
            });
        }

        [Fact]
        public void AWindowsCallThatFailsBecomesTheItemsErrorAndTheRunGoesOn()
        {
            var processor = new TestProcessor(null, null, null);

            processor.Run();

            var tests = processor.GetTests();
            Assert.All(tests, test => Assert.True(test.Finished));
            Assert.NotNull(tests.OfType<TestServices>().Single().Error);
            Assert.IsType<DllNotFoundException>(tests.OfType<LocalTestAdminShare>().Single().Error);
            Assert.Null(tests.OfType<TestSimpleFileSharing>().Single().Error);
            Assert.Empty(processor.GetRepairs());
        }

        [Fact]
        public void GetRepairsGivesEachRepairTypeOnce()
        {
            WithForceGuestOne(() =>
            {
                var processor = new TestProcessor(null, null, null);

                // a second run makes the simple file sharing test add its repair again
                processor.Run();
                processor.Run();

                Assert.Equal(2, processor.GetTests().OfType<TestSimpleFileSharing>().Single().GetRepairs().Count());
                Assert.IsType<RepairDisableSimpleFileSharing>(Assert.Single(processor.GetRepairs()));
            });
        }

        [Fact]
        public void RepairProcessorReturnsTheRepairsThatFailed()
        {
            var serverService = new RepairServerService();
            var processor = new RepairProcessor(new Repair[] { serverService, new RepairDisableSimpleFileSharing() });

            processor.Run();

            Assert.Equal(2, processor.FinishedCount);
            Assert.Same(serverService, Assert.Single(processor.GetFailedRepairs()));
        }

        private static int RunCommandLine(string method, string file)
        {
            // Main itself names the WPF App, which Mono cannot load, so -test and -repair are called behind it
            return (int)typeof(RepairConsoleProgram).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new object[] { file });
        }

        /// <summary>
        /// Sets ForceGuest to 1 in the local machine's registry, runs the action, then puts back what was there.
        /// </summary>
        private static void WithForceGuestOne(Action action)
        {
            const string lsa = @"SYSTEM\CurrentControlSet\Control\Lsa";
            var createdKey = new[] { "SYSTEM", @"SYSTEM\CurrentControlSet", @"SYSTEM\CurrentControlSet\Control", lsa }.FirstOrDefault(name => Registry.LocalMachine.OpenSubKey(name) == null);
            var saved = Registry.GetValue(RepairDisableSimpleFileSharing.RegistryKey, RepairDisableSimpleFileSharing.RegistryValue, null);
            Registry.SetValue(RepairDisableSimpleFileSharing.RegistryKey, RepairDisableSimpleFileSharing.RegistryValue, 1);
            try
            {
                action();
            }
            finally
            {
                if (createdKey != null)
                {
                    Registry.LocalMachine.DeleteSubKeyTree(createdKey);
                }
                else if (saved != null)
                {
                    Registry.SetValue(RepairDisableSimpleFileSharing.RegistryKey, RepairDisableSimpleFileSharing.RegistryValue, saved);
                }
                else
                {
                    using (var key = Registry.LocalMachine.OpenSubKey(lsa, true))
                    {
                        key.DeleteValue(RepairDisableSimpleFileSharing.RegistryValue);
                    }
                }
            }
        }
    }
}
