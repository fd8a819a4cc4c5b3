/*
 * Identifies two CRM versions, numbered from one rather than zero.
 */
using Pelrobex.Data;
using Pelrobex.Data.Transform;
using Pelrobex.Log;
using Pelrobex.Resources;

namespace Pelrobex.Connectors.SageCRM
{
    internal enum SageCRMVersion
    {
        Version70 = 1,
        Version71 = 2
    }
}
