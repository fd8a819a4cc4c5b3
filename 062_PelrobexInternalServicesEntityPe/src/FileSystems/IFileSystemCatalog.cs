using Pelrobex.Data.Model.FileSystem;

namespace Pelrobex.InternalServices.EntityPersistence.FileSystems;

/// <summary>
/// Builds a file system catalogue for one call site.
/// </summary>
public interface IFileSystemCatalog
{
    Task<IEnumerable<FileSystemDto>> GetAsync(FileSystemScope scope);
}

/// <summary>
/// Chosen per call site. Each value fixes which entries appear, always in the order default,
/// configured, FTP.
/// </summary>
public enum FileSystemScope
{
    /// <summary>The built-in "default" entry, every configured file system and the FTP file systems.</summary>
    Browse,

    /// <summary>The built-in "default" entry and every configured file system.</summary>
    SelectableTarget,

    /// <summary>Every configured file system, for editing rather than picking.</summary>
    Setup
}
