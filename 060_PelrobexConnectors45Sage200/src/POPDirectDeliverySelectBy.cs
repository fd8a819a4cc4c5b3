/*
 * Selects direct deliveries by sales order (0) or purchase order (1).
 */
namespace Pelrobex.Connectors45.Sage200
{
    public enum POPDirectDeliverySelectBy
    {
        SalesOrder = 0,
        PurchaseOrder
    }
}
