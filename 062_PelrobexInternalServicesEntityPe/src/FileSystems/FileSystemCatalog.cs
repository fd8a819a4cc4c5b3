/*
 * Assembles the file system list for a scope from the configured entries loaded through the
 * mediator. Setup gets only those. Other scopes get a synthetic "default" Windows entry first,
 * then the configured ones, and Browse also appends the FTP file systems last.
 */
using Pelrobex.Data.Model.FileSystem;
using Pelrobex.Data.Repository.FileSystem;

namespace Pelrobex.InternalServices.EntityPersistence.FileSystems;

/// <summary>
/// Loads file system entries for a <see cref="FileSystemScope"/>.
/// </summary>
public class FileSystemCatalog : IFileSystemCatalog
{
    private readonly MediatR.IMediator _mediator;

    public FileSystemCatalog(MediatR.IMediator mediator)
    {
        _mediator = mediator;
    }

    public async Task<IEnumerable<FileSystemDto>> GetAsync(FileSystemScope scope)
    {
        var configured = await _mediator.Send(new GetAllRequest()).ConfigureAwait(false);
        if (scope == FileSystemScope.Setup)
            return configured.ToList();

        var catalog = new List<FileSystemDto> { BuildDefaultFileSystem() };
        catalog.AddRange(configured);
        // SelectableTarget, or any other enum value, returns here without FTP entries.
        if (scope == FileSystemScope.Browse)
            catalog.AddRange(await _mediator.Send(new GetFtpFileSystemsRequest()).ConfigureAwait(false));
        return catalog;
    }

    private static FileSystemDto BuildDefaultFileSystem()
    {
        // The default entry is built in code with a null Config and is not loaded from storage.
        return new FileSystemDto
        {
            Id = "default",
            Description = "Windows",
            Type = FileSystemType.Windows,
            Config = null
        };
    }
}
