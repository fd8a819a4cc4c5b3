using FluentValidation;

namespace Pelrobex.IManWebUI.Blazor.Components.FormValue;

/// <summary>
/// A form value needs a key.
/// </summary>
public class FormValueItemValidator : AbstractValidator<FormValueItem>
{
    public FormValueItemValidator()
    {
        RuleFor(item => item.Key).NotEmpty();
    }
}
