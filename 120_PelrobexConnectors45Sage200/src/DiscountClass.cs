namespace Pelrobex.Connectors45.Sage200
{
	/// <summary>
	/// identifies whether a discount applies to a product group or a stock item
	/// </summary>
	enum DiscountClass
	{
		/// <summary>
		/// refers to discounts applied to product groups
		/// </summary>
		ProductGroup = 1
		/// <summary>
		/// refers to discounts applied to stock items
		/// </summary>
		, StockItem = 2
	}
}
