/*
 * Pairs a POP essence with an authorisation Guid, which stays Guid.Empty if never set.
 */
using System;
using Pelrobex.Data.Model.Pop;
using Pelrobex.Utils.DTO;

namespace Pelrobex.InternalServices.EntityCheck.Model
{
    public class PopCheckRequest
    {
        public PopEssenceDto PopEssence { get; set; }
        public Guid AuthorisationId { get; set; }
    }
}
