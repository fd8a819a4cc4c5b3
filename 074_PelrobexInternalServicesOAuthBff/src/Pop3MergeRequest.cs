/*
 * Pairs an AuthenticationId Guid with a full PopDto for a POP3 merge.
 */
using System;
using Pelrobex.Data.Model.Pop;

namespace Pelrobex.InternalServices.OAuthBff.Model
{
    public class Pop3MergeRequest
    {
        public Guid AuthenticationId { get; set; }
        public PopDto Entity { get; set; }
    }
}
