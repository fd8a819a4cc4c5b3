using System;
using Pelrobex.Utils.FileSystem.Cloud.Internal;
using Pelrobex.Utils.FileSystem.Model;

namespace Pelrobex.Utils.FileSystem.Cloud;

using Model;


/// <summary>
/// File info factory for Azure blob storage.
/// </summary>
/// <seealso cref="IFileInfoFactory" />
[Serializable]
internal class CloudFileInfoFactory : IFileInfoFactory
{
    private readonly IFileSystem _fileSystem;
    private readonly CloudClientFactory _factory;
    private readonly BlobPathMapper _mapper;
    
    /// <summary>
    /// Initializes a new instance of the <see cref="CloudFileInfoFactory" /> class.
    /// </summary>
    /// <param name="fileSystem">The file system.</param>
    /// <exception cref="ArgumentNullException">fileSystem</exception>
    public CloudFileInfoFactory(IFileSystem fileSystem, CloudClientFactory factory, BlobPathMapper mapper)
    {
        _fileSystem = fileSystem ?? throw new ArgumentNullException(nameof(fileSystem));
        _factory = factory ?? throw new ArgumentNullException(nameof(factory));
        _mapper = mapper ?? throw new ArgumentNullException(nameof(mapper));
    }

    /// <summary>
    /// Gets the file system.
    /// </summary>
    /// <value>The file system.</value>
    public IFileSystem FileSystem => _fileSystem;

    System.IO.Abstractions.IFileSystem IFileSystemEntity.FileSystem => _fileSystem;

    /// <summary>
    /// Initializes a new instance of the <see cref="FileInfoBase"/> class.
    /// </summary>
    /// <param name="fileName">
    /// The path to the file.
    /// </param>
    /// <returns>A <see cref="IFileInfo"/> instance.</returns>
    [Obsolete("Use `IFileInfoFactory.New(string)` instead")]
    public IFileInfo FromFileName(string fileName)
    {
        return New(fileName);
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="FileInfoBase"/> class.
    /// </summary>
    /// <param name="fileName">
    /// The path to the file.
    /// </param>
    /// <returns>A <see cref="IFileInfo"/> instance.</returns>
    public IFileInfo New(string fileName)
    {
        // Does not touch storage; existence and properties are looked up lazily by the info
        // object.
        return new CloudFileInfo(_fileSystem, _factory, _mapper, fileName);
    }

    /// <summary>
    /// Wraps the specified file info with the cloud file info.
    /// </summary>
    /// <param name="fileInfo">The real file info.</param>
    /// <returns></returns>
    public IFileInfo Wrap(System.IO.FileInfo fileInfo)
    {
        // A null input gives null, not an exception.
        if (fileInfo == null) return null;
        // Uses the local full path as the blob path, so it must be in a form the mapper accepts.
        return new CloudFileInfo(_fileSystem, _factory, _mapper, fileInfo.FullName);
    }
}
