/*
 * Sales document kinds for print and post, numbered from zero upward.
 */
namespace Pelrobex.Connectors45.Sage200
{
    internal enum SOPPrintPostDocumentType
    {
        SOPOrder = 0,
        SOPInvoice,
        SOPReturn,
        SOPCreditNote
    }
}
