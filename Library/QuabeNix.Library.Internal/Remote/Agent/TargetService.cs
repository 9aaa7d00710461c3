using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;
using QuabeNix.Diagnostics;
using QuabeNix.Net;
using QuabeNix.Properties;

namespace QuabeNix.Remote.Agent
{
    /// <summary>
    /// The runner service on the target, installed in the indexed directory through the target's service control
    /// manager. Each start runs one job given by its start arguments ("run", command line, working folder or "copy",
    /// files.ini, exec folder), writes the job's output to output.txt beside it and stops with the job's return code
    /// as its service-specific exit code.
    /// </summary>
    internal sealed class TargetService
    {
        private const Int32 ScManagerAllAccess = 0xF003F;
        private const Int32 ServiceAllAccess = 0xF01FF;
        private const Int32 ServiceWin32OwnProcess = 0x10;
        private const Int32 ServiceDemandStart = 3;
        private const Int32 ServiceErrorNormal = 1;
        private const Int32 ServiceControlStop = 1;
        private const Int32 ServiceStopped = 1;
        private const Int32 ErrorServiceSpecificError = 1066;

        [NotNull] private readonly Target _target;
        private Boolean _isInstalled;

        internal TargetService([NotNull] Target target)
        {
            _target = target;
        }

        [NotNull]
        internal Target Target
        {
            get { return _target; }
        }

        [NotNull]
        private RemoteRunnerSettings Settings
        {
            get { return Target.Runner.Settings; }
        }

        [NotNull]
        private Status Status
        {
            get { return Target.Runner.Status; }
        }

        [NotNull]
        private String Name
        {
            get { return Settings.RunnerName + Target.FileSystem.Index.AsString(); }
        }

        [NotNull]
        private String FileName
        {
            get { return Settings.RunnerName + ".exe"; }
        }

        [NotNull]
        private String OutputFile
        {
            get { return Path.Combine(Target.FileSystem.IndexedDirectory, "output.txt"); }
        }

        /// <summary>The account the service runs as: null for LocalSystem, .\user for a local account.</summary>
        [CanBeNull]
        private String Account
        {
            get
            {
                if (Settings.RunAsLocalSystem || Settings.UserName.IsEmpty())
                    return null;

                return Network.IsLocalDomain(Settings.UserName.ParseDomain()) ? @".\" + Settings.UserName.ParseUserName() : Settings.UserName;
            }
        }

        /// <summary>Copies the service program to the target and installs the service unless it is there.</summary>
        internal void Initialize()
        {
            var binary = Path.Combine(Target.FileSystem.IndexedDirectory, FileName);
            try
            {
                if (!File.Exists(binary))
                    File.WriteAllBytes(binary, LibraryInternalResources.Service);
            }
            catch (Exception ex)
            {
                throw Errors.FileAccessError("Failed to copy the runner service to target", ex, binary);
            }

            UseService(service => 0);
        }

        internal void RunCommand([NotNull] IRunnerStepRemote step)
        {
            Status.CurrentStep.ResetOutput();
            var code = Run("run", step.CommandLine, Target.FileSystem.LocalExecPath);
            var output = ReadOutput();
            if (Settings.MaxOutputSize > 0 && output.Length > Settings.MaxOutputSize)
                output = output.Substring(output.Length - Settings.MaxOutputSize);

            Status.CurrentStep.SetReturnCode(code, Win32.GetWin32ErrorMessage(code), output);
        }

        /// <summary>Has the service pull the files that files.ini lists into the exec folder.</summary>
        internal void RunFileCopy()
        {
            var code = Run("copy", Path.Combine(Target.FileSystem.LocalIndexedDirectory, "files.ini"), Target.FileSystem.LocalExecPath);
            if (code == 0)
                return;

            // The output names the call that failed, then the indexes of the file and the folder it was at
            var detail = ReadOutput().Split(' ');
            Int32 fileIndex, directoryIndex;
            throw new PullCopyFailedException(code, detail[0], Target.Runner.FileCopy.GetPullCopyFilePath(
                detail.Length > 1 && Int32.TryParse(detail[1], out fileIndex) ? fileIndex : -1,
                detail.Length > 2 && Int32.TryParse(detail[2], out directoryIndex) ? directoryIndex : -1));
        }

        internal void RunReboot([NotNull] IRunnerStepReboot step, Boolean waitForReconnect)
        {
            Run("run", "shutdown.exe /r /f /t 5", Target.FileSystem.LocalIndexedDirectory);
            if (!waitForReconnect)
                return;

            WaitUntil(() => !Directory.Exists(Target.FileSystem.IndexedDirectory));
            WaitForReconnect();
        }

        /// <summary>Tells whether the error means that the target dropped off the network, as it does when it restarts.</summary>
        internal Boolean IsReconnectException([NotNull] Exception ex)
        {
            return ex is TargetDisappearedException || ex is ConnectionAbortedException || ex is UnexpectedNetworkErrorException ||
                   ex is RpcServiceUnavailableException || ex is ServiceManagerRpcCallFailedException || Win32.IsWin32Error(ex, 64L);
        }

        internal void WaitForReconnect()
        {
            Status.IsReconnecting = true;
            try
            {
                WaitUntil(TryReconnect);
            }
            finally
            {
                Status.IsReconnecting = false;
            }
        }

        /// <summary>Stops and deletes the service.</summary>
        internal void Remove()
        {
            if (!_isInstalled)
                return;

            UseService(service =>
            {
                var status = new Win32.SERVICE_STATUS();
                if (Win32.ControlService(service, ServiceControlStop, ref status))
                    WaitForStop(service, false);

                if (!Win32.DeleteService(service))
                    throw GetServiceManagerError(Marshal.GetLastWin32Error());

                return 0;
            });
            _isInstalled = false;
        }

        private Int32 Run([NotNull] params String[] arguments)
        {
            FileSystem.TryDeleteFile(OutputFile);

            return UseService(service =>
            {
                if (!Win32.StartService(service, arguments.Length, arguments))
                    throw GetServiceManagerError(Marshal.GetLastWin32Error());

                var status = WaitForStop(service, true);
                return status.Win32ExitCode == ErrorServiceSpecificError ? status.ServiceSpecificExitCode : status.Win32ExitCode;
            });
        }

        [NotNull]
        private String ReadOutput()
        {
            try
            {
                return File.Exists(OutputFile) ? File.ReadAllText(OutputFile) : String.Empty;
            }
            catch (Exception ex)
            {
                throw Errors.FileAccessError("Failed to read the output on target", ex, OutputFile);
            }
        }

        private Win32.SERVICE_STATUS WaitForStop(IntPtr service, Boolean canAbort)
        {
            var started = DateTime.Now;
            var status = new Win32.SERVICE_STATUS();
            while (true)
            {
                if (!Win32.QueryServiceStatus(service, ref status))
                    throw GetServiceManagerError(Marshal.GetLastWin32Error());

                if (status.CurrentState == ServiceStopped)
                    return status;

                if (canAbort)
                    Status.TestAbort();

                if (started.Elapsed() > Settings.Timeout)
                    throw new ProcessTimeoutException("The runner service did not finish within " + Settings.Timeout);

                Thread.Sleep(500);
            }
        }

        private void WaitUntil([NotNull] Func<Boolean> condition)
        {
            var started = DateTime.Now;
            while (!condition())
            {
                Status.TestAbort();
                if (started.Elapsed() > Settings.Timeout)
                    throw new RebootTimeoutException("The target did not restart within " + Settings.Timeout);

                Thread.Sleep(1000);
            }
        }

        private Boolean TryReconnect()
        {
            try
            {
                Target.Connect();
                return Directory.Exists(Target.FileSystem.IndexedDirectory);
            }
            catch (RunnerException ex)
            {
                Log.Current.Debug(ex);
                return false;
            }
        }

        /// <summary>Opens the service on the target's service control manager, installing it the first time.</summary>
        private Int32 UseService([NotNull] Func<IntPtr, Int32> action)
        {
            var manager = Win32.OpenSCManager(Target.UncName, null, ScManagerAllAccess);
            if (manager == IntPtr.Zero)
                throw GetServiceManagerError(Marshal.GetLastWin32Error());

            try
            {
                var service = Win32.OpenService(manager, Name, ServiceAllAccess);
                if (service == IntPtr.Zero && !_isInstalled)
                {
                    var binaryPath = "\"" + Path.Combine(Target.FileSystem.LocalIndexedDirectory, FileName) + "\"";
                    service = Win32.CreateService(manager, Name, Name, ServiceAllAccess, ServiceWin32OwnProcess, ServiceDemandStart, ServiceErrorNormal,
                        binaryPath, null, null, null, Account, Account == null ? null : Settings.Password.ToUnsecureString());
                }

                if (service == IntPtr.Zero)
                    throw GetServiceManagerError(Marshal.GetLastWin32Error());

                _isInstalled = true;
                try
                {
                    return action(service);
                }
                finally
                {
                    Win32.CloseServiceHandle(service);
                }
            }
            finally
            {
                Win32.CloseServiceHandle(manager);
            }
        }

        [NotNull]
        private static RunnerException GetServiceManagerError(Int32 errorCode)
        {
            switch (errorCode)
            {
                case 5:
                    return new ServiceManagerAccessDeniedException();
                case 193:
                    return new ServiceUnsupportedSystemException();
                case 1053:
                    return new ServiceTimeoutException("The runner service did not respond in time");
                case 1057:
                    return new InvalidServiceAccountException();
                case 1069:
                    return new ServiceManagerLogonException(errorCode);
                case 1072:
                    return new ServiceMarkedForDeleteException();
                case 1115:
                    return new ShutdownInProgressException();
                case 1450:
                    return new SerivceManagerInsufficientResourcesException();
                case 1722:
                    return new RpcServiceUnavailableException();
                case 1726:
                    return new ServiceManagerRpcCallFailedException();
                default:
                    return new ServiceManagerException(errorCode);
            }
        }
    }
}
