namespace Pelrobex.Connectors45.Sage200
{
	/// <summary>
	/// adding additional criteria to print receipt process; selections and output dependent on options
	/// </summary>
	enum ReceiptSelectCriteria
	{
		/// <summary>
		/// <b>add</b> purchase order receipts to current set of selections
		/// </summary>
		PurchaseOrder = 1
		/// <summary>
		/// <b>add</b> supplier receipts to current set of selections
		/// </summary>
		, Supplier
		/// <summary>
		/// <b>add</b> stock item receipts to current set of selections
		/// </summary>
		, StockItem
		/// <summary>
		/// <b>add</b> customer receipts to current set of selections
		/// </summary>
		, Customer
		/// <summary>
		/// <b>add</b> sales order receipts to current set of selections
		/// </summary>
		, SalesOrder
	};
}
