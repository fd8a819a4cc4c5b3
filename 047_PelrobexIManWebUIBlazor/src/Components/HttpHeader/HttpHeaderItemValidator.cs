using FluentValidation;

namespace Pelrobex.IManWebUI.Blazor.Components.HttpHeader;

/// <summary>
/// A header needs a name without spaces or colons.
/// </summary>
public class HttpHeaderItemValidator : AbstractValidator<HttpHeaderItem>
{
    public HttpHeaderItemValidator()
    {
        RuleFor(item => item.HeaderName).NotEmpty().Must(name => name.IndexOfAny(new[] { ' ', ':' }) < 0).WithMessage("'{PropertyName}' must not contain spaces or colons.");
    }
}
