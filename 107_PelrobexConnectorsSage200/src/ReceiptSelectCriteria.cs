/*
 * Numbered receipt selection criteria, with the same members and values as the invoice criteria.
 */
namespace Pelrobex.Connectors.Sage200
{
    enum ReceiptSelectCriteria
    {
        PurchaseOrder = 1,
        Supplier = 2,
        StockItem = 3,
        Customer = 4,
        SalesOrder = 5
    }
}
