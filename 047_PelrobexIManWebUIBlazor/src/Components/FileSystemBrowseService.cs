using Microsoft.AspNetCore.Components;

namespace Pelrobex.IManWebUI.Blazor.Components;

public partial class FileSystemBrowseDialog : ComponentBase, IDisposable
{
    [Inject] protected IFileSystemBrowseService BrowseService { get; set; } = default!;

    private FileSystemExplorer? _explorer;
    private bool _visible;
}

/// <summary>
/// Each flag defaults to false, so any action not switched on explicitly stays off.
/// </summary>
public sealed class FileSystemAffordances
{
    public bool AllowDelete { get; set; }
    public bool AllowUpload { get; set; }
    public bool AllowDownload { get; set; }
    public bool AllowParentNavigation { get; set; }
    public bool AllowCreate { get; set; }
    public bool AllowRename { get; set; }
    public bool AllowMoveCopy { get; set; }
}

public class FileSystemBrowseResult
{
    public string? Directory { get; set; }
    public string? FileName { get; set; }
}

public class FileSystemBrowseService : IFileSystemBrowseService
{
    /// <summary>
    /// Holds the browse request still awaiting a result; null when no dialog is pending.
    /// </summary>
    private TaskCompletionSource<FileSystemBrowseResult?>? _pending;

    public string FileSystemId { get; private set; } = null!;
    public string? OpenAtPath { get; private set; }
    public bool Visible { get; private set; }

    public event Action? OnChange;
}
