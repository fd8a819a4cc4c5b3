/*
 * Requires a WebserviceLookupDto whose QueryUrl is non-empty and passes SsrfSafeExpandoUrl.
 */
using FluentValidation;
using Pelrobex.Resources;
using Pelrobex.Validation;

namespace Pelrobex.Data.Repository.WebserviceLookup
{
    public class AddUpdateWebserviceLookupCommandValidator : AbstractValidator<AddUpdateWebserviceLookupCommand>
    {
        public AddUpdateWebserviceLookupCommandValidator()
        {
            // Stop ends each rule chain at its first failure, so an empty QueryUrl reports only
            // "Query Url is required" and skips the URL rule.
            RuleLevelCascadeMode = CascadeMode.Stop;

            RuleFor(command => command.WebserviceLookupDto).NotNull().WithMessage("Webservice Lookup is required");

            When(command => command.WebserviceLookupDto != null,
                () => RuleFor(command => command.WebserviceLookupDto.QueryUrl).NotEmpty().WithMessage("Query Url is required")
                    .SsrfSafeExpandoUrl());
        }
    }
}
