/*
 * Remembers, for each source path, a Guid for the file already sent to the target and where that
 * file now sits, so repeated copies of the same source avoid a second transfer. CopyFile either
 * transfers and records a file, or reuses the earlier copy: it moves the file out of the cache
 * folder, or copies it from its current location. Clear moves every file placed since the last
 * Clear into the cache folder under its Guid name. CachedFiles is left intact, so a later CopyFile
 * can move the file back.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace QuabeNix.Remote.Agent
{
    /// <summary>Manages local and remote caching of file for file copy.</summary>
    [PublicAPI]
    internal sealed class RemoteFileCache
    {
        [NotNull] private readonly FileCopy _fileCopy;

        internal RemoteFileCache([NotNull] FileCopy fileCopy)
        {
            _fileCopy = fileCopy;
            // CachedFiles maps source path to Guid and is never emptied. CopiedFiles maps Guid to
            // the file's current path outside the cache and is emptied by Clear.
            CachedFiles = new Dictionary<String, Guid>();
            CopiedFiles = new Dictionary<Guid, String>();
        }

        [NotNull]
        internal FileCopy FileCopy
        {
            get { return _fileCopy; }
        }

        [NotNull]
        private String CachePath
        {
            get { return Path.Combine(FileCopy.Runner.Target.FileSystem.IndexedDirectory, "cache"); }
        }

        [NotNull]
        private Dictionary<String, Guid> CachedFiles { get; set; }

        [NotNull]
        private Dictionary<Guid, String> CopiedFiles { get; set; }

        internal void Clear()
        {
            if (!Directory.Exists(CachePath))
            {
                FileSystem.CreateFullPath(CachePath);
            }

            // Keys are copied to an array because entries are removed during the loop.
            foreach (var fileGuid in CopiedFiles.Keys.ToArray())
            {
                var filePath = Assert.NotNull(CopiedFiles[fileGuid]);
                File.Move(filePath, Path.Combine(CachePath, fileGuid.ToString()));
                CopiedFiles.Remove(fileGuid);
            }
        }

        internal void CopyFile([NotNull] string localFilePath, [NotNull] String fileAccessPath, Int32 throttledPercent, [NotNull] Func<Int64, Int64, Boolean> statusCallback)
        {
            if (CachedFiles.ContainsKey(localFilePath))
            {
                var fileGuid = CachedFiles[localFilePath];
                var localFileSize = new FileInfo(localFilePath).Length;

                // The file has not been placed since the last Clear, so it is in the cache folder
                // and is moved, not copied, to the new path.
                if (!CopiedFiles.ContainsKey(fileGuid))
                {
                    File.Move(Path.Combine(CachePath, fileGuid.ToString()), fileAccessPath);
                    CopiedFiles[fileGuid] = fileAccessPath;
                }
                else if (!CopiedFiles[fileGuid].EqualsIgnoreCase(fileAccessPath))
                {
                    // The file was already placed elsewhere in this round, so a second copy is
                    // made from that location. A case-insensitive match on the same path needs no
                    // work.
                    File.Copy(CopiedFiles[fileGuid], fileAccessPath);
                }

                // Report the file as fully copied
                statusCallback(localFileSize, localFileSize);

                return;
            }

            // Send the file to the target's staging location
            var transferId = Guid.NewGuid();
            // Entries are recorded only after ThrottledFileCopy returns, so a transfer that throws
            // is not cached and will be sent in full next time.
            FileSystem.ThrottledFileCopy(localFilePath, fileAccessPath, throttledPercent, statusCallback);

            // Track the file
            CopiedFiles[transferId] = fileAccessPath;
            CachedFiles[localFilePath] = transferId;
        }
    }
}
