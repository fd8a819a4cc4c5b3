/*
 * Backs the editor for a single custom property. It edits the CustomPropertyDto passed in by the
 * parent and keeps its configuration's type and constraints consistent when the user picks a type.
 * It exposes the MaxLength constraint as an int for binding. ValidateProperty checks the DTO with
 * a shared FluentValidation validator and groups the error messages by property name for display.
 * It is public so the hosting properties dialog can call it before ending a grid edit.
 */
using FluentValidation;
using Microsoft.AspNetCore.Components;
using Newtonsoft.Json;
using Pelrobex.IManWebUI.Blazor.Abstractions;
using Pelrobex.IManWebUI.Blazor.Model;
using Pelrobex.IManWebUI.Blazor.Services.Abstractions;
using Pelrobex.Data.Model.Extensions;
using Syncfusion.Blazor.FileManager;
using Pelrobex.Data.Model.CustomProperties;
using Pelrobex.Utils;
using Pelrobex.Utils.Entities.JsonObjects;
using Pelrobex.Resources;
using Syncfusion.Blazor.DropDowns;

namespace Pelrobex.IManWebUI.Blazor.Pages.Setup;

public partial class CustomPropertyEditForm : ComponentBase
{
    /// <summary>
    /// A single validator instance is shared by every instance of the form.
    /// </summary>
    private static readonly CustomPropertyValidator _validator = new CustomPropertyValidator();
    
    [Inject]
    private IServiceProvider ServiceProvider { get; set; } = default!;

    [Parameter]
    public CustomPropertyDto Property { get; set; } = new();

    [Parameter]
    public int CustomPropertySetId { get; set; }

    [Parameter]
    public bool IsNew { get; set; } = true;

    [Parameter]
    public EventCallback<CustomPropertyDto> OnSave { get; set; }

    private List<KeyValuePair<CustomPropertyType, string>> PropertyTypes { get; set; } = EnumFormatHelper.GetEnumOptions<CustomPropertyType>().Select(option => new KeyValuePair<CustomPropertyType, string>(option.Key, option.Value)).ToList();
    private Dictionary<string, List<string>> ValidationErrors { get; set; } = new();
    private bool HasValidationErrors => ValidationErrors.Any();

    // Constants for better readability and maintainability
    private const CustomPropertyType CustomPropertyTypeString = CustomPropertyType.String;
    private const CustomPropertyType CustomPropertyTypeBoolean = CustomPropertyType.Boolean;
    private const CustomPropertyConstraintType CustomPropertyConstraintTypeMaxLength = CustomPropertyConstraintType.MaxLength;

    private async Task OnPropertyTypeChanged(ChangeEventArgs<CustomPropertyType, KeyValuePair<CustomPropertyType, string>> args)
    {
        // Only user-driven selections change the configuration. Value changes made by code, such
        // as initial binding, leave the existing constraints untouched.
        if (args.IsInteracted)
        {
            // A DTO can arrive with no configuration, so one is created before the type is stored.
            if (Property.Configuration == null)
            {
                Property.Configuration = new CustomPropertyConfiguration();
            }

            var selectedType = args.Value;
            Property.Configuration.CustomPropertyType = selectedType;
            
            // Clear constraints when switching to Boolean (boolean properties don't have constraints)
            if (selectedType == CustomPropertyTypeBoolean)
            {
                // Switching to Boolean discards every constraint, including any MaxLength set
                // earlier.
                Property.Configuration.CustomPropertyConstraints = null;
            }
            // Initialize constraints for String type if not present
            else if (selectedType == CustomPropertyTypeString)
            {
                // The any-MaxLength check below needs a non-null list to enumerate.
                if (Property.Configuration.CustomPropertyConstraints == null)
                {
                    Property.Configuration.CustomPropertyConstraints = new List<CustomPropertyConstraint>();
                }
                
                // Add default MaxLength constraint for new String properties if none exists
                if (!Property.Configuration.CustomPropertyConstraints.Any(c => c.Type == CustomPropertyConstraintTypeMaxLength))
                {
                    // Constraints of other types are kept. The copy plus a MaxLength of "255"
                    // replaces the list. For example, switching an empty String configuration
                    // yields one constraint, MaxLength = "255".
                    var constraints = new List<CustomPropertyConstraint>(Property.Configuration.CustomPropertyConstraints);
                    constraints.Add(new CustomPropertyConstraint { Type = CustomPropertyConstraintTypeMaxLength, Value = "255" });
                    Property.Configuration.CustomPropertyConstraints = constraints;
                }
            }
            
            await InvokeAsync(StateHasChanged);
        }
    }

    /// <summary>
    /// Controls whether the MaxLength input is rendered, which happens only while the
    /// configuration's type is String.
    /// </summary>
    private bool ShowMaxLengthConstraint => 
        Property.Configuration?.CustomPropertyType == CustomPropertyTypeString;
    
    private int MaxLength
    {
        // Reads the first MaxLength constraint's Value as an int. It falls back to
        // CustomPropertyDto.DefaultMaxLength when the configuration, the list or the constraint is
        // absent.
        get => Property.Configuration?.CustomPropertyConstraints?.FirstOrDefault(c => c.Type == CustomPropertyConstraintTypeMaxLength)?.Value.ConvertTo<int>() ?? CustomPropertyDto.DefaultMaxLength;
        set 
        {
            var maxLengthConstraint = Property.Configuration?.CustomPropertyConstraints?.FirstOrDefault(c => c.Type == CustomPropertyConstraintTypeMaxLength);
            // With no MaxLength constraint present, the assigned value is dropped, and the getter
            // keeps returning the default.
            if (maxLengthConstraint != null)
            {
                maxLengthConstraint.Value = value.ToString();
            }
        }
    }


    public async Task<bool> ValidateProperty()
    {
        // Clearing first stops messages from an earlier attempt from lingering after the user
        // fixes them.
        ValidationErrors.Clear();
        var validationResult = _validator.Validate(Property);
        if (!validationResult.IsValid)
        {
            foreach (var error in validationResult.Errors)
            {
                // Errors are grouped per property name. Two failures on the same field give one
                // key holding both messages.
                if (!ValidationErrors.ContainsKey(error.PropertyName))
                {
                    ValidationErrors[error.PropertyName] = new List<string>();
                }
                ValidationErrors[error.PropertyName].Add(error.ErrorMessage);
            }
        }
        // Re-renders so the collected messages, or their removal, show up in the form.
        await InvokeAsync(StateHasChanged);
        // True only when the validator reported nothing.
        return !ValidationErrors.Any();
    }
}
