/*
 * Wraps an SmtpEssenceDto, not the SmtpDto that SmtpMergeRequest carries.
 */
using Pelrobex.Data.Model.Smtp;

namespace Pelrobex.InternalServices.OAuthBff.Model
{
    public class SmtpRegistrationRequest
    {
        public SmtpEssenceDto Entity { get; set; }
    }
}
