/*
 * Pairs an AuthenticationId Guid with an OAuthDto entity for an OAuth merge.
 */
using System;
using Pelrobex.Data.Model.OAuth;

namespace Pelrobex.InternalServices.OAuthBff.Model
{
    public class OAuthMergeRequest
    {
        public Guid AuthenticationId { get; set; }
        public OAuthDto Entity { get; set; }
    }
}
