/*
 * Criteria for selecting receipts, with the same values as the invoice criteria.
 */
namespace Pelrobex.Connectors45.Sage200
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
