using System.Linq;
using Microsoft.AspNetCore.Components;

namespace Pelrobex.IManWebUI.Blazor.Components;

/// <summary>
/// The rest of AttachmentsEditor (was missing): its rows are the attachments and one empty row that a new path is
/// typed or browsed into; each change hands the rows that hold a path back to the parent.
/// </summary>
public partial class AttachmentsEditor
{
    private List<string>? _emitted;

    protected override void OnParametersSet()
    {
        // The list this editor last handed out coming back keeps the rows as they are (with their empty row).
        if (ReferenceEquals(Attachments, _emitted))
            return;
        _rows = new List<string>(Attachments ?? new List<string>()) { string.Empty };
    }

    private async Task Emit()
    {
        if (_rows.Count == 0 || !string.IsNullOrEmpty(_rows[^1]))
            _rows.Add(string.Empty);
        _emitted = _rows.Where(r => !string.IsNullOrWhiteSpace(r)).ToList();
        await AttachmentsChanged.InvokeAsync(_emitted);
    }

    /// <summary>
    /// A browsed file's full path, joined with the separator the folder already uses ('\' for a Windows folder,
    /// '/' otherwise); a folder ending in a separator is not given a second one.
    /// </summary>
    internal static string CombinePath(string? directory, string? fileName)
    {
        if (string.IsNullOrEmpty(directory))
            return fileName ?? string.Empty;
        if (string.IsNullOrEmpty(fileName))
            return directory;
        if (directory.EndsWith('/') || directory.EndsWith('\\'))
            return directory + fileName;
        var separator = directory.Contains('\\') && !directory.Contains('/') ? '\\' : '/';
        return directory + separator + fileName;
    }
}
