namespace Pelrobex.Connectors45.Sage200
{
	/// <summary>
	/// adding additional criteria to print invoice process; selections and output dependent on options
	/// </summary>
	enum InvoiceSelectCriteria
	{
		/// <summary>
		/// <b>add</b> purchase order invoices to current set of selections
		/// </summary>
		PurchaseOrder = 1
		/// <summary>
		/// <b>add</b> supplier invoices to current set of selections
		/// </summary>
		, Supplier
		/// <summary>
		/// <b>add</b> stock item invoices to current set of selections
		/// </summary>
		, StockItem
		/// <summary>
		/// <b>add</b> customer invoices to current set of selections
		/// </summary>
		, Customer
		/// <summary>
		/// <b>add</b> sales order invoices to current set of selections
		/// </summary>
		, SalesOrder
	};
}
