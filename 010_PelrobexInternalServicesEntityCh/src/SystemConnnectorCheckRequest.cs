/*
 * Pairs a system connector with an authorisation Guid, which is Guid.Empty if unset.
 */
using System;
using Pelrobex.Utils.DTO;

namespace Pelrobex.InternalServices.EntityCheck.Model
{
    public class SystemConnnectorCheckRequest
    {
        public SystemConnectorDTO SystemConnector { get; set; }
        public Guid AuthorisationId { get; set; }
    }
}
