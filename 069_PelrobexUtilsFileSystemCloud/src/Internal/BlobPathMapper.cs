/*
 * Converts between file system paths and a pair of container and blob name. Unscoped, the first
 * path segment is the container and the rest is the blob name. Scoped, every path lands in one
 * fixed container.
 */
using System;
using System.Collections.Generic;

namespace Pelrobex.Utils.FileSystem.Cloud.Internal;

public class BlobPathMapper
{
    private readonly string? _scopeContainer;

    public BlobPathMapper()
    {
    }

    public BlobPathMapper(string? scopeContainer)
    {
        _scopeContainer = scopeContainer;
    }

    public bool IsScoped => !string.IsNullOrEmpty(_scopeContainer);

    public string? ScopeContainer => _scopeContainer;

    public (string Container, string BlobName) Map(string path)
    {
        if (IsScoped)
        {
            return MapScoped(path);
        }

        if (string.IsNullOrWhiteSpace(path))
        {
            throw new ArgumentException("Invalid path");
        }

        // Splitting into at most two parts keeps inner slashes in the blob name. For example,
        // "/cont/dir/f.txt" gives ("cont", "dir/f.txt") and "cont" gives ("cont", "").
        var normalized = path.Replace("\\", "/").TrimStart('/');
        var segments = normalized.Split(new[] { '/' }, 2);
        var container = segments[0];
        var blobName = segments.Length > 1 ? segments[1] : string.Empty;
        return (container, blobName);
    }

    public string ToPath(string container, string blobName)
    {
        // Scoped results drop the container, matching the empty RootPath of a scoped file system.
        return IsScoped ? blobName : container + "/" + blobName;
    }

    private (string Container, string BlobName) MapScoped(string path)
    {
        if (path == null)
        {
            throw new ArgumentException("Invalid path");
        }

        // Empty segments and "." are dropped, so "\\a/./b//c/" gives "a/b/c" and an empty path
        // gives an empty blob name. Any ".." segment throws, so no path can leave the scoped
        // container.
        var normalized = path.Replace("\\", "/").Trim('/');
        var segments = new List<string>();
        foreach (var segment in normalized.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries))
        {
            if (segment == "..")
            {
                throw new ArgumentException(string.Format(CloudFileSystemRsrc.PATH_OUTSIDE_CONTAINER, path));
            }
            if (segment == ".")
            {
                continue;
            }
            segments.Add(segment);
        }
        return (_scopeContainer!, string.Join("/", segments));
    }
}
