/*
 * Handles submit in the property value edit dialog. HandleSubmit asks the current edit form to
 * validate and save, and it closes the grid's edit only when that succeeds. Any exception that
 * escapes goes to the parent through OnError.
 */
using Microsoft.AspNetCore.Components;
using Pelrobex.Data.Model.CustomProperties;
using Syncfusion.Blazor.Data;
using Syncfusion.Blazor.Grids;
using System;
using System.Threading.Tasks;
using Pelrobex.IManWebUI.Blazor.Components;

namespace Pelrobex.IManWebUI.Blazor.Pages.Setup;

public partial class CustomPropertyValuePage
{
    [Inject]
    private NavigationManager NavigationManager { get; set; } = null!;

    [Parameter]
    public string WebUserId { get; set; } = null!;

    [Parameter]
    public string? pageRoute { get; set; }

    [Parameter]
    public EventCallback<Exception> OnError { get; set; }

    [Parameter]
    public bool IsTestEnvironment { get; set; }

    private SfGrid<CustomPropertyValueDto> PropertyValuesGrid { get; set; } = null!;
    /// <summary>
    /// When this is null, HandleSubmit does nothing and the dialog stays open.
    /// </summary>
    private CustomPropertyValueEditForm? CurrentEditForm { get; set; }
    private Query GridQuery { get; set; } = null!;
    private DialogSettings EditDialogSettings;

    private string? ActionErrorMessage { get; set; }
    private string? ActionSuccessMessage { get; set; }

    private async Task HandleSubmit()
    {
        try
        {
            // Make sure we have a current edit form before trying to validate
            if (CurrentEditForm != null)
            {
                // This will trigger the OnSave callback if validation passes
                var isValid = await CurrentEditForm.ValidatePropertyValue();

                // A false result leaves the grid in edit mode, so the form's validation or save
                // messages stay visible for correction.
                if (isValid)
                {
                    // Explicitly close the edit dialog
                    await PropertyValuesGrid.EndEditAsync();
                }
            }
        }
        catch (Exception ex)
        {
            // Save exceptions are already caught inside the form, so those arriving here come from
            // the validator run, the form's re-render or EndEditAsync.
            await OnError.InvokeAsync(ex);
        }
    }
}
