/*
 * Pairs an SMTP essence with an authorisation Guid, which stays Guid.Empty if never set.
 */
using System;
using Pelrobex.Data.Model.Smtp;
using Pelrobex.Utils.DTO;

namespace Pelrobex.InternalServices.EntityCheck.Model
{
    public class SmtpCheckRequest
    {
        public SmtpEssenceDto SmtpEssence { get; set; }
        public Guid AuthorisationId { get; set; }
    }
}
