/*
 * A Blazor page that shows POP essence records in a Syncfusion grid and edits them in a dialog.
 * Before a grid save goes through, it turns every null string field of the edited record into an
 * empty string. Any exception raised while doing so goes to the parent through OnError.
 */
using Microsoft.AspNetCore.Components;

using Pelrobex.Data.Model.Pop;
using Pelrobex.Log.Model;

using Syncfusion.Blazor.Grids;
using Pelrobex.Utils;


namespace Pelrobex.IManWebUI.Blazor.Pages.Setup;

public partial class PopServePage : ComponentBase
{
    [Inject]
    protected NavigationManager NavigationManager { get; set; }

    [Parameter]
    public string? pageRoute { get; set; }
    [Parameter]
    public EventCallback<Exception> OnError { get; set; }

    /// <summary>
    /// Gets or sets the data grid used to display POP Essence records.
    /// </summary>
    SfGrid<PopEssenceDto>? Grid { get; set; }
    PopServerEditForm? CurrentEditForm { get; set; }

    public void HandleActionBegin(ActionEventArgs<PopEssenceDto> args)
    {
        try
        {
            Console.WriteLine($"HandleActionBegin called: {args.RequestType}");

            // Only Save requests are changed. Every other request type passes through untouched.
            if (args.RequestType == Syncfusion.Blazor.Grids.Action.Save)
            {
                PopEssenceDto? popEssenceInfo = args.Data;
                if (popEssenceInfo is null)
                {
                    return;
                }
                // `??=` assigns only when the value is null, so entered text is kept. For example,
                // a null Host becomes "" while a typed Host stays as it is.
                popEssenceInfo.Id ??= string.Empty;
                popEssenceInfo.Description ??= string.Empty;
                popEssenceInfo.Host ??= string.Empty;
                popEssenceInfo.UserName ??= string.Empty;
                popEssenceInfo.Password ??= string.Empty;
                popEssenceInfo.ClientId ??= string.Empty;
                popEssenceInfo.AzureTenantId ??= string.Empty;
            }
        }
        catch (Exception ex)
        {
            // The callback is dispatched through InvokeAsync and not awaited, so HandleActionBegin
            // returns before the parent has handled the error.
            InvokeAsync(async () =>
            {
                await OnError.InvokeAsync(ex);
            });
        }
    }

    /// <summary>
    /// These sizes apply to the grid's edit dialog; the maximum height keeps a tall form inside the
    /// viewport.
    /// </summary>
    protected DialogSettings EditDialogSettings { get; } = new()
    {
        MinHeight = "250px",
        MinWidth = "55%",
        MaxHeight = "80%"
    };
}
