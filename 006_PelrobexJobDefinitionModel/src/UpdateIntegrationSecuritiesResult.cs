/*
 * Record wrapping a list of integration security entries; the list defaults to null.
 */
using System.Collections.Generic;
using Pelrobex.Data.Model.Integration;

namespace Pelrobex.JobDefinition.Model
{
    public record UpdateIntegrationSecuritiesResult
    {
        public List<IntegrationSecurityDto> IntegrationSecurities { get; set; }
    }
}
