/*
 * Bridges FluentValidation into a Blazor EditContext so an EditForm's validation messages come
 * from a validator obtained through ValidatorFactory. On init it subscribes to field-change and
 * validation-request events, and both write into one ValidationMessageStore. A full-model run maps
 * each error's property path back to the object that owns it via reflection, so messages land on
 * nested fields. A single-field run applies only the rules for the changed member. The component
 * must sit inside something that cascades an EditContext, because OnInitialized dereferences it.
 */
using System;
using FluentValidation;
using FluentValidation.Results;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;

namespace Pelrobex.IManWebUI.Blazor.Model;

public class FluentValidator<TValidator> : ComponentBase where TValidator : IValidator
{
    /// <summary>
    /// These characters end a path token: "." between members and "[" before an index, so
    /// "Items[2].Name" splits into "Items", "2]" and "Name".
    /// </summary>
    private static readonly char[] separators = new[] { '.', '[' };
    private IValidator validator;

    [CascadingParameter] private EditContext EditContext { get; set; }

    [Inject] private ValidatorFactory ValidatorFactory { get; set; }

    /// <summary>
    /// One message store is shared by both handlers; a submit replaces every message this component
    /// has added, and a field change replaces only that field's messages.
    /// </summary>
    protected override void OnInitialized()
    {
        validator = ValidatorFactory.GetValidator<TValidator>();
        var messages = new ValidationMessageStore(EditContext);

        EditContext.OnFieldChanged += (sender, eventArgs) =>
        {
            ValidateField(
                (EditContext)sender,
                messages,
                eventArgs.FieldIdentifier);
        };

        EditContext.OnValidationRequested += (sender, eventArgs) =>
           ValidateModel((EditContext)sender, messages);
    }

    private void ValidateModel(EditContext editContext, ValidationMessageStore messages)
    {
        var context = new ValidationContext<object>(editContext.Model);
        var validationResult = validator.Validate(context);

        // Clearing before adding replaces every earlier message in this store, including those
        // from single-field runs.
        messages.Clear();

        foreach (var error in validationResult.Errors)
        {
            var fieldIdentifier = ToFieldIdentifier(editContext, error.PropertyName);
            messages.Add(fieldIdentifier, error.ErrorMessage);
        }

        // Notifying lets message components bound to the EditContext re-render with the new state.
        editContext.NotifyValidationStateChanged();
    }

    private void ValidateField(
            EditContext editContext,
            ValidationMessageStore messages,
            in FieldIdentifier fieldIdentifier)
    {
        var fieldName = new[] { fieldIdentifier.FieldName };

        // The selector restricts validation to rules registered under the changed field's name, so
        // other fields produce no errors here.
        var selector = new FluentValidation.Internal.MemberNameValidatorSelector(fieldName);
        var context = new ValidationContext<object>(editContext.Model,
            new FluentValidation.Internal.PropertyChain(), selector);

        var valResult = validator.Validate(context);

        // Clears only this field's messages, so messages left for other fields by an earlier
        // submit stay.
        messages.Clear(fieldIdentifier);

        foreach (var err in valResult.Errors)
        {
            // Every error is attached to the changed field's identifier as is, without path
            // mapping.
            messages.Add(fieldIdentifier, err.ErrorMessage);
        }

        editContext.NotifyValidationStateChanged();
    }

    /// <summary>
    /// Walks the path from the model. For "Items[2].Name", "Items" reads the list, "2]" loses its
    /// bracket and reads element 2, and "Name" has no separator left, giving
    /// FieldIdentifier(element, "Name").
    /// </summary>
    private static FieldIdentifier ToFieldIdentifier(EditContext editContext, string propertyPath)
    {
        var obj = editContext.Model;

        while (true)
        {
            var nextTokenEnd = propertyPath.IndexOfAny(separators);
            if (nextTokenEnd < 0)
            {
                return new FieldIdentifier(obj, propertyPath);
            }

            var nextToken = propertyPath.Substring(0, nextTokenEnd);
            propertyPath = propertyPath.Substring(nextTokenEnd + 1);
            
            object newObj;
            if(nextToken.EndsWith("]"))
            {
                nextToken = nextToken.Substring(0, nextToken.Length - 1);
                // Reads an array element directly; otherwise reads the element through the indexer
                // property "Item", converting the index text to the indexer's parameter type, such as "2" to an int.
                if (obj is Array array)
                {
                    newObj = array.GetValue(Convert.ToInt32(nextToken));
                }
                else
                {
                    System.Reflection.PropertyInfo prop = obj.GetType().GetProperty("Item");
                    var type = prop.GetIndexParameters()[0].ParameterType;
                    object indexOb = Convert.ChangeType(nextToken, type);
                    newObj = prop.GetValue(obj, new[] { indexOb });
                }
            }
            else
            {
                var property = obj.GetType().GetProperty(nextToken);
                if (property == null)
                {
                    // A segment that names no public property throws rather than attaching the
                    // message to the wrong field.
                    throw new InvalidOperationException($"Could not find property named {nextToken} on object of type {obj.GetType().FullName}.");
                }
                newObj = property.GetValue(obj);
            }

            // When an intermediate value is null, the message goes on that member of its parent.
            // For example, "Address.City" with a null Address yields (model, "Address").
            if (newObj == null)
            {
                return new FieldIdentifier(obj, nextToken);
            }

            obj = newObj;
        }
    }
}
