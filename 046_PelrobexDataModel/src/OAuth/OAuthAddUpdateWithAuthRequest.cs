/*
 * Pairs an OAuth view-model DTO with an authorisation id; the constructor sets both, and both
 * properties can still be set afterwards.
 */
using System;

namespace Pelrobex.Data.Model.OAuth
{
    public class OAuthAddUpdateWithAuthRequest
    {
        public OAuthAddUpdateWithAuthRequest(OAuthViewModelDto oAuthViewModelDto, Guid authorisationId)
        {
            OAuthViewModelDto = oAuthViewModelDto;
            AuthorisationId = authorisationId;
        }

        public OAuthViewModelDto OAuthViewModelDto { get; set; }
        public Guid AuthorisationId { get; set; }
    }
}
