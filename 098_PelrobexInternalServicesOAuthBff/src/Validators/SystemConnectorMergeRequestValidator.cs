/*
 * Rejects a SystemConnectorMergeRequest whose AuthenticationId is Guid.Empty or whose Entity is
 * null. Startup's assembly scan registers it for automatic validation.
 */
using System.Diagnostics.CodeAnalysis;

using FluentValidation;

using Pelrobex.InternalServices.OAuthBff.Model;


namespace Pelrobex.InternalServices.OAuthBff.Validators
{
    [ExcludeFromCodeCoverage]
    public class SystemConnectorMergeRequestValidator: AbstractValidator<SystemConnectorMergeRequest>
    {
        public SystemConnectorMergeRequestValidator()
        {
            RuleFor(x => x.AuthenticationId).NotEmpty().NotEqual(Guid.Empty);
            RuleFor(x => x.Entity).NotNull();
        }
    }
}
