/*
 * Browsing contract: BrowseAsync opens a file system at an optional path and awaits a possibly
 * null result, which Complete supplies.
 */
namespace Pelrobex.IManWebUI.Blazor.Components;

public interface IFileSystemBrowseService
{
    string FileSystemId { get; }

    string? OpenAtPath { get; }

    bool Visible { get; }

    event Action? OnChange;

    void Complete(FileSystemBrowseResult result);

    Task<FileSystemBrowseResult?> BrowseAsync(string fileSystemId, string? openAtPath);
}
