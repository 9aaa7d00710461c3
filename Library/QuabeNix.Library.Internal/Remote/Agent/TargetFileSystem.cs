using System;
using System.ComponentModel;
using System.IO;

namespace QuabeNix.Remote.Agent
{
    /// <summary>
    /// The runner's folders on the target, reached through the target's share (ADMIN$ unless the settings name
    /// another): the remote directory, the runner's indexed directory in it and the exec folder.
    /// </summary>
    internal sealed class TargetFileSystem
    {
        private const Int32 NerrNetNameNotFound = 2310;

        [NotNull] private readonly Target _target;

        // Held open while the runner owns its indexed directory, so that other runners take the next index
        [CanBeNull] private FileStream _lock;

        internal TargetFileSystem([NotNull] Target target)
        {
            _target = target;
            IndexedDirectory = String.Empty;
            LocalIndexedDirectory = String.Empty;
        }

        /// <summary>The runner's own folder, as a UNC path.</summary>
        [NotNull]
        internal String IndexedDirectory { get; set; }

        /// <summary>The runner's own folder, as the target sees it.</summary>
        [NotNull]
        internal String LocalIndexedDirectory { get; private set; }

        internal Int32 Index { get; private set; }

        [NotNull]
        internal String ExecPath
        {
            get { return Path.Combine(IndexedDirectory, "exec"); }
        }

        [NotNull]
        internal String LocalExecPath
        {
            get { return Path.Combine(LocalIndexedDirectory, "exec"); }
        }

        /// <summary>Takes the first numbered folder under the remote directory that no other runner holds.</summary>
        internal void Prepare()
        {
            var settings = _target.Runner.Settings;
            var share = settings.SharePath.IfEmpty("ADMIN$");
            var directory = Path.Combine(_target.UncName + @"\" + share, settings.RemoteDirectory);
            try
            {
                IntPtr buffer;
                var shareInfo = Target.ReadNetInfo<Win32.SHARE_INFO_2>(Win32.NetShareGetInfo(_target.UncName, share, 2, out buffer), buffer);

                for (var index = 0; _lock == null; index++)
                {
                    var indexedDirectory = Path.Combine(directory, index.AsString());
                    Directory.CreateDirectory(indexedDirectory);
                    try
                    {
                        _lock = new FileStream(Path.Combine(indexedDirectory, "lock"), FileMode.Create, FileAccess.Write, FileShare.None);
                    }
                    catch (IOException ex) when (Win32.IsWin32Error(ex, 32L))
                    {
                        continue;
                    }

                    Index = index;
                    IndexedDirectory = indexedDirectory;
                    LocalIndexedDirectory = Path.Combine(shareInfo.Path, settings.RemoteDirectory, index.AsString());
                }
            }
            catch (Win32Exception ex) when (ex.NativeErrorCode == NerrNetNameNotFound)
            {
                throw new AdminSharesDisabledException("The share " + share + " is not available on the target", directory);
            }
            catch (Exception ex)
            {
                throw Errors.FileAccessError("Failed to create the runner's folder on target", ex, directory);
            }
        }

        internal void CreateExecDirectory([NotNull] String directory)
        {
            var path = Path.Combine(ExecPath, directory);
            try
            {
                Directory.CreateDirectory(path);
            }
            catch (Exception ex)
            {
                throw Errors.FileAccessError("Failed to create directory on target", ex, path);
            }
        }

        internal void ResetExecDirectory()
        {
            if (Directory.Exists(ExecPath))
                Directory.Delete(ExecPath, true);

            Directory.CreateDirectory(ExecPath);
            SetExecDirectoryExists(true);
        }

        /// <summary>Deletes the runner's folder and gives up its index.</summary>
        internal void Cleanup()
        {
            if (_lock == null)
                return;

            _lock.Dispose();
            _lock = null;
            SetExecDirectoryExists(false);
            Directory.Delete(IndexedDirectory, true);
        }

        private void SetExecDirectoryExists(Boolean exists)
        {
            lock (_target.Runner.Status)
                _target.Runner.Status.Target.ExecDirectoryExists = exists;
        }
    }
}
