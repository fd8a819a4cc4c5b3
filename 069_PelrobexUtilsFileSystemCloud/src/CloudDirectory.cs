using Azure.Storage.Blobs;
using Azure.Storage.Blobs.Models;
using Pelrobex.Utils.FileSystem.Cloud.Internal;
using Pelrobex.Utils.FileSystem.Model;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;

namespace Pelrobex.Utils.FileSystem.Cloud
{
    /// <summary>
    /// Maps folder operations onto blob name prefixes in a container, since blob storage has no
    /// real folders; a folder exists only while some blob sits under its prefix.
    /// </summary>
    public class CloudDirectory : IDirectory
    {
        private readonly IFileSystem _fs;
        private readonly CloudClientFactory _factory;
        private readonly BlobPathMapper _mapper;

        public CloudDirectory(IFileSystem fs, CloudClientFactory factory, BlobPathMapper mapper)
        {
            _fs = fs;
            _factory = factory;
            _mapper = mapper;
        }

        public IFileSystem FileSystem => _fs;

        public bool Exists(string path)
        {
            if (string.IsNullOrEmpty(path)) return false;

            // The mapper splits a path into a container name and a blob prefix, which may be empty
            // for the container root.
            var (container, prefix) = _mapper.Map(path);

            var containerClient = _factory.GetContainerClient(container);
            // A missing container means no folder, so no blob listing is attempted.
            if (!containerClient.Exists()) return false;

            // The trailing slash keeps "data" from matching blobs under "database/".
            var searchPrefix = NormalizePrefix(prefix);
            // An empty prefix is the container root, which exists whenever the container does.
            if (string.IsNullOrEmpty(searchPrefix)) return true;

            // A "directory" exists if there's at least one blob with this prefix
            foreach (var blobItem in containerClient.GetBlobs(new GetBlobsOptions { Prefix = searchPrefix }))
            {
                // Only the first listed blob is needed, so enumeration stops after one page at
                // most.
                return true;
            }

            return false;
        }


        public string[] GetFiles(string path)
        {
            return GetFiles(path, "*", SearchOption.TopDirectoryOnly);
        }

        public string[] GetFiles(string path, string searchPattern)
        {
            return GetFiles(path, searchPattern, SearchOption.TopDirectoryOnly);
        }

        public string[] GetFiles(string path, string searchPattern, SearchOption searchOption)
        {
            try
            {
                return ListFiles(path, searchPattern, searchOption);
            }
            catch (Azure.RequestFailedException ex) when (_mapper.IsScoped && CloudErrors.IsMissingContainer(ex))
            {
                return new string[0];
            }
        }

        private string[] ListFiles(string path, string searchPattern, SearchOption searchOption)
        {
            var (container, prefix) = _mapper.Map(path);

            var containerClient = _factory.GetContainerClient(container);
            var searchPrefix = NormalizePrefix(prefix);

            var files = new List<string>();

            if (searchOption == SearchOption.TopDirectoryOnly)
            {
                // Use hierarchy traversal for efficiency when not recursive
                var hierarchyItems = containerClient.GetBlobsByHierarchy(new GetBlobsByHierarchyOptions { Delimiter = "/", Prefix = searchPrefix });
                foreach (var blobItem in hierarchyItems)
                {
                    // Names ending in "/" are folder marker blobs and are left out of the file
                    // list.
                    if (blobItem.IsBlob && !blobItem.Blob.Name.EndsWith("/"))
                    {
                        var fileName = System.IO.Path.GetFileName(blobItem.Blob.Name);
                        // The ".imanfolder" marker written by CreateDirectory is hidden from
                        // top-level listings, but the recursive branch below does not filter it.
                        if (!string.Equals(fileName, ".imanfolder", StringComparison.Ordinal) &&
                            MatchesPattern(fileName, searchPattern))
                        {
                            files.Add(_mapper.ToPath(container, blobItem.Blob.Name));
                        }
                    }
                }
            }
            else
            {
                // A flat listing of every blob under the prefix covers all depths; the pattern is
                // tested against the last name segment only.
                var blobs = containerClient.GetBlobs(new GetBlobsOptions { Prefix = searchPrefix });
                foreach (var blobItem in blobs)
                {
                    if (!blobItem.Name.EndsWith("/") && MatchesPattern(System.IO.Path.GetFileName(blobItem.Name), searchPattern))
                    {
                        files.Add(_mapper.ToPath(container, blobItem.Name));
                    }
                }
            }

            return files.ToArray();
        }

        public string[] GetDirectories(string path)
        {
            return GetDirectories(path, "*", SearchOption.TopDirectoryOnly);
        }

        public string[] GetDirectories(string path, string searchPattern)
        {
            return GetDirectories(path, searchPattern, SearchOption.TopDirectoryOnly);
        }



        public string[] GetDirectories(string path, string searchPattern, SearchOption searchOption)
        {
            try
            {
                return ListDirectories(path, searchPattern, searchOption);
            }
            catch (Azure.RequestFailedException ex) when (_mapper.IsScoped && CloudErrors.IsMissingContainer(ex))
            {
                return new string[0];
            }
        }

        private string[] ListDirectories(string path, string searchPattern, SearchOption searchOption)
        {
            var (container, prefix) = _mapper.Map(path);

            var containerClient = _factory.GetContainerClient(container);
            var searchPrefix = NormalizePrefix(prefix);

            // A folder can come back both as a virtual prefix and as a marker blob, and the set
            // keeps only one of them.
            var directories = new HashSet<string>();
            var items = containerClient.GetBlobsByHierarchy(new GetBlobsByHierarchyOptions { Delimiter = "/", Prefix = searchPrefix });

            foreach (var blobItem in items)
            {
                string dirPath = null;
                if (blobItem.IsPrefix)
                {
                    dirPath = blobItem.Prefix;
                }
                else if (blobItem.IsBlob && blobItem.Blob.Name.EndsWith("/"))
                {
                    // Zero-byte blob acting as folder marker
                    dirPath = blobItem.Blob.Name;
                }

                if (dirPath != null)
                {
                    // Filter by searchPattern (simplified)
                    var localName = dirPath.Length >= searchPrefix.Length ? dirPath.Substring(searchPrefix.Length) : dirPath;
                    // Prefix entries keep their trailing slash, so the first segment is the folder
                    // name.
                    var simpleName = localName.Split('/')[0]; // First component is the directory name
                    
                    if (!string.IsNullOrEmpty(simpleName) && MatchesPattern(simpleName, searchPattern))
                    {
                        // Returned paths carry no trailing slash, which matches what callers pass
                        // back in.
                        directories.Add(_mapper.ToPath(container, dirPath.TrimEnd('/')));
                    }

                    // Subfolders are searched at every level whether or not their own name matches.
                    if (searchOption == SearchOption.AllDirectories && !string.IsNullOrEmpty(simpleName))
                    {
                        directories.UnionWith(ListDirectories(_mapper.ToPath(container, dirPath.TrimEnd('/')), searchPattern, searchOption));
                    }
                }
            }

            return directories.ToArray();
        }

        /// <summary>
        /// Null or empty input returns empty; anything else gets exactly one trailing slash.
        /// </summary>
        private static string NormalizePrefix(string prefix)
        {
            if (string.IsNullOrEmpty(prefix)) return string.Empty;
            return prefix.EndsWith("/") ? prefix : prefix + "/";
        }

        private static bool MatchesPattern(string input, string pattern)
        {
            // "*" and "*.*" match every name without building a regex, including names with no
            // dot.
            if (pattern == "*" || pattern == "*.*") return true;
            // Wildcards are turned into a regex after escaping, so "?" matches one character and
            // "*" any run; for example "*.txt" becomes "^.*\.txt$". Matching ignores case, while
            // blob names are case-sensitive.
            var regexPattern = "^" + Regex.Escape(pattern).Replace("\\*", ".*").Replace("\\?", ".") + "$";
            return Regex.IsMatch(input, regexPattern, RegexOptions.IgnoreCase | RegexOptions.CultureInvariant);
        }


        public IDirectoryInfo CreateDirectory(string path)
        {
            var (container, prefix) = _mapper.Map(path);

            // Ensure the container exists
            var containerClient = _factory.GetContainerClient(container);
            // Creating the container first lets a folder be made at a container that does not
            // exist yet.
            containerClient.CreateIfNotExists();

            var normalizedPrefix = NormalizePrefix(prefix);
            if (!string.IsNullOrEmpty(normalizedPrefix))
            {
                // Create folder marker
                var markerBlobName = normalizedPrefix + ".imanfolder";
                var blobClient = containerClient.GetBlobClient(markerBlobName);
                
                using (var ms = new MemoryStream())
                {
                    // Overwriting makes repeated creation of the same folder succeed.
                    blobClient.Upload(ms, overwrite: true);
                }
            }

            return _fs.DirectoryInfo.New(path);
        }

        public void Delete(string path)
        {
            Delete(path, recursive: false);
        }

        public void Delete(string path, bool recursive)
        {
            if (string.IsNullOrEmpty(path))
            {
                throw new ArgumentException("Path cannot be null or empty", nameof(path));
            }


            var (container, prefix) = _mapper.Map(path);
            var containerClient = _factory.GetContainerClient(container);
            var normalizedPrefix = NormalizePrefix(prefix);

            // List all blobs under this "directory"
            var blobsToDelete = new List<string>();
            // Everything under the prefix is collected before any deletion, so the list does not
            // change while being enumerated.
            var blobs = containerClient.GetBlobs(new GetBlobsOptions { Prefix = normalizedPrefix });
            
            foreach (var blobItem in blobs)
            {
                blobsToDelete.Add(blobItem.Name);
            }

            // Without recursion, any blob under the prefix other than this folder's own marker
            // counts as content and throws.
            if (!recursive && blobsToDelete.Any(n => n != normalizedPrefix && n != normalizedPrefix + ".imanfolder"))
            {
                throw new IOException($"The directory '{path}' is not empty.");
            }


            // Delete all blobs
            foreach (var blobName in blobsToDelete)
            {
                var blobClient = containerClient.GetBlobClient(blobName);
                blobClient.DeleteIfExists();
            }
        }

        public void Move(string sourceDirName, string destDirName)
        {
            if (string.IsNullOrEmpty(sourceDirName))
            {
                throw new ArgumentException("Source directory name cannot be null or empty", nameof(sourceDirName));
            }

            if (string.IsNullOrEmpty(destDirName))
            {
                throw new ArgumentException("Destination directory name cannot be null or empty", nameof(destDirName));
            }

            // Move is implemented as: copy all blobs with new prefix, then delete old ones

            var sourceFiles = GetFiles(sourceDirName, "*", System.IO.SearchOption.AllDirectories);

            var (sourceContainer, sourcePrefix) = _mapper.Map(sourceDirName);
            var (destContainer, destPrefix) = _mapper.Map(destDirName);

            var normalizedSource = NormalizePrefix(sourcePrefix);
            var normalizedDest = NormalizePrefix(destPrefix);

            var sourceContainerClient = _factory.GetContainerClient(sourceContainer);
            var destContainerClient = _factory.GetContainerClient(destContainer);

            // Ensure destination container exists
            destContainerClient.CreateIfNotExists();

            // Copy all blobs to new location
            foreach (var sourceFile in sourceFiles)
            {
                var sourceBlobName = _mapper.Map(sourceFile).Item2;
                // Each blob name keeps its path below the source prefix; with source "a/" and dest
                // "b/", "a/x/y.txt" becomes "b/x/y.txt".
                var relativePath = sourceBlobName.Substring(normalizedSource.Length);
                var destBlobName = normalizedDest + relativePath;

                var sourceBlobClient = sourceContainerClient.GetBlobClient(sourceBlobName);
                var destBlobClient = destContainerClient.GetBlobClient(destBlobName);

                // Copy blob
                var copyOperation = destBlobClient.StartCopyFromUri(sourceBlobClient.Uri);
                // The copy has to finish before the source blob is deleted, or the data could be
                // lost.
                copyOperation.WaitForCompletion();

                // Delete source blob
                sourceBlobClient.DeleteIfExists();
            }
        }


        public IDirectoryInfo GetParent(string path)
        {
            var parentPath = _fs.Path.GetDirectoryName(path);
            // No parent, as at a root, gives null rather than an object.
            return parentPath != null ? _fs.DirectoryInfo.New(parentPath) : null;
        }

        /// <summary>
        /// Blob folders store no timestamps, so every getter returns the current time and every
        /// setter does nothing.
        /// </summary>
        public DateTime GetCreationTime(string path) => DateTime.Now;
        public DateTime GetCreationTimeUtc(string path) => DateTime.UtcNow;
        public DateTime GetLastAccessTime(string path) => DateTime.Now;
        public DateTime GetLastAccessTimeUtc(string path) => DateTime.UtcNow;
        public DateTime GetLastWriteTime(string path) => DateTime.Now;
        public DateTime GetLastWriteTimeUtc(string path) => DateTime.UtcNow;

        public void SetCreationTime(string path, DateTime creationTime) { }
        public void SetCreationTimeUtc(string path, DateTime creationTimeUtc) { }
        public void SetLastAccessTime(string path, DateTime lastAccessTime) { }
        public void SetLastAccessTimeUtc(string path, DateTime lastAccessTimeUtc) { }
        public void SetLastWriteTime(string path, DateTime lastWriteTime) { }
        public void SetLastWriteTimeUtc(string path, DateTime lastWriteTimeUtc) { }

        /// <summary>
        /// Blob storage has no process-wide working folder.
        /// </summary>
        public string GetCurrentDirectory() => throw new NotSupportedException("Current directory is not supported for cloud blob storage.");
        public void SetCurrentDirectory(string path) => throw new NotSupportedException("Setting current directory is not supported for cloud blob storage.");

        /// <summary>
        /// Falls back to the path itself when no root can be taken from it.
        /// </summary>
        public string GetDirectoryRoot(string path) => _fs.Path.GetPathRoot(path) ?? path;
        public string[] GetLogicalDrives() => new string[0];

        // The enumerating forms list eagerly through the array forms above.
        public IEnumerable<string> EnumerateDirectories(string path) => GetDirectories(path);
        public IEnumerable<string> EnumerateDirectories(string path, string searchPattern) => GetDirectories(path, searchPattern);
        public IEnumerable<string> EnumerateDirectories(string path, string searchPattern, SearchOption searchOption) => GetDirectories(path, searchPattern, searchOption);
        public IEnumerable<string> EnumerateFiles(string path) => GetFiles(path);
        public IEnumerable<string> EnumerateFiles(string path, string searchPattern) => GetFiles(path, searchPattern);
        public IEnumerable<string> EnumerateFiles(string path, string searchPattern, SearchOption searchOption) => GetFiles(path, searchPattern, searchOption);
        public IEnumerable<string> EnumerateFileSystemEntries(string path) => GetFileSystemEntries(path);
        public IEnumerable<string> EnumerateFileSystemEntries(string path, string searchPattern) => GetFileSystemEntries(path, searchPattern);
        public IEnumerable<string> EnumerateFileSystemEntries(string path, string searchPattern, SearchOption searchOption) => GetFileSystemEntries(path, searchPattern, searchOption);
        public string[] GetFileSystemEntries(string path) => GetFileSystemEntries(path, "*", SearchOption.TopDirectoryOnly);
        public string[] GetFileSystemEntries(string path, string searchPattern) => GetFileSystemEntries(path, searchPattern, SearchOption.TopDirectoryOnly);

        /// <summary>
        /// Files first, then folders, as CloudDirectoryInfo lists them.
        /// </summary>
        public string[] GetFileSystemEntries(string path, string searchPattern, SearchOption searchOption)
            => GetFiles(path, searchPattern, searchOption).Concat(GetDirectories(path, searchPattern, searchOption)).ToArray();

#if NET
        // The members that newer frameworks add; enumeration options only choose the depth.
        private static SearchOption Depth(EnumerationOptions options)
            => options.RecurseSubdirectories ? SearchOption.AllDirectories : SearchOption.TopDirectoryOnly;

        public string[] GetDirectories(string path, string searchPattern, EnumerationOptions enumerationOptions) => GetDirectories(path, searchPattern, Depth(enumerationOptions));
        public string[] GetFiles(string path, string searchPattern, EnumerationOptions enumerationOptions) => GetFiles(path, searchPattern, Depth(enumerationOptions));
        public string[] GetFileSystemEntries(string path, string searchPattern, EnumerationOptions enumerationOptions) => GetFileSystemEntries(path, searchPattern, Depth(enumerationOptions));
        public IEnumerable<string> EnumerateDirectories(string path, string searchPattern, EnumerationOptions enumerationOptions) => GetDirectories(path, searchPattern, enumerationOptions);
        public IEnumerable<string> EnumerateFiles(string path, string searchPattern, EnumerationOptions enumerationOptions) => GetFiles(path, searchPattern, enumerationOptions);
        public IEnumerable<string> EnumerateFileSystemEntries(string path, string searchPattern, EnumerationOptions enumerationOptions) => GetFileSystemEntries(path, searchPattern, enumerationOptions);
        public IDirectoryInfo CreateDirectory(string path, UnixFileMode unixCreateMode) => CreateDirectory(path);

        /// <summary>
        /// Blob storage has no links and no temporary folder.
        /// </summary>
        public IFileSystemInfo CreateSymbolicLink(string path, string pathToTarget) => throw new NotSupportedException();
        public IFileSystemInfo ResolveLinkTarget(string linkPath, bool returnFinalTarget) => throw new NotSupportedException();
        public IDirectoryInfo CreateTempSubdirectory(string prefix = null) => throw new NotSupportedException();
#endif
    }
}
