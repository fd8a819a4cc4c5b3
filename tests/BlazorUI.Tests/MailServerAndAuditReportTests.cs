// The mail-server grid's saves while an OAuth authorisation is pending, and the audit report of one run.
using System.Net;
using Microsoft.Extensions.DependencyInjection;
using Pelrobex.Data.Model.AuditLogs;
using Pelrobex.Data.Model.Smtp;
using Pelrobex.IManWebUI.Blazor.Data;
using Pelrobex.IManWebUI.Blazor.Helper;
using Pelrobex.IManWebUI.Blazor.Pages.Setup.Authorisation;
using Xunit;

namespace BlazorUI.Tests
{
    public sealed partial class PageTests
    {
        /// <summary>
        /// With an OAuth authorisation pending, a delete still goes to the plain Smtp/{id} path,
        /// while an update goes through AddOrUpdateWithAuthorisation.
        /// </summary>
        [Fact]
        public async Task SmtpServerDeletedWhileAnAuthorisationIsPendingIsDeletedAndAnEditIsSavedWithIt()
        {
            var proxy = Proxy(path => path switch
            {
                "/entityPersistence/Smtp/mail1" => Json("true"),
                "/entityPersistence/Smtp/AddOrUpdateWithAuthorisation" => Json("{\"EmailId\":\"mail1\"}"),
                _ => new HttpResponseMessage(HttpStatusCode.NotFound)
            });
            await StartStore();
            // Giving the shared registration handler's state an AuthorisationId marks an
            // authorisation as pending. It is set after StartStore and before the manager calls.
            _bunit.Services.GetRequiredService<IOAuthRegistrationHandler>().OAuthAuthorisationState.AuthorisationId = Guid.NewGuid();
            // The data manager is called directly, with the arguments the grid would pass; no page
            // is rendered.
            var manager = _bunit.Services.GetRequiredService<SmtpDataManager>();

            // the grid hands a delete the row's key, and an edit the row
            Assert.Equal(true, await manager.RemoveAsync(null, "mail1", nameof(SmtpEssenceDto.EmailId), null));
            await manager.UpdateAsync(null, new SmtpEssenceDto { EmailId = "mail1" }, nameof(SmtpEssenceDto.EmailId), null);

            // proxy.Asked must hold exactly these two paths, once each and in call order.
            Assert.Equal(new[] { "/entityPersistence/Smtp/mail1", "/entityPersistence/Smtp/AddOrUpdateWithAuthorisation" }, proxy.Asked);
        }

        [Fact]
        public void AuditReportSummarisesShortAndMissingTransformIds()
        {
            // Three audit rows: a long TransformId, a short one, and one with none that has
            // failed.
            var html = AuditReportHtmlGenerator.GenerateHtml(new[]
            {
                new AuditLogDto { Id = 1, TransformId = "ReadOrdersFromShop", ResultCode = "ok" },
                new AuditLogDto { Id = 2, TransformId = "Ledger", ResultCode = "ok" },
                new AuditLogDto { Id = 3, TransformId = null, ResultCode = "failed" }
            });

            // "ReadOrdersFromShop" is summarised shortened to "ReadOrders", while "Ledger" appears
            // whole.
            Assert.Contains("<div class=\"summary-entry\">ReadOrders</div>", html);
            Assert.Contains("<div class=\"summary-entry\">Ledger</div>", html);
            // Splitting on the class name and subtracting one counts its occurrences: exactly two
            // summary entries, so the row with a null TransformId adds none.
            Assert.Equal(2, html.Split("summary-entry").Length - 1);
            // The row without a TransformId still shows its result code in the report's table.
            Assert.Contains("<td>failed</td>", html);
        }
    }
}
