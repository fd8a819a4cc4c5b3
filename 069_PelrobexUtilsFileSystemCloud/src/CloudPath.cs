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
}
