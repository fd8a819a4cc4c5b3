using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Pelrobex.IManWebUI.Blazor.Store.JobDefinitionEditorUseCase;

namespace Pelrobex.IManWebUI.Blazor.Pages.Design;

/// <summary>
/// The Design page's tab helpers: the tab the page opens on, tab changes asked through the store, the
/// per-transform tab lookup, the editor each transform tab hosts, and same-page navigation.
/// </summary>
public partial class Design
{
    /// <summary>
    /// Back on the page with an integration still in the store, the page opens on Transform Setup;
    /// otherwise on Options, where an integration is opened.
    /// </summary>
    private Task LoadInitialStateAsync()
    {
        SelectedTab = DesignerState.Value.IsLoaded && !DesignerState.Value.IsNewDefinition
            ? TFM_SETUP_TAB_INDEX
            : OPTIONS_TAB_INDEX;
        return Task.CompletedTask;
    }

    /// <summary>A tab change asked through the store selects the tab as a click on its header would.</summary>
    private async void OnSelectionChanged(ChangeTabAction action)
    {
        await InvokeAsync(async () =>
        {
            SelectedTab = action.TabIndex;
            if (_tabControl != null)
                _tabControl.SelectedItem = action.TabIndex;
            await OnSelectedTabChanged(action.TabIndex);
            StateHasChanged();
        });
    }

    /// <summary>The index of the transform's editor tab, or -1 when it has none.</summary>
    private int IndexOfTransformTab(string transformHash)
    {
        for (var index = TRANSFORM_TAB_START_INDEX; index < _tabControl.Items.Count; index++)
        {
            if (_tabControl.Items[index].ID == transformHash)
                return index;
        }
        return -1;
    }

    /// <summary>The content of a transform's tab: the transform setup host, which picks the editor for its type.</summary>
    private static RenderFragment CreateComponent(int tfmType, int tfmSubType, string transformHash, int windowHeight) =>
        builder =>
        {
            builder.OpenComponent<TransformSetup>(0);
            builder.AddComponentParameter(1, nameof(TransformSetup.TransformType), tfmType);
            builder.AddComponentParameter(2, nameof(TransformSetup.TransformSubType), tfmSubType);
            builder.AddComponentParameter(3, nameof(TransformSetup.TransformHash), transformHash);
            builder.AddComponentParameter(4, nameof(TransformSetup.WindowHeight), windowHeight);
            builder.SetKey(transformHash);
            builder.CloseComponent();
        };

    /// <summary>True when the target stays on the current page (only its query or fragment differ).</summary>
    private static bool IsSamePageNavigation(string baseUri, string currentUri, string targetLocation)
    {
        var current = new Uri(currentUri);
        var target = new Uri(new Uri(baseUri), targetLocation);
        return string.Equals(current.GetLeftPart(UriPartial.Path), target.GetLeftPart(UriPartial.Path),
                             StringComparison.OrdinalIgnoreCase);
    }
}
