/*
 * Numbers the SOP document kinds from zero: order, invoice, return, credit note.
 */
namespace Pelrobex.Connectors45.Sage200
{
	enum SOPPrintPostDocumentType
	{
		SOPOrder = 0
		, SOPInvoice = 1
		, SOPReturn = 2
		, SOPCreditNote = 3
	}
}
