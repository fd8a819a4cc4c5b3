/*
 * Checks the URL rules of the OAuth validators and of SsrfUrlPolicy. Unsafe token URLs must yield
 * exactly one error with a given reason. Public HTTPS URLs and blank ones must pass. A merge field
 * may appear only after a template's origin.
 */
using Pelrobex.Data.Model.OAuth;
using Pelrobex.Validation;
using Xunit;

namespace DataModel.Tests
{
    public class UrlValidationTests
    {
        /// <summary>
        /// Each case breaks exactly one rule: plain http, a host the policy refuses, or port 0.
        /// </summary>
        [Theory]
        [InlineData("http://login.example.com/token", "must use https")]
        [InlineData("https://127.0.0.1/token", "must not target")]
        [InlineData("https://0x7f000001/token", "must not target")]
        [InlineData("https://017700000001/token", "must not target")]
        [InlineData("https://2130706433/token", "must not target")]
        [InlineData("https://[::ffff:169.254.169.254]/token", "must not target")]
        [InlineData("https://login.example.com:0/token", "port between 1 and 65535")]
        public void OAuthValidatorRejectsAnUnsafeTokenUrl(string url, string reason)
        {
            var result = new OAuthDtoUrlValidator().Validate(new OAuthDto { TokenURL = url });

            // Assert.Single also fails if a second rule fires, so each URL must trip exactly one
            // check, and that check must be on TokenURL.
            var error = Assert.Single(result.Errors);
            Assert.Equal(nameof(OAuthDto.TokenURL), error.PropertyName);
            Assert.Contains(reason, error.ErrorMessage);
        }

        [Fact]
        public void OAuthViewModelValidatorAcceptsPublicHttpsUrlsAndBlankOnes()
        {
            // An address in a private range on a non-default port passes, and an empty TestUrl
            // passes.
            var dto = new OAuthViewModelDto { AuthoriseURL = "https://login.example.com/authorize", TokenURL = "https://10.0.0.5:8443/token", TestUrl = "" };

            Assert.True(new OAuthViewModelDtoUrlValidator().Validate(dto).IsValid);
        }

        [Fact]
        public void MergeFieldIsAllowedOnlyAfterTheOrigin()
        {
            // {0} may sit in the path and the query. It may not sit in the host, even in a
            // scheme-relative form. A refused host fails even when {0} is only in the path. A
            // relative template with no origin passes.
            Assert.True(SsrfUrlPolicy.IsExpandoTemplateSafe("https://api.example.com/items/{0}?q={0}", out _));
            Assert.False(SsrfUrlPolicy.IsExpandoTemplateSafe("https://{0}.example.com/items", out _));
            Assert.False(SsrfUrlPolicy.IsExpandoTemplateSafe("//{0}/items", out _));
            Assert.False(SsrfUrlPolicy.IsExpandoTemplateSafe("https://localhost/items/{0}", out _));
            Assert.True(SsrfUrlPolicy.IsExpandoTemplateSafe("items/{0}", out _));
        }
    }
}
