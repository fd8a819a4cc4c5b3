/*
 * FluentValidation rules for AddUpdateWithViewModelCommand: OAuthViewModel must be present, and
 * only a present view model goes through OAuthViewModelDtoUrlValidator.
 */
using FluentValidation;
using Pelrobex.Data.Model.OAuth;
using Pelrobex.Resources;
using Pelrobex.Validation;

namespace Pelrobex.Data.Repository.OAuth
{
    public class AddUpdateWithViewModelCommandValidator : AbstractValidator<AddUpdateWithViewModelCommand>
    {
        public AddUpdateWithViewModelCommandValidator()
        {
            RuleFor(command => command.OAuthViewModel)
                .NotNull()
                .WithMessage("OAuth configuration is required");

            // The When guard keeps the nested validator from running on a null view model, which
            // has already produced the required message.
            When(command => command.OAuthViewModel != null, 
                () => RuleFor(command => command.OAuthViewModel).SetValidator(new OAuthViewModelDtoUrlValidator()));
        }
    }
}
