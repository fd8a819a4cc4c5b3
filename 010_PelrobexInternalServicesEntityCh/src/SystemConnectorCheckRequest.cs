/*
 * Holds a system connector DTO together with an authorisation Guid; both properties are freely
 * settable and unchecked.
 */
using System;
using Pelrobex.Utils.DTO;

namespace Pelrobex.InternalServices.EntityCheck.Model
{
    public class SystemConnectorCheckRequest
    {
        public Pelrobex.Utils.DTO.SystemConnectorDTO SystemConnector { get; set; }

        public Guid AuthorisationId { get; set; }
    }
}
