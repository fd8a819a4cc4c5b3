using System;
using System.IO;
using System.Linq;
using System.Collections.Generic;
using Amazon.S3;
using Amazon.S3.Model;
using Pelrobex.Utils.FileSystem.Model;
using Pelrobex.Utils.FileSystem.Aws.Internal;

namespace Pelrobex.Utils.FileSystem.Aws
{
    /// <summary>
    /// Maps directory operations onto key prefixes in S3 buckets. All S3 calls block on async
    /// methods, so callers are held until each request completes.
    /// </summary>
    public class AwsDirectory : IDirectory
    {
        private readonly IAmazonS3 _s3;
        private readonly IFileSystem _fs;
        private readonly S3PathMapper _mapper;

        public AwsDirectory(IFileSystem fs, AwsClientFactory factory, S3PathMapper mapper)
        {
            _fs = fs;
            _s3 = factory.Create();
            _mapper = mapper;
        }

        public IFileSystem FileSystem => _fs;

        public bool Exists(string path)
        {
            // Null or empty paths report false instead of reaching the mapper.
            if (string.IsNullOrEmpty(path)) return false;

            var (bucket, key) = _mapper.Map(path);
            
            // In S3, a "directory" exists if there's at least one object with that prefix
            var request = new ListObjectsV2Request
            {
                BucketName = bucket,
                Prefix = NormalizePrefix(key),
                MaxKeys = 1
            };

            // MaxKeys of 1 is enough because only whether any object exists under the prefix
            // matters.
            var response = _s3.ListObjectsV2Async(request).GetAwaiter().GetResult();
            return response.S3Objects != null && response.S3Objects.Any();
        }

        public string[] GetFiles(string path)
        {
            return GetFiles(path, "*", SearchOption.TopDirectoryOnly);
        }

        public string[] GetFiles(string path, string searchPattern)
        {
            return GetFiles(path, searchPattern, SearchOption.TopDirectoryOnly);
        }

        /// <summary>
        /// Results are returned as "bucket/key". Top-level listing uses "/" as delimiter so deeper
        /// keys are left out; AllDirectories lists every key under the prefix.
        /// </summary>
        public string[] GetFiles(string path, string searchPattern, SearchOption searchOption)
        {
            var (bucket, key) = _mapper.Map(path);
            var request = new ListObjectsV2Request
            {
                BucketName = bucket,
                Prefix = NormalizePrefix(key),
                Delimiter = searchOption == SearchOption.TopDirectoryOnly ? "/" : null
            };

            var results = new List<string>();
            ListObjectsV2Response response;
            do
            {
                response = _s3.ListObjectsV2Async(request).GetAwaiter().GetResult();
                
                if (response.S3Objects != null)
                {
                    foreach (var obj in response.S3Objects)
                    {
                        // S3 returns "directories" as objects ending with "/", 
                        // but for file filtering we only want objects that are "files"
                        if (!obj.Key.EndsWith("/"))
                        {
                            if (MatchesPattern(Path.GetFileName(obj.Key), searchPattern))
                            {
                                results.Add($"{bucket}/{obj.Key}");
                            }
                        }
                    }
                }
                
                // S3 returns at most one page per call; the continuation token is fed back until
                // IsTruncated is false, so large folders are fully listed.
                request.ContinuationToken = response.NextContinuationToken;
            } while (response.IsTruncated.GetValueOrDefault());

            return results.ToArray();
        }

        public string[] GetDirectories(string path)
        {
            return GetDirectories(path, "*", SearchOption.TopDirectoryOnly);
        }

        public string[] GetDirectories(string path, string searchPattern)
        {
            return GetDirectories(path, searchPattern, SearchOption.TopDirectoryOnly);
        }

        /// <summary>
        /// Always lists with "/" as delimiter, so only immediate children are returned whatever
        /// searchOption is.
        /// </summary>
        public string[] GetDirectories(string path, string searchPattern, SearchOption searchOption)
        {
            var (bucket, key) = _mapper.Map(path);
            var normalizedKey = NormalizePrefix(key);
            var request = new ListObjectsV2Request
            {
                BucketName = bucket,
                Prefix = normalizedKey,
                Delimiter = "/"
            };

            var results = new List<string>();
            ListObjectsV2Response response;
            do
            {
                response = _s3.ListObjectsV2Async(request).GetAwaiter().GetResult();

                if (response.CommonPrefixes != null)
                {
                    foreach (var prefix in response.CommonPrefixes)
                    {
                        // Strips the parent prefix to leave the child name. With prefix "a/" and
                        // common prefix "a/b/", name is "b".
                        var name = (prefix.Length >= normalizedKey.Length ? prefix.Substring(normalizedKey.Length) : prefix).Split('/')[0];
                        if (!string.IsNullOrEmpty(name))
                        {
                            if (MatchesPattern(name, searchPattern))
                            {
                                // Adds the full key without its trailing slash, so "a/b/" becomes
                                // "bucket/a/b".
                                results.Add($"{bucket}/{prefix.TrimEnd('/')}");
                            }
                        }
                    }
                }

                request.ContinuationToken = response.NextContinuationToken;
            } while (response.IsTruncated.GetValueOrDefault());

            return results.ToArray();
        }

        /// <summary>
        /// An empty key stays empty so the listing covers the whole bucket; otherwise a trailing
        /// "/" is added so "a" does not also match "ab/".
        /// </summary>
        private static string NormalizePrefix(string prefix)
        {
            if (string.IsNullOrEmpty(prefix)) return string.Empty;
            return prefix.EndsWith("/") ? prefix : prefix + "/";
        }

        /// <summary>
        /// Supports only "*", "*x*", "*x" and "x*". Wildcard forms compare case-sensitively; the
        /// exact form ignores case.
        /// </summary>
        private static bool MatchesPattern(string input, string pattern)
        {
            if (pattern == "*") return true;
            if (pattern.StartsWith("*") && pattern.EndsWith("*"))
            {
                return input.Contains(pattern.Trim('*'));
            }
            if (pattern.StartsWith("*")) return input.EndsWith(pattern.TrimStart('*'));
            if (pattern.EndsWith("*")) return input.StartsWith(pattern.TrimEnd('*'));
            
            return string.Equals(input, pattern, StringComparison.OrdinalIgnoreCase);
        }

        public IDirectoryInfo CreateDirectory(string path)
        {
            var (bucket, key) = _mapper.Map(path);
            var normalizedKey = NormalizePrefix(key);
            
            // S3 doesn't have true directories, so we create a zero-byte object with a trailing slash
            // if the path is not just the bucket.
            if (!string.IsNullOrEmpty(normalizedKey))
            {
                using (var stream = new MemoryStream())
                {
                    _s3.PutObjectAsync(new PutObjectRequest
                    {
                        BucketName = bucket,
                        Key = normalizedKey,
                        InputStream = stream,
                        ContentType = "application/x-directory"
                    }).GetAwaiter().GetResult();
                }
            }

            return _fs.DirectoryInfo.New(path);
        }

        public void Delete(string path)
        {
            Delete(path, false);
        }

        /// <summary>
        /// Keys are gathered across all pages before anything is deleted, so a non-empty directory
        /// throws with no objects removed.
        /// </summary>
        public void Delete(string path, bool recursive)
        {
            if (string.IsNullOrEmpty(path)) throw new ArgumentException("Path cannot be null or empty", nameof(path));

            var (bucket, key) = _mapper.Map(path);
            var normalizedKey = NormalizePrefix(key);

            var request = new ListObjectsV2Request
            {
                BucketName = bucket,
                Prefix = normalizedKey
            };

            ListObjectsV2Response response;
            var objectsToDelete = new List<string>();

            do
            {
                response = _s3.ListObjectsV2Async(request).GetAwaiter().GetResult();

                if (response.S3Objects != null)
                {
                    foreach (var obj in response.S3Objects)
                    {
                        // A directory is only empty if it contains just the directory marker itself.
                        if (!recursive && obj.Key != normalizedKey)
                        {
                            throw new IOException($"The directory '{path}' is not empty.");
                        }
                        objectsToDelete.Add(obj.Key);
                    }
                }

                request.ContinuationToken = response.NextContinuationToken;
            } while (response.IsTruncated.GetValueOrDefault());

            // For non-recursive delete, if the only object found is the directory marker itself, 
            // it means it's an empty directory, which is allowed.
            if (!recursive && objectsToDelete.Exists(k => k != normalizedKey))
            {
                throw new IOException($"The directory '{path}' is not empty.");
            }

            // Objects are deleted one request at a time; a failure partway leaves the rest in
            // place.
            foreach (var objectKey in objectsToDelete)
            {
                _s3.DeleteObjectAsync(new DeleteObjectRequest
                {
                    BucketName = bucket,
                    Key = objectKey
                }).GetAwaiter().GetResult();
            }
        }

        /// <summary>
        /// Implemented as copy then delete, not an atomic rename. A failure midway can leave
        /// objects in both places.
        /// </summary>
        public void Move(string sourceDirName, string destDirName)
        {
            if (string.IsNullOrEmpty(sourceDirName)) throw new ArgumentException("Source directory name cannot be null or empty", nameof(sourceDirName));
            if (string.IsNullOrEmpty(destDirName)) throw new ArgumentException("Destination directory name cannot be null or empty", nameof(destDirName));

            var (sourceBucket, sourceKey) = _mapper.Map(sourceDirName);
            var (destBucket, destKey) = _mapper.Map(destDirName);
            var normalizedSourceKey = NormalizePrefix(sourceKey);
            var normalizedDestKey = NormalizePrefix(destKey);
            if (sourceBucket == destBucket && normalizedDestKey.StartsWith(normalizedSourceKey, StringComparison.Ordinal))
            {
                throw new IOException($"The destination '{destDirName}' is the source directory or lies inside it.");
            }

            var request = new ListObjectsV2Request
            {
                BucketName = sourceBucket,
                Prefix = normalizedSourceKey
            };

            ListObjectsV2Response response;
            var objectsToCopy = new List<string>();

            do
            {
                response = _s3.ListObjectsV2Async(request).GetAwaiter().GetResult();

                if (response.S3Objects != null)
                {
                    foreach (var obj in response.S3Objects)
                    {
                        objectsToCopy.Add(obj.Key);
                    }
                }

                request.ContinuationToken = response.NextContinuationToken;
            } while (response.IsTruncated.GetValueOrDefault());

            // An empty or missing source only creates the destination marker; no delete is
            // attempted.
            if (objectsToCopy.Count == 0)
            {
                // Nothing to copy, so only the destination directory is created
                CreateDirectory(destDirName);
                return;
            }

            foreach (var sourceObjectKey in objectsToCopy)
            {
                // Keeps each key's path below the source prefix, so "src/x/f" moved to "dst/"
                // becomes "dst/x/f".
                var relativePath = sourceObjectKey.Substring(normalizedSourceKey.Length);
                var destObjectKey = normalizedDestKey + relativePath;

                _s3.CopyObjectAsync(new CopyObjectRequest
                {
                    SourceBucket = sourceBucket,
                    SourceKey = sourceObjectKey,
                    DestinationBucket = destBucket,
                    DestinationKey = destObjectKey
                }).GetAwaiter().GetResult();
            }

            // The source is deleted only after every copy has succeeded.
            Delete(sourceDirName, recursive: true);
        }

        public IDirectoryInfo GetParent(string path)
        {
            var parentPath = _fs.Path.GetDirectoryName(path);
            return parentPath != null ? _fs.DirectoryInfo.New(parentPath) : null;
        }

        /// <summary>
        /// S3 prefixes carry no timestamps, so these getters return the current time and the
        /// setters do nothing.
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
        public string GetCurrentDirectory() => throw new NotSupportedException("Current directory is not supported for S3.");
        public void SetCurrentDirectory(string path) => throw new NotSupportedException("Setting current directory is not supported for S3.");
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
        /// Files first, then directories, as AwsDirectoryInfo lists them.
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
        /// S3 has no links and no temporary folder.
        /// </summary>
        public IFileSystemInfo CreateSymbolicLink(string path, string pathToTarget) => throw new NotSupportedException();
        public IFileSystemInfo ResolveLinkTarget(string linkPath, bool returnFinalTarget) => throw new NotSupportedException();
        public IDirectoryInfo CreateTempSubdirectory(string prefix = null) => throw new NotSupportedException();
#endif
    }
}
