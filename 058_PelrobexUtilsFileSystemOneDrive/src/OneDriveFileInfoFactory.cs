/*
 * Builds OneDriveFileInfo objects tied to the file system and Graph client given at construction.
 * Creating one makes no remote call, because OneDriveFileInfo loads item metadata only when a
 * property needs it.
 */
using System;
using System.IO;
using Pelrobex.Utils.FileSystem.Model;
using Pelrobex.Utils.FileSystem.OneDrive.Internal;

namespace Pelrobex.Utils.FileSystem.OneDrive;

/// <summary>
/// Microsoft OneDrive implementation of <see cref="IFileInfoFactory"/>, backed by the
/// Microsoft Graph API via <see cref="GraphClient"/>.
/// </summary>
internal class OneDriveFileInfoFactory : IFileInfoFactory
{
    readonly IFileSystem _fileSystem;
    readonly GraphClient _graph;

    public OneDriveFileInfoFactory(IFileSystem fileSystem, GraphClient graph)
    {
        _fileSystem = fileSystem ?? throw new ArgumentNullException("fileSystem");
        _graph = graph ?? throw new ArgumentNullException("graph");
    }

    public IFileSystem FileSystem
    {
        get { return _fileSystem; }
    }

    [Obsolete("Use `IFileInfoFactory.New(string)` instead")]
    public IFileInfo FromFileName(string fileName) => New(fileName);

    /// <summary>
    /// A null name throws ArgumentNullException from the OneDriveFileInfo constructor.
    /// </summary>
    public IFileInfo New(string fileName) => new OneDriveFileInfo(_fileSystem, _graph, fileName);

    /// <summary>
    /// Only the local file's full path is carried over, so the result describes the drive item at
    /// that path rather than the local file.
    /// </summary>
    public IFileInfo Wrap(FileInfo fileInfo)
        => fileInfo == null ? null : new OneDriveFileInfo(_fileSystem, _graph, fileInfo.FullName);
}
