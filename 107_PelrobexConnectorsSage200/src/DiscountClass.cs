/*
 * Numbered discount levels: by product group (1) or by stock item (2).
 */
namespace Pelrobex.Connectors.Sage200
{
    enum DiscountClass
    {
        ProductGroup = 1,
        StockItem = 2
    }
}
