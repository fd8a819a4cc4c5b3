/*
 * Pairs an SMTP essence DTO with an authorisation id; both are set once in the constructor and are
 * read-only afterwards.
 */
using System;

namespace Pelrobex.Data.Model.Smtp
{
    public class SmtpAddUpdateWithAuthRequest
    {
        public SmtpAddUpdateWithAuthRequest(SmtpEssenceDto smtpEssenceDto, Guid authorisationId)
        {
            SmtpEssenceDto = smtpEssenceDto;
            AuthorisationId = authorisationId;
        }

        public Guid AuthorisationId { get; }
        public SmtpEssenceDto SmtpEssenceDto { get; }
    }
}
