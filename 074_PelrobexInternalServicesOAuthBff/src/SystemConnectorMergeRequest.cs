/*
 * Pairs an AuthenticationId Guid with a SystemConnectorDTO for a connector merge.
 */
using System;
using Pelrobex.Utils.DTO;

namespace Pelrobex.InternalServices.OAuthBff.Model
{
    public class SystemConnectorMergeRequest
    {
        public Guid AuthenticationId { get; set; }
        public SystemConnectorDTO Entity { get; set; }
    }
}
