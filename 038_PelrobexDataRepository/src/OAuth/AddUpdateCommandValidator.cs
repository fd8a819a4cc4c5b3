/*
 * FluentValidation rules for the OAuth AddUpdateCommand: OAuthDto must be present, and only when
 * it is does OAuthDtoUrlValidator check its URLs.
 */
using FluentValidation;
using Pelrobex.Data.Model.OAuth;
using Pelrobex.Resources;
using Pelrobex.Validation;

namespace Pelrobex.Data.Repository.OAuth
{
    public class AddUpdateCommandValidator : AbstractValidator<AddUpdateCommand>
    {
        public AddUpdateCommandValidator()
        {
            RuleFor(command => command.OAuthDto).NotNull()
                .WithMessage("OAuth configuration is required");

            // A null OAuthDto already fails the rule above, and this guard keeps the child
            // validator from running on it.
            When(command => command.OAuthDto != null, 
                () => RuleFor(command => command.OAuthDto).SetValidator(new OAuthDtoUrlValidator()));
        }
    }
}
