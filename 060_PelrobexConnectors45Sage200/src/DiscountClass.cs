/*
 * Discount classes: by product group (1) or by stock item (2).
 */
namespace Pelrobex.Connectors45.Sage200
{
    enum DiscountClass
    {
        ProductGroup = 1,
        StockItem = 2
    }
}
