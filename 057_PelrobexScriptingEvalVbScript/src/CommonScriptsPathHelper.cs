using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Pelrobex.Utils.FileSystem.Model;

namespace Pelrobex.Scripting.Eval.VbScript
{
    /// <summary>
    /// File-storage helper for CommonScripts stubs.
    /// Each stub generation is stored in its own numbered file.
    /// </summary>
    internal class CommonScriptsPathHelper
    {
        public CommonScriptsPathHelper(IFileSystem fileSystem)
        {
            _fileSystem = fileSystem;
        }

        /// <summary>
        /// FILE_PATTERN[..^5] strips "*.dll" and leaves the prefix "CommonScripts_", which both
        /// name building and parsing reuse.
        /// </summary>
        private const string FILE_PATTERN = "CommonScripts_*.dll";
        private const string DLL_EXTENSION = ".dll";
        /// <summary>
        /// At most three candidate numbers are tried before giving up.
        /// </summary>
        private const int MAX_GENERATION_ITERATIONS = 3;
        private readonly IFileSystem _fileSystem;

        public string GenerateNewFilePath(string workPath)
        {
            // Passing false counts every matching file whatever its file version, so a new number
            // never collides with any existing stub's number.
            int highest = GetHighestVersion(workPath, false);
            for (int i = 1; i <= MAX_GENERATION_ITERATIONS; i++)
            {
                // Example: if the highest number is 4, this tries CommonScripts_5.dll, then _6,
                // then _7, and returns the first one that does not exist.
                var candidate = _fileSystem.Path.Combine(workPath, $"{FILE_PATTERN[..^5]}{highest + i}{DLL_EXTENSION}");
                if (!_fileSystem.File.Exists(candidate))
                {
                    return candidate;
                }
            }
            throw new InvalidOperationException(
                $"Could not allocate a new CommonScripts stub filename after {MAX_GENERATION_ITERATIONS} attempts.");
        }

        public string GetCurrentFile(string workPath)
        {
            if (!_fileSystem.Directory.Exists(workPath))
            {
                return null;
            }

            IFileInfo newest = null;
            int newestVer = 0;
            foreach (var f in _fileSystem.DirectoryInfo.New(workPath)
                    .GetFiles(FILE_PATTERN, SearchOption.TopDirectoryOnly))
            {
                // Files whose version string differs are skipped, even when they carry a higher
                // number.
                if (!string.Equals(Pelrobex.Utils.FileUtil.FileVersion(f.FullName),
                        "6.0.0.0", StringComparison.Ordinal))
                {
                    continue;
                }
                int ver = ParseVersion(f.Name);
                // Because newestVer starts at 0, a name that parses to 0 (such as
                // CommonScripts_abc.dll) is never chosen. When two names parse to the same number,
                // the first one enumerated is kept.
                if (ver > newestVer)
                {
                    newestVer = ver;
                    newest = f;
                }
            }
            // Null when no file qualifies.
            return newest?.FullName;
        }

        public IEnumerable<string> GetAllStubs(string workPath)
        {
            if (!_fileSystem.Directory.Exists(workPath))
            {
                return Array.Empty<string>();
            }
            // ToArray enumerates the directory now, not when the caller iterates.
            return _fileSystem.DirectoryInfo.New(workPath)
                .GetFiles(FILE_PATTERN, SearchOption.TopDirectoryOnly)
                .Select(f => f.FullName)
                .ToArray();
        }

        private int GetHighestVersion(string workPath, bool filterByAssemblyVersion)
        {
            if (!_fileSystem.Directory.Exists(workPath))
            {
                return 0;
            }

            int highest = 0;
            foreach (var f in _fileSystem.DirectoryInfo.New(workPath)
                    .GetFiles(FILE_PATTERN, SearchOption.TopDirectoryOnly))
            {
                if (filterByAssemblyVersion && !string.Equals(
                        Pelrobex.Utils.FileUtil.FileVersion(f.FullName),
                        "6.0.0.0", StringComparison.Ordinal))
                {
                    continue;
                }
                int ver = ParseVersion(f.Name);
                if (ver > highest)
                {
                    highest = ver;
                }
            }
            return highest;
        }

        private static int ParseVersion(string fileName)
        {
            // Names without the prefix or the .dll suffix count as version 0.
            if (!fileName.StartsWith(FILE_PATTERN[..^5], StringComparison.OrdinalIgnoreCase)
                    || !fileName.EndsWith(DLL_EXTENSION, StringComparison.OrdinalIgnoreCase))
            {
                return 0;
            }
            // The prefix length is 19 - 5 = 14. For "CommonScripts_12.dll" (20 characters),
            // Substring(14, 20 - 14 - 4 = 2) gives "12".
            var prefixLen = FILE_PATTERN.Length - 5;
            var suffixLen = DLL_EXTENSION.Length;
            // If parsing fails, ver is left at 0.
            int.TryParse(fileName.Substring(prefixLen, fileName.Length - prefixLen - suffixLen), out var ver);
            return ver;
        }
    }
}
