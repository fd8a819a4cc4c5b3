/*
 * Validates one custom property value and saves it only when validation passes. A shared
 * FluentValidation validator checks PropertyValue, and its failures are grouped by property name
 * in ValidationErrors for the form to show. If there are no failures, OnSave hands the value to
 * the parent. Any exception thrown by that save is stored under "General" instead. BoolValue lets
 * a checkbox edit the string Value, and IsStringType and IsBooleanType choose the editor from the
 * configured type code.
 */
using FluentValidation.Results;
using Microsoft.AspNetCore.Components;
using Pelrobex.Data.Model.CustomProperties;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Pelrobex.IManWebUI.Blazor.Pages.Setup;

public partial class CustomPropertyValueEditForm
{
    [Inject]
    private IServiceProvider ServiceProvider { get; set; }
    private static readonly Model.CustomPropertyValueValidator _validator = new Model.CustomPropertyValueValidator();

    [Parameter]
    public CustomPropertyValueDto PropertyValue { get; set; }

    [Parameter]
    public EventCallback<CustomPropertyValueDto> OnSave { get; set; }

    private Dictionary<string, List<string>> ValidationErrors { get; set; } = new();
    private bool HasValidationErrors => ValidationErrors.Count > 0;

    private const int CustomPropertyTypeString = 1;
    private const int CustomPropertyTypeBoolean = 2;

    /// <summary>
    /// If PropertyValue or its Configuration is null, the cast gives a null int?, which equals
    /// neither constant, so both IsStringType and IsBooleanType are false.
    /// </summary>
    private bool IsStringType =>
        (int?)PropertyValue?.Configuration?.CustomPropertyType == CustomPropertyTypeString;

    private bool IsBooleanType =>
        (int?)PropertyValue?.Configuration?.CustomPropertyType == CustomPropertyTypeBoolean;

    // Boolean values in HTML are typically 'checked' or unchecked
    // This property handles the conversion between 'checked' and our boolean
    private bool BoolValue
    {
        get
        {
            if (PropertyValue == null)
                return false;

            // Only "checked" in any letter case reads as true, so "CHECKED" gives true, while
            // null, "unchecked" or "yes" give false.
            return string.Equals(PropertyValue.Value, "checked", StringComparison.OrdinalIgnoreCase);
        }
        set
        {
            if (PropertyValue != null)
                PropertyValue.Value = value ? "checked" : "unchecked";
        }
    }

    public async Task<bool> ValidatePropertyValue()
    {
        // Clearing first keeps messages from an earlier attempt from showing beside the new
        // result.
        ValidationErrors.Clear();

        // First run the FluentValidation rules
        ValidationResult result = _validator.Validate(PropertyValue);
        if (!result.IsValid)
        {
            foreach (ValidationFailure error in result.Errors)
            {
                // Several failures on the same property share one list, e.g. two rules failing on
                // Value give one "Value" key holding two messages.
                if (!ValidationErrors.ContainsKey(error.PropertyName))
                {
                    ValidationErrors[error.PropertyName] = new List<string>();
                }
                ValidationErrors[error.PropertyName].Add(error.ErrorMessage);
            }

            if (HasValidationErrors)
            {
                // The dialog stays open with the messages shown, and OnSave is not called.
                StateHasChanged();
                return false;
            }
        }

        try
        {
            // The caller's save handler is awaited here, so its exceptions reach the catch below
            // rather than escaping to the page.
            await OnSave.InvokeAsync(PropertyValue);
            return true;
        }
        catch (Exception ex)
        {
            // Capture exceptions that might occur during save and display them
            if (!ValidationErrors.ContainsKey("General"))
            {
                // "General" collects errors that belong to no single field, alongside the
                // per-property keys.
                ValidationErrors["General"] = new List<string>();
            }
            ValidationErrors["General"].Add($"Error saving: {ex.Message}");

            // Log the error
            Console.WriteLine($"Error during save operation: {ex.Message}");
            StateHasChanged();
            return false;
        }
    }
}
