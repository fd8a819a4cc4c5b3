/*
 * Edits a list of attachment path strings held in _rows. Each handler first checks that its row
 * index is in range, changes only that row, and calls Emit only after the value really changed.
 * Browse asks the injected browse service for a directory and file name, starting from the row's
 * current text, and stores the two combined as the new path.
 */
using Microsoft.AspNetCore.Components;
using Pelrobex.IManWebUI.Blazor.Components.FieldMapping;

namespace Pelrobex.IManWebUI.Blazor.Components;

public partial class AttachmentsEditor : ComponentBase
{
    private List<string> _rows = new();

    [Inject] private IFileSystemBrowseService BrowseService { get; set; } = default!;

    [Parameter] public List<string> Attachments { get; set; } = new();
    [Parameter] public List<MergeFieldRecord> Records { get; set; } = new();
    [Parameter] public string? FileSystemId { get; set; }
    [Parameter] public bool Enabled { get; set; } = true;
    [Parameter] public EventCallback<List<string>> AttachmentsChanged { get; set; }

    private async Task Browse(int index)
    {
        // An out-of-range index passes null as the starting path instead of throwing.
        var current = index >= 0 && index < _rows.Count ? _rows[index] : null;
        var result = await BrowseService.BrowseAsync(FileSystemId, current);
        if (result != null)
        {
            var combined = CombinePath(result.Directory, result.FileName);
            // An out-of-range index or an unchanged path leaves the row alone and emits nothing.
            if (index >= 0 && index < _rows.Count && _rows[index] != combined)
            {
                _rows[index] = combined;
                await Emit();
            }
        }
    }

    private async Task Remove(int index)
    {
        if (index < 0 || index >= _rows.Count) return;
        _rows.RemoveAt(index);
        await Emit();
    }

    private async Task PathChanged(int index, string value)
    {
        if (index < 0 || index >= _rows.Count) return;
        // Typing the same value returns early, so no change is emitted.
        if (_rows[index] == value) return;
        _rows[index] = value;
        await Emit();
    }
}
