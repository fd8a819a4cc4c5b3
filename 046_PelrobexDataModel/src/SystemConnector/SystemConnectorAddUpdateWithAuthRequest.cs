/*
 * Pairs a system connector DTO with an authorisation id. Both get-only properties are set once in
 * the constructor, which stores the DTO reference it was passed.
 */
using System;
using Pelrobex.Utils.DTO;

namespace Pelrobex.Data.Model.SystemConnector
{
    public class SystemConnectorAddUpdateWithAuthRequest
    {
        public SystemConnectorAddUpdateWithAuthRequest(SystemConnectorDTO systemConnectorDto, Guid authorisationId)
        {
            SystemConnectorDto = systemConnectorDto;
            AuthorisationId = authorisationId;
        }

        public Guid AuthorisationId { get; }
        public SystemConnectorDTO SystemConnectorDto { get; }
    }
}
