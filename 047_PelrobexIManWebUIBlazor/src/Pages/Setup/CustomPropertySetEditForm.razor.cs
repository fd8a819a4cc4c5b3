/*
 * Backs the editor for a custom property set. Validate checks the set with a shared
 * FluentValidation validator and collects the messages per property name. When the set is valid,
 * it hands the set to the parent through OnSave. When it is not, it re-renders to show the errors
 * and never raises OnSave.
 */
using FluentValidation;
using Microsoft.AspNetCore.Components;
using Pelrobex.IManWebUI.Blazor.Model;
using Pelrobex.Data.Model.CustomPropertySets;

namespace Pelrobex.IManWebUI.Blazor.Pages.Setup;

public partial class CustomPropertySetEditForm : ComponentBase
{
    private static readonly CustomPropertySetValidator _validator = new CustomPropertySetValidator();
    [Parameter]
    public CustomPropertySetDto PropertySet { get; set; } = new();

    [Parameter]
    public bool IsNew { get; set; } = true;

    [Parameter]
    public EventCallback<CustomPropertySetDto> OnSave { get; set; }

    /// <summary>
    /// Keyed by the validator's property name, each entry holds every message for that field from
    /// the latest Validate call.
    /// </summary>
    private Dictionary<string, List<string>> ValidationErrors { get; set; } = new();
    private bool HasValidationErrors => ValidationErrors.Any();
    private async Task<bool> Validate()
    {
        // Resetting here means only the current attempt's errors decide the outcome below.
        ValidationErrors.Clear();
        var validationResult = _validator.Validate(PropertySet);
        if (!validationResult.IsValid)
        {
            foreach (var error in validationResult.Errors)
            {
                if (!ValidationErrors.ContainsKey(error.PropertyName))
                {
                    ValidationErrors[error.PropertyName] = new List<string>();
                }
                ValidationErrors[error.PropertyName].Add(error.ErrorMessage);
            }
        }
        // The save callback runs only on success, so the parent never receives an invalid set.
        if (HasValidationErrors)
        {
            await InvokeAsync(StateHasChanged);
            return false;
        }
        else
        {
            await OnSave.InvokeAsync(PropertySet);
            return true;
        }
    }
}
