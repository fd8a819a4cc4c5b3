/*
 * Contract for reading one value from a web-service response, shaped by an optional transaction.
 */
using System.Linq;
using Pelrobex.Data.Transform;

namespace Pelrobex.Connectors.Acumatica.Lookup
{
    internal interface IWebServiceLookupForInquiry
    {
        object Lookup(Transaction transaction, string returnPath, string filterData, string expand);
    }
}
