/*
 * Code-behind for a grid page listing webservice lookups. Before the grid saves a row, every null
 * text field on it is set to an empty string. Any exception from that step is handed to the
 * OnError callback instead of escaping the grid event.
 */
using Microsoft.AspNetCore.Components;
using Pelrobex.Data.Model.WebserviceLookup;

namespace Pelrobex.IManWebUI.Blazor.Pages.Setup;

public partial class WebserviceLookupsPage : ComponentBase
{
    #region Injected Properties

    [Inject]
    protected NavigationManager NavigationManager { get; set; }

    #endregion

    #region Parameter Properties

    [Parameter]
    public string? pageRoute { get; set; }

    [Parameter]
    public EventCallback<Exception> OnError { get; set; }

    private Syncfusion.Blazor.Grids.SfGrid<WebserviceLookupDto> Grid { get; set; }
    private WebserviceLookupEditForm CurrentEditForm { get; set; }

    #endregion

    #region Grid Event Handlers

    public void HandleActionBegin(Syncfusion.Blazor.Grids.ActionEventArgs<WebserviceLookupDto> args)
    {
        try
        {
            // Only save requests are changed; every other grid action passes through untouched.
            if (args.RequestType == Syncfusion.Blazor.Grids.Action.Save)
            {
                var dto = args.Data;
                if (dto is not null)
                {
                    dto.LookupId ??= string.Empty;
                    dto.Description ??= string.Empty;
                    dto.QueryUrl ??= string.Empty;
                    dto.ReturnPath ??= string.Empty;
                }
            }
        }
        catch (Exception ex)
        {
            // The callback is dispatched through InvokeAsync and not awaited, so the grid handler
            // returns without waiting for error handling to finish.
            _ = InvokeAsync(async () => await OnError.InvokeAsync(ex));
        }
    }

    #endregion


    /// <summary>
    /// A new, empty settings object is built on each read, so every property keeps the value given
    /// by the DialogSettings constructor.
    /// </summary>
    protected Syncfusion.Blazor.Grids.DialogSettings DialogSettings => new Syncfusion.Blazor.Grids.DialogSettings
    { 
        
    };
}
