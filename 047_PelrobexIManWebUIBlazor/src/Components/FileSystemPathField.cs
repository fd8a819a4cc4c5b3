/*
 * A path input field that supports two-way binding: every change to the path is written to Path
 * and reported to the parent through PathChanged. Keystrokes go through OnTextInput, which always
 * raises the callback, while committed changes go through OnValueChanged, which raises it only
 * when the value actually differs. The browse action asks the injected browse service for a
 * result, using the current FileSystemId and Path, and passes any non-null result to
 * OnBrowseComplete.
 */
using Microsoft.AspNetCore.Components;
using Syncfusion.Blazor.Inputs;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Pelrobex.IManWebUI.Blazor.Components;

public partial class FileSystemPathField : ComponentBase
{
    [Inject]
    protected IFileSystemBrowseService BrowseService { get; set; }

    [Parameter]
    public string Label { get; set; }

    [Parameter]
    public string Help { get; set; }

    [Parameter]
    public string Id { get; set; }

    [Parameter]
    public string Path { get; set; }

    [Parameter]
    public EventCallback<string> PathChanged { get; set; }

    [Parameter]
    public string FileSystemId { get; set; }

    [Parameter]
    public string Placeholder { get; set; }

    [Parameter]
    public bool ShowBrowseButton { get; set; }

    [Parameter]
    public bool BrowseEnabled { get; set; }

    [Parameter]
    public EventCallback<FileSystemBrowseResult> OnBrowseComplete { get; set; }

    [Parameter]
    public bool Disabled { get; set; }

    [Parameter]
    public List<MergeFieldRecord> Records { get; set; }

    [Parameter]
    public List<MergeFieldStaticItem> StaticItems { get; set; }

    /// <summary>
    /// True when Records or StaticItems holds at least one entry; a null list counts as empty.
    /// </summary>
    private bool SupportsMergeFields => (Records?.Count ?? 0) > 0 || (StaticItems?.Count ?? 0) > 0;

    private async Task OnBrowseClick()
    {
        // With no listener attached, the browse service is never called.
        if (OnBrowseComplete.HasDelegate)
        {
            var result = await BrowseService.BrowseAsync(FileSystemId, Path);
            if (result is not null)
            {
                await OnBrowseComplete.InvokeAsync(result);
            }
        }
    }

    private async Task OnTextInput(string value)
    {
        Path = value;
        await PathChanged.InvokeAsync(value);
    }

    private async Task OnValueChanged(ChangedEventArgs args)
    {
        // Skips the callback when OnTextInput has already set Path to the same text, so the parent
        // is not notified twice for one edit.
        if (args.Value != Path)
        {
            Path = args.Value;
            await PathChanged.InvokeAsync(args.Value);
        }
    }
}
