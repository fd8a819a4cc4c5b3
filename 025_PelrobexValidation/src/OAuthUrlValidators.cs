/*
 * Declares FluentValidation rules in each constructor for two OAuth DTO shapes: the three endpoint
 * URLs go through SsrfSafeHttpsUrl, and the response paths get length caps. Blank URLs pass, so
 * requiring a value is left to other validators.
 */
using FluentValidation;
using Pelrobex.Data.Model.OAuth;

namespace Pelrobex.Validation
{
    /// <summary>
    /// Bounds the user-supplied OAuth connection URLs and paths. The URLs must be https
    /// and must not target a loopback, link-local or cloud-metadata address.
    /// </summary>
    public class OAuthDtoUrlValidator : AbstractValidator<OAuthDto>
    {
        private const int PATH_MAX_LENGTH = 500;
        private const int USERNAME_MAX_LENGTH = 1000;

        public OAuthDtoUrlValidator()
        {
            RuleFor(dto => dto.AuthoriseURL).SsrfSafeHttpsUrl();
            RuleFor(dto => dto.TokenURL).SsrfSafeHttpsUrl();
            RuleFor(dto => dto.TestUrl).SsrfSafeHttpsUrl();

            RuleFor(dto => dto.TokenPath).MaximumLength(PATH_MAX_LENGTH);
            RuleFor(dto => dto.RefreshPath).MaximumLength(PATH_MAX_LENGTH);
            RuleFor(dto => dto.ExpiryPath).MaximumLength(PATH_MAX_LENGTH);
            RuleFor(dto => dto.ErrorPath).MaximumLength(PATH_MAX_LENGTH);

            // Only this validator caps UserName; the view-model variant below has no such rule.
            RuleFor(dto => dto.UserName).MaximumLength(USERNAME_MAX_LENGTH);
        }
    }

    public class OAuthViewModelDtoUrlValidator : AbstractValidator<OAuthViewModelDto>
    {
        private const int PATH_MAX_LENGTH = 500;

        public OAuthViewModelDtoUrlValidator()
        {
            RuleFor(dto => dto.AuthoriseURL).SsrfSafeHttpsUrl();
            RuleFor(dto => dto.TokenURL).SsrfSafeHttpsUrl();
            RuleFor(dto => dto.TestUrl).SsrfSafeHttpsUrl();

            // Same 500-character cap as above; MaximumLength lets a null path pass.
            RuleFor(dto => dto.TokenPath).MaximumLength(PATH_MAX_LENGTH);
            RuleFor(dto => dto.RefreshPath).MaximumLength(PATH_MAX_LENGTH);
            RuleFor(dto => dto.ExpiryPath).MaximumLength(PATH_MAX_LENGTH);
            RuleFor(dto => dto.ErrorPath).MaximumLength(PATH_MAX_LENGTH);
        }
    }
}
