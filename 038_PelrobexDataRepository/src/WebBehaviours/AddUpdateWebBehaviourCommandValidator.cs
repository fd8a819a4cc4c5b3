/*
 * Requires a WebBehaviourDto and, when it is present, applies SsrfSafeUrl to BaseUrl and
 * SsrfSafeExpandoUrl to TestUrl.
 */
using FluentValidation;
using Pelrobex.Resources;
using Pelrobex.Validation;

namespace Pelrobex.Data.Repository.WebBehaviours
{
    public class AddUpdateWebBehaviourCommandValidator : AbstractValidator<AddUpdateWebBehaviourCommand>
    {
        public AddUpdateWebBehaviourCommandValidator()
        {
            RuleFor(command => command.WebBehaviourDto).NotNull()
                .WithMessage("Web Behaviour is required");

            // The guard keeps the property rules from reading BaseUrl and TestUrl through a null
            // DTO.
            When(command => command.WebBehaviourDto != null, () =>
            {
                RuleFor(command => command.WebBehaviourDto.BaseUrl).SsrfSafeUrl();
                RuleFor(command => command.WebBehaviourDto.TestUrl).SsrfSafeExpandoUrl();
            });
        }
    }
}
