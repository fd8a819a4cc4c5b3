/*
 * Prepares lookup table rows for saving in a Syncfusion grid. When HandleActionBegin receives an
 * action whose request type is Save, it replaces null text fields on the row with empty strings
 * and asks the current edit form, if one is set, to denormalize its fields. Any exception raised
 * while doing this is reported to the parent through OnError instead of being rethrown.
 */
using Microsoft.AspNetCore.Components;
using Pelrobex.Data.Model.Lookups;
using Pelrobex.Resources;
using Syncfusion.Blazor.Buttons;
using Syncfusion.Blazor.Grids;

namespace Pelrobex.IManWebUI.Blazor.Pages.Setup;

public partial class LookupTablesPage
{
    private SfGrid<LookupTableDto>? _lookupTablesGrid { get; set; }
    private LookupTablesEditForm? _currentEditForm { get; set; }

    [Inject] protected NavigationManager NavigationManager { get; set; } = default!;

    [Parameter] public string? pageRoute { get; set; }
    [Parameter] public EventCallback<Exception> OnError { get; set; }
    [Parameter] public bool IsTestEnvironment { get; set; }

    public void HandleActionBegin(ActionEventArgs<LookupTableDto> args)
    {
        try
        {
            if (args.RequestType == Syncfusion.Blazor.Grids.Action.Save)
            {
                var dto = args.Data;
                if (dto is not null)
                {
                    dto.LookupId = dto.LookupId ?? string.Empty;
                    dto.Description = dto.Description ?? string.Empty;
                    dto.LookupValueLabel = dto.LookupValueLabel ?? string.Empty;

                    if (_currentEditForm is not null)
                    {
                        _currentEditForm.DenormalizeFields();
                    }
                }
            }
        }
        catch (Exception ex)
        {
            // The handler is synchronous, so the error callback is scheduled on the component's
            // dispatcher without being awaited.
            _ = InvokeAsync(async () => await OnError.InvokeAsync(ex));
        }
    }

    readonly DialogSettings DialogSettings = new DialogSettings { Width = "800px", Height = "80%" };
}
