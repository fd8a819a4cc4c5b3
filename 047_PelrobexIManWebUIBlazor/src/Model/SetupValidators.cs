using FluentValidation;
using Pelrobex.Data.Model.CustomProperties;
using Pelrobex.Data.Model.CustomPropertySets;
using Pelrobex.Data.Model.HttpListenerEndpoints;
using Pelrobex.Data.Model.Lookups;
using Pelrobex.Data.Model.OAuth;

namespace Pelrobex.IManWebUI.Blazor.Model;

/// <summary>
/// Validators of the setup edit forms: each names the fields its form cannot save without.
/// </summary>
public class LookupTableFieldValidator : AbstractValidator<LookupTableFieldDto>
{
    public LookupTableFieldValidator()
    {
        RuleFor(field => field.Name).NotEmpty();
    }
}

/// <summary>
/// An OAuth configuration needs a description and a token URL; the URLs it has must be absolute.
/// </summary>
public class OAuthValidator : AbstractValidator<OAuthViewModelDto>
{
    public OAuthValidator()
    {
        RuleFor(config => config.Description).NotEmpty();
        RuleFor(config => config.TokenURL).NotEmpty().Must(BeAbsoluteUrl).WithMessage("'{PropertyName}' must be an absolute URL.");
        RuleFor(config => config.AuthoriseURL).Must(BeAbsoluteUrl).When(config => !string.IsNullOrEmpty(config.AuthoriseURL)).WithMessage("'{PropertyName}' must be an absolute URL.");
        RuleFor(config => config.TestUrl).Must(BeAbsoluteUrl).When(config => !string.IsNullOrEmpty(config.TestUrl)).WithMessage("'{PropertyName}' must be an absolute URL.");
    }

    private static bool BeAbsoluteUrl(string url)
    {
        return System.Uri.TryCreate(url, System.UriKind.Absolute, out _);
    }
}

/// <summary>
/// An endpoint needs an id and a route that starts with '/'.
/// </summary>
public class HttpListenerEndpointValidator : AbstractValidator<HttpListenerEndpointDto>
{
    public HttpListenerEndpointValidator()
    {
        RuleFor(endpoint => endpoint.HttpListenerEndpointId).NotEmpty();
        RuleFor(endpoint => endpoint.Route).Cascade(CascadeMode.Stop).NotEmpty().Must(route => route.StartsWith("/")).WithMessage("'{PropertyName}' must start with '/'.");
    }
}

public class CustomPropertyValidator : AbstractValidator<CustomPropertyDto>
{
    public CustomPropertyValidator()
    {
        RuleFor(property => property.Name).NotEmpty();
    }
}

public class CustomPropertySetValidator : AbstractValidator<CustomPropertySetDto>
{
    public CustomPropertySetValidator()
    {
        RuleFor(propertySet => propertySet.Name).NotEmpty();
    }
}
