/*
 * Gathers the files and directory trees a remote step needs. In Apply, it expands them into a map
 * from source path to a path relative to the target's exec directory, plus a set of relative
 * directories, and delivers both to the target. Callers register work with AddDirectoryToExec and
 * AddFileToExec before calling Apply, and Apply clears those registrations afterwards whatever the
 * outcome. When pull copy is enabled and allowed, the plan is written as an INI file into the
 * target's indexed directory, the service is asked to fetch it, and GetPullCopyFilePath maps
 * indices reported back to source paths. Otherwise each file is pushed through RemoteFileCache,
 * with a retry when the service reconnects.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace QuabeNix.Remote.Agent
{
    /// <summary>Collects file copy data and buffers for efficient file transfer.</summary>
    internal sealed class FileCopy : IFileCopy
    {
        [NotNull] private readonly RemoteFileCache _cache;
        [NotNull] private readonly List<String> _copyDirectories = new List<String>();
        /// <summary>
        /// Keyed by source path, ignoring case under the current culture, so registering the same
        /// source twice keeps only the last target name.
        /// </summary>
        [NotNull] private readonly Dictionary<String, String> _copyFiles = new Dictionary<String, String>(StringComparer.CurrentCultureIgnoreCase);

        // List of files to delete when the operation completes
        private readonly List<String> _cleanupFiles = new List<String>();
        [NotNull] private readonly RemoteRunner _runner;
        /// <summary>
        /// Directory and source-file lists from the last pull copy, in the same order as the dN and
        /// sN/tN keys written to the INI file, so index N here matches entry N there.
        /// </summary>
        private readonly List<string> _pullDirs = new List<string>();
        private readonly List<string> _pullSourceFiles = new List<string>();

        internal FileCopy([NotNull] RemoteRunner runner)
        {
            AllowPullCopy = true;
            _runner = runner;
            _cache = new RemoteFileCache(this);
        }
        [NotNull]
        internal RemoteFileCache Cache
        {
            get { return _cache; }
        }

        [NotNull]
        internal RemoteRunner Runner
        {
            get { return _runner; }
        }
        [NotNull]
        private String FilesIniFileName
        {
            // Location of the pull-copy plan. It sits under the target's indexed directory, which
            // is also where RemoteFileCache keeps its cache folder.
            get { return Path.Combine(Runner.Target.Service.Target.FileSystem.IndexedDirectory, "files.ini"); }
        }

        public void AddDirectoryToExec(String sourceDirectory)
        {
            _copyDirectories.Add(sourceDirectory);
        }
        public void AddFileToExec([NotNull] String source, Boolean cleanup = false)
        {
            AddFileToExec(source, null, cleanup);
        }

        public void AddFileToExec([NotNull] String source, String target, Boolean cleanup = false)
        {
            if (source == null) throw new ArgumentNullException("source");

            // A null target puts the file at the root of the exec path under its own file name;
            // for example, C:\src\setup.exe maps to setup.exe.
            _copyFiles[source] = target ?? FileSystem.TryGetFileName(source);

            if (cleanup)
                _cleanupFiles.Add(source);
        }

        /// <summary>
        /// Starts true, and Apply resets it to true in its finally block, so turning it off affects
        /// a single Apply only.
        /// </summary>
        public Boolean AllowPullCopy { get; set; }

        internal void Apply()
        {
            Runner.Status.SetStage(RunnerStage.Copying);
            try
            {
                Runner.Status.TestAbort();

                // Byte totals are added to the current step before any copying starts, so progress
                // can be reported against FileBytesToCopy.
                CountBytesToCopy();
                Runner.Status.TestAbort();

                var filesToCopy = new Dictionary<String, String>(StringComparer.CurrentCultureIgnoreCase);
                var directoriesToCreate = new HashSet<String>(StringComparer.CurrentCultureIgnoreCase);

                // Directory trees are expanded first and explicit files are merged afterwards, so
                // an AddFileToExec target wins over the name a directory scan produced for the
                // same source.
                foreach (var copyDirectory in _copyDirectories)
                {
                    GetCopyDirectory(copyDirectory, String.Empty, filesToCopy, directoriesToCreate);
                }

                foreach (var copyFileToPair in _copyFiles)
                {
                    filesToCopy[copyFileToPair.Key] = copyFileToPair.Value;
                }

                if (Runner.Settings.UsePullCopy &&AllowPullCopy)
                {
                    _pullDirs.Clear();
                    _pullSourceFiles.Clear();
                    // GetTempFileName creates an empty file. It is deleted at once so the INI
                    // writes start with no file, and the finally block removes it whatever
                    // happens.
                    var puller = Path.GetTempFileName();
                    try
                    {
                        File.Delete(puller);
                        var i = 0;
                        var pairs = new Dictionary<string, string>();
                        // Ordering by length puts every parent before its subdirectories, because
                        // a subdirectory's relative path is longer than its parent's; for example,
                        // bin (3) comes before bin\x64 (7).
                        foreach (var directory in directoriesToCreate.OrderBy(item => Assert.NotNull(item).Length))
                        {
                            pairs["d"+i] = directory;
                            _pullDirs.Add(directory);
                            i++;
                        }
                        FileSystem.WriteIniFileSection(puller, "dirs", pairs);
                        pairs.Clear();
                        i = 0;
                        foreach (var pair in filesToCopy)
                        {
                            // Each file becomes a pair sN/tN, holding the source path and the
                            // target path relative to the exec directory.
                            pairs["s"+i] = pair.Key;
                            pairs["t"+i] = pair.Value;
                            _pullSourceFiles.Add(pair.Key);
                            i++;
                        }
                        FileSystem.WriteIniFileSection(puller, "files", pairs);
                        // The plan is staged as files.ini.tmp and then moved into place, so the
                        // target sees either no files.ini or a complete one. The old file is
                        // removed first because File.Move fails when the destination exists.
                        FileSystem.TryDeleteFile(FilesIniFileName);
                        var tempFile = FilesIniFileName + ".tmp";
                        File.Copy(puller, tempFile);
                        File.Move(tempFile, FilesIniFileName);
                    }
                    finally
                    {
                        FileSystem.TryDeleteFile(puller);
                    }

                    // On this path no file bytes are sent from here, so this method does not
                    // advance FileBytesCopied.
                    Runner.Target.Service.RunFileCopy();
                }
                else
                {
                    // In push mode, directories are created on the target before any file is
                    // copied into them.
                    foreach (var directory in directoriesToCreate)
                    {
                        Runner.Status.TestAbort();
                        Runner.Target.FileSystem.CreateExecDirectory(directory);
                    }

                    foreach (var pair in filesToCopy)
                    {
                        Runner.Status.TestAbort();
                        // A missing source stops the whole Apply with PathNotFoundException
                        // instead of skipping that file.
                        if (!File.Exists(pair.Key))
                        {
                            throw new PathNotFoundException("File not found on source", pair.Key);
                        }
                 
                        CopyFile(
                            pair.Key,
                            Path.Combine(Runner.Target.FileSystem.ExecPath, pair.Value));
                    }
                }
            }
            finally
            {
                // Registrations are cleared even on failure or abort, so the next step starts from
                // an empty set.
                _copyFiles.Clear();
                _copyDirectories.Clear();
                AllowPullCopy = true;
            }

            // Cleanup
            _cleanupFiles.ForEach(item => FileSystem.TryDeleteFile(item));
            // Source files marked for cleanup are deleted only when Apply got past the try block.
            // When Apply throws, they stay listed and are deleted by a later Apply that completes.
            _cleanupFiles.Clear();
        }

        private void CopyFile(String sourceFileName, String targetFileName)
        {
            // Retries the same file without limit while the failure counts as a reconnect case: it
            // waits for the service to reconnect and starts the copy again. An abort or any other
            // error ends the loop by throwing.
            while (true)
                try
                {
                    Runner.Status.TestAbort();

                    // The callback reports a running total, so only the difference from the
                    // previous report is added; for example, reports of 4096 then 10240 add 4096
                    // and then 6144. The baseline resets on each attempt.
                    var lastCopy = 0L;

                    Cache.CopyFile(sourceFileName, targetFileName, Runner.Settings.BandwidthThrottlePercent, (total, copied) =>
                    {
                        Runner.Status.CurrentStep.FileBytesCopied += copied - lastCopy;
                        lastCopy = copied;

                        Runner.Status.TestAbort();
                        return false;
                    });
                    break;
                }
                catch (RunnerAbortingException)
                {
                    // Aborts pass through unchanged, so they are never treated as a copy failure
                    // and retried.
                    throw;
                }
                catch (Exception ex)
                {
                    // Wrapped first, so IsReconnectException judges the wrapped exception rather
                    // than the raw one.
                    var exception = Errors.FileAccessError("Failed to copy file to target", ex, targetFileName);

                    if (Runner.Target.Service.IsReconnectException(exception))
                        Runner.Target.Service.WaitForReconnect();
                    else throw exception;
                }
        }

        /// <summary>
        /// Adds the size of every registered file, and of every file under each registered
        /// directory, to the current step's FileBytesToCopy. It adds to the existing value rather
        /// than resetting it.
        /// </summary>
        internal void CountBytesToCopy()
        {
            foreach (var copyDirectory in _copyDirectories)
            {
                Runner.Status.CurrentStep.FileBytesToCopy += CountDirectoryBytesToCopy(copyDirectory);
            }
            foreach (var sourceFile in _copyFiles.Keys)
            {
                Runner.Status.CurrentStep.FileBytesToCopy += CountFileBytesToCopy(sourceFile);
            }
        }

        private Int64 CountDirectoryBytesToCopy([NotNull] String directory)
        {
            try
            {
                // Recurses into each subdirectory, and any failure is rethrown as a file access
                // error for the directory being read.
                return Directory.GetFiles(directory).Sum(item => CountFileBytesToCopy(Assert.NotNull(item))) +
                       Directory.GetDirectories(directory).Sum(item => CountDirectoryBytesToCopy(Assert.NotNull(item)));
            }
            catch (Exception ex)
            {
                throw Errors.FileAccessError("Failed to copy directory to target", ex, directory);
            }
        }

        private Int64 CountFileBytesToCopy([NotNull] String installFileName)
        {
            // Checked for each file, so an abort during a large scan is noticed between files.
            Runner.Status.TestAbort();

            try
            {
                return new FileInfo(installFileName).Length;
            }
            catch (Exception ex)
            {
                throw Errors.FileAccessError("Failed to read file on source", ex, installFileName);
            }
        }

        /// <summary>
        /// Recursively fills fileNames with source path to relative target path, and directoryNames
        /// with every relative subdirectory. The root call passes an empty prefix, so the root
        /// itself is not added. Example: C:\pkg holding setup.exe and bin\x.dll yields the files
        /// setup.exe and bin\x.dll, and the directory bin.
        /// </summary>
        private void GetCopyDirectory([NotNull] String sourceDirectory, String targetSubDirectory, IDictionary<String, String> fileNames, [NotNull] ISet<String> directoryNames)
        {
            if (fileNames == null) throw new ArgumentNullException("fileNames");

            Runner.Status.TestAbort();

            if (targetSubDirectory.IsNotEmpty())
                directoryNames.Add(targetSubDirectory);

            try
            {
                foreach (var fileName in Directory.GetFiles(sourceDirectory))
                {
                    // autorun.inf is left out at every level, compared without regard to case.
                    if (!FileSystem.TryGetFileName(fileName).EqualsIgnoreCase("autorun.inf"))
                        fileNames[fileName] = Path.Combine(targetSubDirectory, FileSystem.TryGetFileName(fileName));
                }

                foreach (var directory in Directory.GetDirectories(sourceDirectory))
                {
                    GetCopyDirectory(directory, Path.Combine(targetSubDirectory, FileSystem.TryGetFileName(directory)), fileNames, directoryNames);
                }
            }
            catch (RunnerAbortingException)
            {
                throw;
            }
            catch (Exception ex)
            {
                throw Errors.FileAccessError("Failed to read source directory", ex, sourceDirectory);
            }
        }

        /// <summary>
        /// A file index in range takes precedence over the directory index. An empty string is
        /// returned when neither index is in range, which includes any negative value.
        /// </summary>
        public string GetPullCopyFilePath(int lastCopyFileIndex, int lastCopyDirIndex)
        {
            if (lastCopyFileIndex > -1 && lastCopyFileIndex < _pullSourceFiles.Count) return _pullSourceFiles[lastCopyFileIndex];
            if (lastCopyDirIndex > -1 && lastCopyDirIndex < _pullDirs.Count) return _pullDirs[lastCopyDirIndex];
            return string.Empty;
        }
    }
}
