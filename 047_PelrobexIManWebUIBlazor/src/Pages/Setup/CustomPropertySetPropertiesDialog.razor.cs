/*
 * Backs the dialog listing the custom properties of one set, identified by PropertySetId and shown
 * with PropertySetName. Closing the dialog raises the parent's OnClose. The toolbar button handler
 * validates the CustomPropertyEditForm currently shown inside the grid's edit dialog. It ends the
 * grid edit only when that validation succeeds.
 */
using Syncfusion.Blazor.Grids;
using Pelrobex.Data.Model.CustomProperties;
using Microsoft.AspNetCore.Components;
using Syncfusion.Blazor.Data;
using FluentValidation;
using Pelrobex.IManWebUI.Blazor.Model;

namespace Pelrobex.IManWebUI.Blazor.Pages.Setup;

public partial class CustomPropertySetPropertiesDialog : ComponentBase
{
    [Parameter] public int PropertySetId { get; set; }
    [Parameter] public string PropertySetName { get; set; } = string.Empty;
    [Parameter] public EventCallback OnClose { get; set; }

    private SfGrid<CustomPropertyDto> PropertiesGrid { get; set; } = default!;
    private CustomPropertyEditForm? CurrentEditForm { get; set; }
    /// <summary>
    /// Query object handed to the grid, holding filtering or parameters for its data requests.
    /// </summary>
    private Query GridQuery { get; set; } = new Query();
    private DialogSettings EditDialogSettings = new() { MinWidth = "930px" };

    private async Task HandleDialogClose()
    {
        await OnClose.InvokeAsync();
    }
          
    public async Task HandleActionBegin(ActionEventArgs<CustomPropertyDto> args)
    { 
    }
       
    public async Task HandleActionComplete(ActionEventArgs<CustomPropertyDto> args)
    {
    }

    private async Task HandleCancelButtonClick(Syncfusion.Blazor.Navigations.ClickEventArgs args)
    {
        // Short-circuit evaluation means nothing happens when no edit form is attached. A failed
        // validation keeps the grid in edit mode with the messages displayed.
        if (CurrentEditForm != null && await CurrentEditForm.ValidateProperty())
        {
            await PropertiesGrid.EndEditAsync();
        }
    }
}
