/*
 * A Blazor dialog shows and hides itself to match a shared browse service, and hands the user's
 * choice back to that service. A caller awaits BrowseAsync, which stores a pending task, marks the
 * service visible and raises OnChange. The dialog's handler copies Visible and re-renders.
 * Accepting or closing calls Complete, which hides the dialog and finishes the awaited task. The
 * component subscribes to OnChange on initialization and unsubscribes in Dispose.
 */
using Microsoft.AspNetCore.Components;

namespace Pelrobex.IManWebUI.Blazor.Components;

public partial class FileSystemBrowseDialog : ComponentBase, IDisposable
{
    [Inject] protected IFileSystemBrowseService BrowseService { get; set; } = default!;

    private FileSystemExplorer? _explorer;
    private bool _visible;

    protected override void OnInitialized()
    {
        BrowseService.OnChange += OnBrowseChanged;
        // Picks up a browse that was already open before this component was created.
        _visible = BrowseService.Visible;
    }

    private void OnBrowseChanged()
    {
        _visible = BrowseService.Visible;
        // StateHasChanged must run on the renderer's context, and OnChange can be raised from any
        // caller's thread.
        InvokeAsync(StateHasChanged);
    }

    private void OnAccepted(FileSystemBrowseResult result)
    {
        BrowseService.Complete(result);
    }

    /// <summary>Closing the dialog without a choice ends the browse with no result.</summary>
    private void OnVisibleChanged(bool visible)
    {
        // Once Complete has run, Visible is already false, so a later close does not complete the
        // browse a second time.
        if (!visible && BrowseService.Visible)
        {
            BrowseService.Complete(null!);
        }
    }

    public void Dispose()
    {
        BrowseService.OnChange -= OnBrowseChanged;
    }
}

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
    /// This is null whenever no browse is waiting for a result.
    /// </summary>
    private TaskCompletionSource<FileSystemBrowseResult?>? _pending;

    public string FileSystemId { get; private set; } = null!;
    public string? OpenAtPath { get; private set; }
    public bool Visible { get; private set; }

    public event Action? OnChange;

    /// <summary>
    /// Opens the browse dialog on a file system and waits for the user's choice; a browse still pending ends
    /// with no result.
    /// </summary>
    public Task<FileSystemBrowseResult?> BrowseAsync(string fileSystemId, string? openAtPath)
    {
        // An earlier caller gets null rather than waiting forever.
        _pending?.TrySetResult(null);
        _pending = new TaskCompletionSource<FileSystemBrowseResult?>();
        FileSystemId = fileSystemId;
        OpenAtPath = openAtPath;
        Visible = true;
        OnChange?.Invoke();
        return _pending.Task;
    }

    public void Complete(FileSystemBrowseResult result)
    {
        var pending = _pending;
        _pending = null;
        Visible = false;
        OnChange?.Invoke();
        // The result is set last because awaiting code may continue synchronously and start a new
        // browse, whose state must not be overwritten here.
        pending?.TrySetResult(result);
    }
}
