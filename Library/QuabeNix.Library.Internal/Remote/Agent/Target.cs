using System;
using System.ComponentModel;
using System.IO;
using System.Runtime.InteropServices;
using QuabeNix.Diagnostics;
using QuabeNix.Net;

namespace QuabeNix.Remote.Agent
{
    /// <summary>Reaches the target computer: its IPC$ connection, the runner's folders and the runner service.</summary>
    internal sealed class Target
    {
        [NotNull] private readonly TargetFileSystem _fileSystem;
        [NotNull] private readonly RemoteRunner _runner;
        [NotNull] private readonly TargetService _service;
        private Boolean _isConnected;

        internal Target([NotNull] RemoteRunner runner)
        {
            _runner = runner;
            _fileSystem = new TargetFileSystem(this);
            _service = new TargetService(this);
        }

        [NotNull]
        internal RemoteRunner Runner
        {
            get { return _runner; }
        }

        [NotNull]
        internal TargetFileSystem FileSystem
        {
            get { return _fileSystem; }
        }

        [NotNull]
        internal TargetService Service
        {
            get { return _service; }
        }

        /// <summary>Get the name of the target computer.</summary>
        [NotNull]
        internal String Name
        {
            get
            {
                var settings = Runner.Settings;
                return settings.UseEffectiveComputerName ? Network.GetEffectiveHostName(settings.ComputerName) : settings.ComputerName;
            }
        }

        /// <summary>The computer's name as the root of its UNC paths.</summary>
        [NotNull]
        internal String UncName
        {
            get { return @"\\" + Network.MakeUncName(Name); }
        }

        /// <summary>Opens the IPC$ connection with the run's credentials.</summary>
        internal void Connect()
        {
            var path = UncName + @"\IPC$";
            try
            {
                var resource = new Win32.NetResource { ResourceType = Win32.ResourceType.Any, RemoteName = path };
                var result = Win32.WNetAddConnection2(resource, Runner.Settings.Password.ToUnsecureString(), Runner.Settings.UserName.IfEmpty(null), 0);
                if (result != 0)
                    throw new Win32Exception(result);

                _isConnected = true;
            }
            catch (Exception ex)
            {
                var error = Errors.FileAccessError("Failed to connect to target", ex, path);
                throw error is PathNotFoundException ? Errors.GetTargetOfflineException(error, Name) : error;
            }
        }

        /// <summary>Takes the runner's folder on the target and reads the target's details.</summary>
        internal void Prepare()
        {
            FileSystem.Prepare();

            var isDotNetInstalled = Directory.Exists(UncName + @"\ADMIN$\Microsoft.NET\Framework");
            var osVersion = GetOsVersion();
            lock (Runner.Status)
            {
                Runner.Status.Target.TargetDirectory = FileSystem.LocalIndexedDirectory;
                Runner.Status.Target.ExecDirectory = FileSystem.LocalExecPath;
                Runner.Status.Target.IsDotNetInstalled = isDotNetInstalled;
                Runner.Status.Target.OsVersion = osVersion;
            }
        }

        /// <summary>Empties the exec folder for a remote step, keeping the files copied so far in the cache.</summary>
        internal void PrepareStep()
        {
            try
            {
                Runner.FileCopy.Cache.Clear();
                FileSystem.ResetExecDirectory();
            }
            catch (Exception ex)
            {
                throw Errors.FileAccessError("Failed to prepare the exec folder on target", ex, FileSystem.ExecPath);
            }

            Runner.Status.CurrentStep.ClearCopyDetails();
            Runner.Status.CurrentStep.FileCopyStarted = DateTime.Now;
        }

        /// <summary>Removes the runner service and folder and closes the connection; never throws.</summary>
        internal void FinalCleanup()
        {
            try
            {
                try
                {
                    Service.Remove();
                    FileSystem.Cleanup();
                }
                finally
                {
                    if (_isConnected)
                    {
                        _isConnected = false;
                        Win32.WNetCancelConnection(UncName + @"\IPC$", true);
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Current.Debug(ex);
            }
        }

        /// <summary>Reads the structure that a netapi32 call returned and frees its buffer.</summary>
        internal static T ReadNetInfo<T>(Int32 result, IntPtr buffer)
        {
            if (result != 0)
                throw new Win32Exception(result);

            try
            {
                return (T)Marshal.PtrToStructure(buffer, typeof(T));
            }
            finally
            {
                Win32.NetApiBufferFree(buffer);
            }
        }

        private OperatingSystemVersion GetOsVersion()
        {
            try
            {
                IntPtr buffer;
                var info = ReadNetInfo<Win32.SERVER_INFO_101>(Win32.NetServerGetInfo(UncName, 101, out buffer), buffer);
                var version = (OperatingSystemVersion)((info.VersionMajor & 0x0F) * 100 + info.VersionMinor);

                return Enum.IsDefined(typeof(OperatingSystemVersion), version) ? version : OperatingSystemVersion.Unknown;
            }
            catch (Win32Exception ex)
            {
                Log.Current.Debug(ex);
                return OperatingSystemVersion.Unknown;
            }
        }
    }
}
