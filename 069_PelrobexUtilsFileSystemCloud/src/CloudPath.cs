using System;
using System.Linq;
using Pelrobex.Utils.FileSystem.Model;

namespace Pelrobex.Utils.FileSystem.Cloud;

/// <summary>
/// Path rules for blob names: both separators are '/', and backslashes in input are turned into '/'
/// before splitting.
/// </summary>
public class CloudPath : IPath
{
    private readonly IFileSystem _fs;

    public CloudPath(IFileSystem fs)
    {
        _fs = fs;
    }

    public IFileSystem FileSystem => _fs;

    public char AltDirectorySeparatorChar => '/';

    public char DirectorySeparatorChar => '/';

    public char PathSeparator => ';';

    public char VolumeSeparatorChar => ':';

    private static string Normalize(string path) => path.Replace("\\", "/");

    public string? ChangeExtension(string path, string? extension)
    {
        return path == null ? null : System.IO.Path.ChangeExtension(path, extension);
    }

    public string? Combine(string path1, string path2)
    {
        return CombineSegments(path1, path2);
    }

    public string? Combine(string path1, string path2, string path3)
    {
        return CombineSegments(path1, path2, path3);
    }

    public string? Combine(string path1, string path2, string path3, string path4)
    {
        return CombineSegments(path1, path2, path3, path4);
    }

    public string? Combine(params string[] paths)
    {
        return CombineSegments(paths);
    }

    /// <summary>
    /// Empty segments are dropped and separators collapse, e.g. ("/a/", "b\\c", "") gives "/a/b/c".
    /// A leading slash is kept when the first part starts with one or is empty: ("", "x") gives
    /// "/x".
    /// </summary>
    private static string CombineSegments(params string[] paths)
    {
        var leadingSlash = paths.Length > 0 && (string.IsNullOrEmpty(paths[0]) || Normalize(paths[0]!).StartsWith("/"));
        var joined = string.Join(
            "/",
            paths
                .Where(p => !string.IsNullOrEmpty(p))
                .SelectMany(p => Normalize(p!).Split(new[] { '/' }))
                .Where(s => !string.IsNullOrEmpty(s)));
        return leadingSlash ? "/" + joined : joined;
    }

    public bool Exists(string path)
    {
        return FileSystem.File.Exists(path) || FileSystem.Directory.Exists(path);
    }

    /// <summary>
    /// Returns empty rather than null for names without a separator or directly under the root,
    /// e.g. "/a" gives "".
    /// </summary>
    public string? GetDirectoryName(string path)
    {
        if (string.IsNullOrEmpty(path))
        {
            return null;
        }

        var s = Normalize(path);
        var idx = s.LastIndexOf('/');
        if (idx <= 0)
        {
            return string.Empty;
        }

        return s.Substring(0, idx);
    }

    public string? GetExtension(string path)
    {
        return path == null ? null : System.IO.Path.GetExtension(path);
    }

    public string? GetFileName(string path)
    {
        if (string.IsNullOrEmpty(path))
        {
            return null;
        }

        var s = Normalize(path);
        var idx = s.LastIndexOf('/');
        return idx < 0 ? s : s.Substring(idx + 1);
    }

    public string? GetFileNameWithoutExtension(string path)
    {
        var filename = GetFileName(path);
        return filename == null ? null : System.IO.Path.GetFileNameWithoutExtension(filename);
    }

    /// <summary>
    /// Only separators change; nothing is resolved against a current directory and "." or ".." stay
    /// as written.
    /// </summary>
    public string GetFullPath(string path) => Normalize(path);

    public char[] GetInvalidFileNameChars() => System.IO.Path.GetInvalidFileNameChars();

    public char[] GetInvalidPathChars() => System.IO.Path.GetInvalidPathChars();

    /// <summary>
    /// The root is the first non-empty segment, e.g. "/cont/dir/f" gives "cont", matching the
    /// unscoped mapper's container.
    /// </summary>
    public string? GetPathRoot(string path)
    {
        if (string.IsNullOrEmpty(path))
        {
            return null;
        }

        var segments = Normalize(path).Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
        return segments.Length == 0 ? null : segments[0];
    }

    public string GetRandomFileName() => System.IO.Path.GetRandomFileName();

    public string GetTempFileName() => Combine(GetTempPath(), GetRandomFileName())!;

    public string GetTempPath() => "/tmp";

    public bool HasExtension(string path) => System.IO.Path.HasExtension(path);

    /// <summary>
    /// A colon counts as rooted, so drive-style or scheme-style strings are treated as absolute.
    /// </summary>
    public bool IsPathRooted(string? path)
    {
        if (string.IsNullOrEmpty(path))
        {
            return false;
        }

        return path.StartsWith("/") || path.Contains(":");
    }

    public bool IsPathValid(string? path)
    {
        if (string.IsNullOrWhiteSpace(path))
        {
            return false;
        }

        var invalidCharacters = GetInvalidPathChars();
        return !path.Any(c => invalidCharacters.Contains(c));
    }

#if NET
    // The members that newer frameworks add, on the same rules as the string forms above.
    public string Combine(params ReadOnlySpan<string> paths) => CombineSegments(paths.ToArray());

    /// <summary>
    /// Joins the parts with one '/' between them where neither side has one; unlike Combine, a
    /// rooted part does not restart the path and no leading slash is added.
    /// </summary>
    public string Join(params string?[] paths)
    {
        var result = string.Empty;
        foreach (var part in paths)
        {
            if (string.IsNullOrEmpty(part)) continue;
            var s = Normalize(part);
            result = result.Length == 0 || result.EndsWith("/") || s.StartsWith("/") ? result + s : result + "/" + s;
        }
        return result;
    }

    public string Join(params ReadOnlySpan<string?> paths) => Join(paths.ToArray());
    public string Join(string? path1, string? path2) => Join(new[] { path1, path2 });
    public string Join(string? path1, string? path2, string? path3) => Join(new[] { path1, path2, path3 });
    public string Join(string? path1, string? path2, string? path3, string? path4) => Join(new[] { path1, path2, path3, path4 });
    public string Join(ReadOnlySpan<char> path1, ReadOnlySpan<char> path2) => Join(path1.ToString(), path2.ToString());
    public string Join(ReadOnlySpan<char> path1, ReadOnlySpan<char> path2, ReadOnlySpan<char> path3) => Join(path1.ToString(), path2.ToString(), path3.ToString());
    public string Join(ReadOnlySpan<char> path1, ReadOnlySpan<char> path2, ReadOnlySpan<char> path3, ReadOnlySpan<char> path4) => Join(path1.ToString(), path2.ToString(), path3.ToString(), path4.ToString());

    public bool TryJoin(ReadOnlySpan<char> path1, ReadOnlySpan<char> path2, Span<char> destination, out int charsWritten)
        => TryCopy(Join(path1, path2), destination, out charsWritten);

    public bool TryJoin(ReadOnlySpan<char> path1, ReadOnlySpan<char> path2, ReadOnlySpan<char> path3, Span<char> destination, out int charsWritten)
        => TryCopy(Join(path1, path2, path3), destination, out charsWritten);

    private static bool TryCopy(string value, Span<char> destination, out int charsWritten)
    {
        charsWritten = value.TryCopyTo(destination) ? value.Length : 0;
        return charsWritten == value.Length;
    }

    public bool EndsInDirectorySeparator(string path) => !string.IsNullOrEmpty(path) && (path.EndsWith("/") || path.EndsWith("\\"));
    public bool EndsInDirectorySeparator(ReadOnlySpan<char> path) => EndsInDirectorySeparator(path.ToString());

    /// <summary>
    /// Drops one trailing separator, but leaves a lone "/" as it is.
    /// </summary>
    public string TrimEndingDirectorySeparator(string path) => EndsInDirectorySeparator(path) && path.Length > 1 ? path.Substring(0, path.Length - 1) : path;
    public ReadOnlySpan<char> TrimEndingDirectorySeparator(ReadOnlySpan<char> path) => TrimEndingDirectorySeparator(path.ToString()).AsSpan();

    public string GetFullPath(string path, string basePath) => IsPathRooted(path) ? GetFullPath(path) : Combine(basePath, path)!;

    /// <summary>
    /// Both paths are taken as they are written, with '/' separators, e.g. ("a/b", "a/b/c/d") gives
    /// "c/d".
    /// </summary>
    public string GetRelativePath(string relativeTo, string path)
        => Normalize(System.IO.Path.GetRelativePath("/" + Normalize(relativeTo).TrimStart('/'), "/" + Normalize(path).TrimStart('/')));

    public bool IsPathFullyQualified(string path) => IsPathRooted(path);
    public bool IsPathFullyQualified(ReadOnlySpan<char> path) => IsPathRooted(path.ToString());
    public bool IsPathRooted(ReadOnlySpan<char> path) => IsPathRooted(path.ToString());
    public bool HasExtension(ReadOnlySpan<char> path) => HasExtension(path.ToString());
    public ReadOnlySpan<char> GetDirectoryName(ReadOnlySpan<char> path) => GetDirectoryName(path.ToString()).AsSpan();
    public ReadOnlySpan<char> GetExtension(ReadOnlySpan<char> path) => GetExtension(path.ToString()).AsSpan();
    public ReadOnlySpan<char> GetFileName(ReadOnlySpan<char> path) => GetFileName(path.ToString()).AsSpan();
    public ReadOnlySpan<char> GetFileNameWithoutExtension(ReadOnlySpan<char> path) => GetFileNameWithoutExtension(path.ToString()).AsSpan();
    public ReadOnlySpan<char> GetPathRoot(ReadOnlySpan<char> path) => GetPathRoot(path.ToString()).AsSpan();
#endif
}
