/*
 * Pairs an AuthenticationId Guid with a full SmtpDto for an SMTP merge.
 */
using System;
using Pelrobex.Data.Model.Smtp;

namespace Pelrobex.InternalServices.OAuthBff.Model
{
    public class SmtpMergeRequest
    {
        public Guid AuthenticationId { get; set; }
        public SmtpDto Entity { get; set; }
    }
}
