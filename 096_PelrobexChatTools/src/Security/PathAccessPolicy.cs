using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Pelrobex.Chat.Tools.Security;

/// <summary>
/// Reads and writes are confined to the configured roots.
/// </summary>
public class PathAccessPolicy : IPathAccessPolicy
{
    /// <summary>
    /// Policy with no roots: every path is rejected.
    /// </summary>
    public static readonly PathAccessPolicy DenyAll = new PathAccessPolicy(System.Array.Empty<string>());

    /// <summary>
    /// Each stored root is a full path ending in a directory separator. Validate depends on that
    /// form for its prefix test.
    /// </summary>
    private readonly List<string> _allowedRoots;

    /// <summary>Creates a policy over the given root directories.</summary>
    /// <param name="allowedRoots">
    /// The permitted roots. Entries that are not valid paths are ignored.
    /// </param>
    public PathAccessPolicy(IEnumerable<string> allowedRoots)
    {
        _allowedRoots = new List<string>();

        // A null, blank or unresolvable root is skipped rather than thrown. If none survive, the
        // policy behaves like DenyAll.
        foreach (var root in allowedRoots ?? Enumerable.Empty<string>())
        {
            if (string.IsNullOrWhiteSpace(root))
            {
                continue;
            }

            string full;
            try
            {
                full = Path.GetFullPath(root);
            }
            catch
            {
                continue;
            }

            _allowedRoots.Add(WithTrailingSeparator(full));
        }
    }

    /// <inheritdoc />
    public string? Validate(string path)
    {
        if (string.IsNullOrWhiteSpace(path))
        {
            return "A file path is required.";
        }

        string full;
        try
        {
            full = Path.GetFullPath(path);
        }
        catch
        {
            return $"'{path}' is not a valid file path.";
        }

        // The separator is added to the candidate too, so a root's own directory matches. Because
        // roots also end with one, "C:\data" does not admit "C:\database".
        var candidate = WithTrailingSeparator(full);

        foreach (var root in _allowedRoots)
        {
            // GetFullPath has already collapsed "..", so "C:\data\..\x" is tested as "C:\x". The
            // comparison ignores case on every platform.
            if (candidate.StartsWith(root, System.StringComparison.OrdinalIgnoreCase))
            {
                return null;
            }
        }

        return $"Path '{path}' is outside the directories IMan is permitted to access.";
    }

    private static string WithTrailingSeparator(string path)
    {
        return path.EndsWith(Path.DirectorySeparatorChar)
            ? path
            : $"{path}{Path.DirectorySeparatorChar}";
    }
}
