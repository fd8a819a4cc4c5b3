using System;

namespace Pelrobex.Utils.FileSystem.Aws.Internal;

/// <summary>
/// Turns a path into a bucket and key pair: the first segment names the bucket and the rest is the
/// key, so "bucket/a/b.txt" gives bucket "bucket" and key "a/b.txt".
/// </summary>
public class S3PathMapper
{
    public (string Bucket, string Key) Map(string path)
    {
        if (string.IsNullOrWhiteSpace(path))
            throw new ArgumentException("Invalid path", nameof(path));

        var normalized = path.Replace("\\", "/").TrimStart('/');
        var segments = normalized.Split(new[] { '/' }, 2);
        return (segments[0], segments.Length > 1 ? segments[1] : string.Empty);
    }
}
