using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using QuabeNix.License;
using QuabeNix.Remote.Agent;
using Xunit;

namespace ZALVOTODeploy.Tests
{
    public class RemoteAgentTests
    {
        [Fact]
        public void ARunAgainstAnUnreachableTargetFailsAtTheConnectionWithTheComputerName()
        {
            var runner = CreateRunner(new LocalStep());

            runner.Process();

            var status = runner.GetStatus();
            Assert.Equal(RunnerStage.Finished, status.Stage);
            Assert.True(status.IsFailed);
            Assert.IsType<FileException>(status.Error);
            Assert.StartsWith("Failed to connect to target", status.Error.Message);
            Assert.Equal(@"\\unreachable.invalid\IPC$", ((FileException)status.Error).FilePath);
            Assert.Equal("unreachable.invalid", status.Error.ComputerName);
            Assert.Equal(@"OFFICE\admin", status.Error.UserName);
            Assert.Empty(status.Steps);
        }

        [Fact]
        public void AnAbortBeforeProcessEndsTheRunAbortedWithoutStarting()
        {
            var runner = CreateRunner(new LocalStep());
            var started = false;
            runner.Starting += (sender, e) => started = true;

            runner.Abort();
            runner.Process();

            var status = runner.GetStatus();
            Assert.Equal(RunnerStage.Finished, status.Stage);
            Assert.IsType<AbortedException>(status.Error);
            Assert.False(started);
        }

        [Fact]
        public void AStartingHandlerThatThrowsFailsTheRunWithItsError()
        {
            var runner = CreateRunner(new LocalStep());
            var error = new TargetOfflineException(null);
            runner.Starting += (sender, e) => { throw error; };

            runner.Process();

            var status = runner.GetStatus();
            Assert.True(status.IsFailed);
            Assert.Same(error, status.Error);
            Assert.Equal("unreachable.invalid", error.ComputerName);
        }

        [Fact]
        public void FileAccessErrorsMapToTheRunnerExceptions()
        {
            var denied = Errors.FileAccessError("Copy", new UnauthorizedAccessException(), "x");
            var missing = Errors.FileAccessError("Copy", new System.IO.FileNotFoundException(), "x");
            var logon = Errors.FileAccessError("Copy", new Win32Exception(1326), "x");

            Assert.IsType<AuthorizationException>(denied);
            Assert.StartsWith("Access Denied - Copy", denied.Message);
            Assert.IsType<PathNotFoundException>(missing);
            Assert.IsType<FileAuthenticationException>(logon);
        }

        [Fact]
        public void TheFileCacheServesAFileCopiedBeforeFromTheCache()
        {
            var folder = TestFolder.Create();
            var source = Path.Combine(folder, "setup.msi");
            File.WriteAllText(source, "one");
            var runner = CreateRunner();
            runner.Target.FileSystem.IndexedDirectory = folder;
            var cache = runner.FileCopy.Cache;

            cache.CopyFile(source, Path.Combine(folder, "first"), 0, (total, copied) => false);
            cache.CopyFile(source, Path.Combine(folder, "again"), 0, (total, copied) => false);
            var copied = File.ReadAllText(Path.Combine(folder, "first"));
            cache.Clear();
            File.WriteAllText(source, "two");
            long reported = 0;
            cache.CopyFile(source, Path.Combine(folder, "second"), 0, (total, bytes) => { reported = bytes; return false; });

            Assert.Equal("one", copied);
            Assert.Equal("one", File.ReadAllText(Path.Combine(folder, "again")));
            Assert.False(File.Exists(Path.Combine(folder, "first")));
            Assert.Equal("one", File.ReadAllText(Path.Combine(folder, "second")));
            Assert.Equal(3, reported);
            Assert.Empty(Directory.GetFiles(Path.Combine(folder, "cache")));
        }

        [Fact]
        public void AnAbortWhileAFileIsCopiedEndsTheCopyAsAnAbortNotAFailedCopy()
        {
            var folder = TestFolder.Create();
            var source = Path.Combine(folder, "setup.msi");
            File.WriteAllText(source, "one");
            var runner = CreateRunner();
            runner.Status.StartStep(new LocalStep());
            var copyFile = typeof(FileCopy).GetMethod("CopyFile", BindingFlags.NonPublic | BindingFlags.Instance);
            Exception error = null;
            var copy = new Thread(() => error = Record.Exception(() => copyFile.Invoke(runner.FileCopy, new object[] { source, Path.Combine(folder, "copied") })));

            // the copy's progress report waits here for the step, so the abort comes while the file is copied
            lock (runner.Status.CurrentStep)
            {
                copy.Start();
                while ((copy.ThreadState & ThreadState.WaitSleepJoin) == 0)
                {
                    Thread.Sleep(10);
                }
                runner.Abort();
            }
            copy.Join();

            Assert.IsType<RunnerAbortingException>(error.InnerException);
        }

        [Fact]
        public void APullCopyListsTheFoldersAndFilesInFilesIni()
        {
            var folder = TestFolder.Create();
            var package = Directory.CreateDirectory(Path.Combine(folder, "package")).FullName;
            Directory.CreateDirectory(Path.Combine(package, "data"));
            File.WriteAllText(Path.Combine(package, "data", "app.cab"), "cab");
            File.WriteAllText(Path.Combine(folder, "app.ini"), "ini");
            var runner = CreateRunner();
            runner.Settings.UsePullCopy = true;
            runner.Target.FileSystem.IndexedDirectory = folder;
            runner.FileCopy.AddDirectoryToExec(package);
            runner.FileCopy.AddFileToExec(Path.Combine(folder, "app.ini"), "setup.ini");

            // The runner service that pulls the files is reached through the target's service control manager, Windows'
            // own: the copy ends there, in its Copying stage, with files.ini written.
            Record.Exception(() => runner.FileCopy.Apply());
            Assert.Equal(RunnerStage.Copying, runner.Status.Stage);

            var ini = File.ReadAllLines(Path.Combine(folder, "files.ini"), Encoding.Unicode);
            Assert.Equal(new[]
            {
                "[dirs]", "d0=data",
                "[files]", "s0=" + Path.Combine(package, "data", "app.cab"), "t0=" + Path.Combine("data", "app.cab"),
                "s1=" + Path.Combine(folder, "app.ini"), "t1=setup.ini"
            }, ini);
        }

        [Fact]
        public void StepsAreNumberedByTheirContainers()
        {
            var runner = CreateRunner();
            var status = runner.Status;

            status.StartStep(new LocalStep());
            status.StartStep(new LocalStep());
            status.PushStep();
            status.StartStep(new LocalStep());
            status.PushStep();
            status.StartStep(new LocalStep());
            status.StartStep(new LocalStep());
            status.PopStep();
            status.PopStep();
            status.StartStep(new LocalStep());

            Assert.Equal(new[] { "1", "2", "2.1", "2.1.1", "2.1.2", "3" }, runner.GetStatus().Steps.Select(step => step.Number));
        }

        [Fact]
        public void FreeModeKeepsTheDefaultTargetServiceDirectory()
        {
            TestDatabase.Create();
            var settings = new RemoteRunnerSettings("TestRunner") { RemoteDirectory = "Other", SharePath = "C$" };

            TargetServiceSettings.Current.Initialize(settings);

            Assert.Equal(RemoteRunnerSettings.DefaultRemoteDirectory, settings.RemoteDirectory);
            Assert.Equal("", settings.SharePath);
            Assert.Throws<ProModeRequiredException>(() => TargetServiceSettings.Current.RemoteDirectory.Value = "Other");
        }

        private static RemoteRunner CreateRunner(params IRunnerStep[] steps)
        {
            var settings = new RemoteRunnerSettings("TestRunner") { ComputerName = "unreachable.invalid", UserName = @"OFFICE\admin" };
            settings.Steps.AddRange(steps);
            return new RemoteRunner(settings);
        }

        private sealed class LocalStep : IRunnerStepLocal
        {
            public string Title => "Local step";

            public bool IsEnabled => true;

            public StepErrorMode ErrorMode => StepErrorMode.StopProcess;

            public bool CanRun(RemoteRunner runner) => true;

            public void Execute(RunnerStepStatus status)
            {
            }
        }
    }
}
