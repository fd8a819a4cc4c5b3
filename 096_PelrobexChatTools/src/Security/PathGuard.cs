using System;
using System.Collections.Generic;
using System.IO;

namespace Pelrobex.Chat.Tools.Security;

/// <summary>
/// Validates the path-bearing entity properties a tool call will contain, before the
/// call reaches a connector or Host process.
/// </summary>
public static class PathGuard
{
    /// <summary>
    /// Property names that may carry a directory or an absolute path; each value must lie
    /// within a permitted root.
    /// </summary>
    private static readonly string[] DIRECTORY_KEYS = { "filedir", "srcpath", "destpath" };

    /// <summary>"Filter" and its SrcFilter/DestFilter variants are joined onto their
    /// directory, so they may only hold a file name or wildcard.</summary>
    private static readonly string[] RELATIVE_ONLY_KEYS = { "filter", "srcfilter", "destfilter" };

    /// <summary>Path separators that signal a relative-only value carries one.</summary>
    private static readonly char[] SEPARATORS = { '/', '\\' };

    /// <summary>
    /// Returns an error for any path-bearing property value that falls outside the
    /// permitted roots; null when the properties are safe, including when there are none
    /// to check.
    /// </summary>
    public static string? ValidateProperties(
        IPathAccessPolicy policy,
        IReadOnlyDictionary<string, string> properties)
    {
        foreach (var entry in properties)
        {
            // Key names match regardless of case: "SrcPath" and "srcpath" are both checked.
            if (Matches(entry.Key, DIRECTORY_KEYS))
            {
                if (string.IsNullOrWhiteSpace(entry.Value))
                {
                    // A blank directory value is allowed through unchecked. Only non-empty values
                    // are resolved against the roots.
                    continue;
                }

                var issue = policy.Validate(entry.Value);
                if (issue is not null)
                {
                    return issue;
                }

                continue;
            }

            // Properties outside both key lists are never inspected.
            if (!Matches(entry.Key, RELATIVE_ONLY_KEYS) || string.IsNullOrEmpty(entry.Value))
            {
                continue;
            }

            // A separator, a rooted value or the parent-directory token would let the join reach outside its directory.
            if (entry.Value.IndexOfAny(SEPARATORS) >= 0 || Path.IsPathRooted(entry.Value) || entry.Value == "..")
            {
                return $"{entry.Key} must be a file name or wildcard within its directory, not a path.";
            }
        }

        return null;
    }

    /// <summary>Validation for the path parameter of the file read tools.</summary>
    public static string? ValidateFilePath(IPathAccessPolicy policy, string? path)
    {
        // A null path becomes empty, which Validate rejects as "A file path is required."
        return policy.Validate(path ?? string.Empty);
    }

    private static bool Matches(string key, string[] keys)
    {
        foreach (var candidate in keys)
        {
            if (string.Equals(key, candidate, StringComparison.OrdinalIgnoreCase))
            {
                return true;
            }
        }

        return false;
    }
}
