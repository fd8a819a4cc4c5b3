/*
 * Zero-based codes for the sales document kinds handled by printing and posting.
 */
namespace Pelrobex.Connectors.Sage200
{
    enum SOPPrintPostDocumentType
    {
        SOPOrder = 0,
        SOPInvoice = 1,
        SOPReturn = 2,
        SOPCreditNote = 3
    }
}
