/*
 * Hosts the grid of custom property sets, which loads data through the injected
 * CustomPropertySetDataManager and edits rows in a dialog. Before the grid saves a row,
 * HandleActionBegin replaces a null Name with an empty string. Any exception raised there goes to
 * the parent's OnError callback instead of propagating into the grid. Selected id and name fields
 * hold the set whose properties dialog is opened.
 */
using Syncfusion.Blazor.Grids;
using Pelrobex.Data.Model.CustomPropertySets;
using Microsoft.AspNetCore.Components;
using Pelrobex.IManWebUI.Blazor.Data;

namespace Pelrobex.IManWebUI.Blazor.Pages.Setup;

public partial class CustomPropertySetPage : ComponentBase
{
    [Inject] private CustomPropertySetDataManager DataManager { get; set; } = default!;

    [Parameter] public string? pageRoute { get; set; }
    [Parameter] public EventCallback<Exception> OnError { get; set; }
    [Parameter] public bool IsTestEnvironment { get; set; }

    private SfGrid<CustomPropertySetDto> CustomPropertySetsGrid { get; set; } = default!;
    private CustomPropertySetEditForm? CurrentEditForm { get; set; }
    /// <summary>
    /// Gives the grid's edit dialog a minimum width of 930px so the edit form fits.
    /// </summary>
    private DialogSettings EditDialogSettings = new() { MinWidth = "930px" };
    private bool ShowPropertyDialog { get; set; }
    private int SelectedPropertySetId { get; set; }
    private string SelectedPropertySetName { get; set; } = string.Empty;

    public void HandleActionBegin(ActionEventArgs<CustomPropertySetDto> args)
    {
        try
        {
            // Only grid Save requests are touched; every other action passes through unchanged.
            if (args.RequestType == Syncfusion.Blazor.Grids.Action.Save)
            {
                var propertySet = args.Data;
                if (propertySet != null)
                {
                    // Ensure any required properties are initialized
                    propertySet.Name = propertySet.Name ?? string.Empty;
                }
            }
        }
        catch (Exception ex)
        {
            // The handler is synchronous, so the error callback is dispatched onto the renderer's
            // context without being awaited.
            InvokeAsync(async () => await OnError.InvokeAsync(ex));
        }
    }
}
