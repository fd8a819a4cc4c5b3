/*
 * Decides whether a path in a file system lies inside a configuration area the explorer must hide.
 * IsExcluded turns the path into a full path, converts forward slashes to backslashes and drops
 * trailing ones, then compares it without regard to case against each excluded path. A path
 * matches when it equals an excluded path or lies beneath one at a separator boundary.
 * ExcludedPaths reads the base and config directories from the configuration provider.
 */
using Microsoft.AspNetCore.Http;
using Pelrobex.Utils.FileSystem.Model;
using Pelrobex.Utils.Model;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Pelrobex.InternalServices.FileOperations.Security
{
    /// <summary>
    /// <see cref="IFileExplorerPathFilter"/> over the configuration tree, excluding the
    /// <c>Addins</c>, <c>Cache</c> and <c>Config</c> directories under <em>BaseConfigurationDirectory</em>
    /// and the configuration directory; the excluded paths are worked out once per instance.
    /// </summary>
    public class FileExplorerPathFilter : IFileExplorerPathFilter
    {
        static private readonly string[] EXCLUDED_DIRECTORY_NAMES = new string[]{"Addins", "Cache", "Config" };
        private const char CANONICAL_SEPARATOR = '\\';

        private readonly IConfigurationProvider _configurationProvider;
        private IReadOnlyList<string> _excludedPaths;

        public FileExplorerPathFilter(IConfigurationProvider configurationProvider)
        {
            _configurationProvider = configurationProvider;
        }

        public bool IsExcluded(IFileSystem fileSystem, string path)
        {
            // A null file system or an empty path is reported as not excluded instead of throwing.
            if (fileSystem == null || string.IsNullOrEmpty(path))
            {
                return false;
            }

            var canonical = Canonicalise(fileSystem.Path.GetFullPath(path));
            // A root such as a lone slash trims to an empty string and is treated as not excluded.
            if (canonical.Length == 0)
            {
                return false;
            }

            foreach (var excluded in ExcludedPaths())
            {
                if (string.Equals(canonical, excluded, StringComparison.OrdinalIgnoreCase))
                {
                    return true;
                }

                // The separator suffix keeps siblings apart: with C:\Base\Cache excluded,
                // C:\Base\Cache\x matches but C:\Base\CacheOld does not.
                if (canonical.StartsWith(excluded + CANONICAL_SEPARATOR, StringComparison.OrdinalIgnoreCase))
                {
                    return true;
                }
            }

            return false;
        }

        private IReadOnlyList<string> ExcludedPaths()
        {
            if (_excludedPaths != null)
            {
                return _excludedPaths;
            }

            var excludedPaths = new List<string>();
            var baseConfigurationDirectory = Canonicalise(_configurationProvider?.BaseConfigurationDirectory ?? string.Empty);
            // With no base directory set, none of the three named directories is excluded.
            if (baseConfigurationDirectory.Length > 0)
            {
                foreach (var directoryName in EXCLUDED_DIRECTORY_NAMES)
                {
                    excludedPaths.Add(baseConfigurationDirectory + CANONICAL_SEPARATOR + directoryName);
                }
            }

            var configDirectory = Canonicalise(_configurationProvider?.ConfigDirectory ?? string.Empty);
            // Left out when it duplicates an entry already present, for example a config directory
            // equal to the base directory plus \Config.
            if (configDirectory.Length > 0 && !excludedPaths.Contains(configDirectory, StringComparer.OrdinalIgnoreCase))
            {
                excludedPaths.Add(configDirectory);
            }

            _excludedPaths = excludedPaths;
            return _excludedPaths;
        }

        private static string Canonicalise(string path)
        {
            // Example: C:/Data/Config/ becomes C:\Data\Config. Only slashes are rewritten; case
            // and relative segments are left as they are.
            return path.Replace('/', CANONICAL_SEPARATOR).TrimEnd(CANONICAL_SEPARATOR);
        }
    }
}
