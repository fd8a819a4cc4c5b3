using Microsoft.AspNetCore.Components;
using Pelrobex.Data.Model.DbConnection;
using Pelrobex.IManWebUI.Blazor.Components;
using Syncfusion.Blazor.Grids;
using System;

namespace Pelrobex.IManWebUI.Blazor.Pages.Setup;

public partial class DatabaseConnectionPage
{
    [Inject]
    protected NavigationManager NavigationManager { get; set; }

    [Parameter]
    public string? pageRoute { get; set; }

    [Parameter]
    public EventCallback<Exception> OnError { get; set; }

    /// <summary>
    /// Grid and CurrentEditForm are never read in the shown members.
    /// </summary>
    private SfGrid<DbConnectionDto> Grid { get; set; }
    private DatabaseConnectionEditForm CurrentEditForm { get; set; }
    protected DialogSettings EditDialogSettings { get; } = new DialogSettings { ShowCloseIcon = true };

    /// <summary>
    /// Runs when a grid action starts. Only Save is handled, and every other request type passes
    /// through unchanged.
    /// </summary>
    public void HandleActionBegin(ActionEventArgs<DbConnectionDto> args)
    {
        try
        {
            if (args.RequestType == Syncfusion.Blazor.Grids.Action.Save)
            {
                var dto = args.Data;
                if (dto != null)
                {
                    // Null fields become empty strings before the save goes on, e.g. a new row
                    // with no description is saved with "" rather than null.
                    dto.Id = dto.Id ?? string.Empty;
                    dto.Description = dto.Description ?? string.Empty;
                    dto.ConnectionString = dto.ConnectionString ?? string.Empty;
                }
            }
        }
        catch (Exception ex)
        {
            // The handler is synchronous, so the error callback is queued through InvokeAsync and
            // its task is discarded instead of awaited.
            _ = InvokeAsync(async () => await OnError.InvokeAsync(ex));
        }
    }
}
