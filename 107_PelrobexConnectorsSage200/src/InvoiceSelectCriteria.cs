/*
 * Numbered fields that an invoice selection can filter on, starting at one.
 */
namespace Pelrobex.Connectors.Sage200
{
    enum InvoiceSelectCriteria
    {
        PurchaseOrder = 1,
        Supplier = 2,
        StockItem = 3,
        Customer = 4,
        SalesOrder = 5
    }
}
