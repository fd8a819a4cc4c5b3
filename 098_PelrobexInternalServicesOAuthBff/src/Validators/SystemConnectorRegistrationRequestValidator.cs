/*
 * Rejects a SystemConnectorRegistrationRequest with an empty AuthType or a null Entity. Startup
 * names this class to choose the assembly it scans for validators.
 */
using System.Diagnostics.CodeAnalysis;

using FluentValidation;

using Pelrobex.InternalServices.OAuthBff.Model;


namespace Pelrobex.InternalServices.OAuthBff.Validators
{
    [ExcludeFromCodeCoverage]
    public class SystemConnectorRegistrationRequestValidator: AbstractValidator<SystemConnectorRegistrationRequest>
    {
        public SystemConnectorRegistrationRequestValidator()
        {
            RuleFor(x => x.AuthType).NotEmpty();
            RuleFor(x => x.Entity).NotNull();
        }
    }
}
