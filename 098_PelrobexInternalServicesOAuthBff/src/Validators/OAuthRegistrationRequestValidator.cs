/*
 * Rejects an OAuthRegistrationRequest with a null Entity. Startup's assembly scan registers it,
 * and it runs automatically on model binding.
 */
using System.Diagnostics.CodeAnalysis;

using FluentValidation;

using Pelrobex.InternalServices.OAuthBff.Model;


namespace Pelrobex.InternalServices.OAuthBff.Validators
{
    [ExcludeFromCodeCoverage]
    public class OAuthRegistrationRequestValidator: AbstractValidator<OAuthRegistrationRequest>
    {
        public OAuthRegistrationRequestValidator()
        {
            RuleFor(x => x.Entity).NotNull();
        }
    }
}
