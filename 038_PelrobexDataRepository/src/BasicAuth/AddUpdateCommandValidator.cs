/*
 * Requires a BasicAuthDto and, only when one is present, applies the SsrfSafeUrl rule to its
 * TestUrl.
 */
using FluentValidation;
using Pelrobex.Validation;

namespace Pelrobex.Data.Repository.BasicAuth
{
    public class AddUpdateCommandValidator : AbstractValidator<AddUpdateCommand>
    {
        public AddUpdateCommandValidator()
        {
            RuleFor(command => command.BasicAuthDto).NotNull().WithMessage("Basic Authorisation is required");

            // This guard keeps TestUrl from being read off a null DTO.
            When(command => command.BasicAuthDto != null, () =>
            {
                RuleFor(command => command.BasicAuthDto.TestUrl).SsrfSafeUrl();
            });
        }
    }
}
