/*
 * Pairs an OAuth view model with an authorisation Guid, which stays Guid.Empty if never set.
 */
using System;
using Pelrobex.Data.Model.OAuth;
using Pelrobex.Utils.DTO;

namespace Pelrobex.InternalServices.EntityCheck.Model
{
    public class OAuthCheckRequest
    {
        public OAuthViewModelDto OAuthViewModelDto { get; set; }
        public Guid AuthorisationId { get; set; }
    }
}
