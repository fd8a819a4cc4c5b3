using System.Collections.Generic;
using Pelrobex.Data.Model.FileSystem;

namespace Pelrobex.IManWebUI.Blazor.Model;

/// <summary>
/// The file system list to offer when the server's list cannot be had: the built-in local file system that
/// the server always lists first.
/// </summary>
public static class FileSystemFallback
{
    public static List<FileSystemDto> DefaultFileSystemFallback()
    {
        return new List<FileSystemDto>
        {
            new FileSystemDto { Id = "default", Description = "Windows", Type = FileSystemType.Windows }
        };
    }
}
