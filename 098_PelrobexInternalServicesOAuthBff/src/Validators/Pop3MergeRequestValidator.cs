/*
 * Rejects a Pop3MergeRequest whose AuthenticationId is Guid.Empty or whose Entity is null.
 * Startup's assembly scan registers it for automatic validation.
 */
using System.Diagnostics.CodeAnalysis;

using FluentValidation;

using Pelrobex.InternalServices.OAuthBff.Model;


namespace Pelrobex.InternalServices.OAuthBff.Validators
{
    [ExcludeFromCodeCoverage]
    public class Pop3MergeRequestValidator: AbstractValidator<Pop3MergeRequest>
    {
        public Pop3MergeRequestValidator()
        {
            RuleFor(x => x.AuthenticationId).NotEmpty().NotEqual(Guid.Empty);
            RuleFor(x => x.Entity).NotNull();
        }
    }
}
