/*
 * Lookup contract that returns an untyped result for three string arguments.
 */
namespace Pelrobex.Connectors.Intacct.Lookup
{
    public interface IWebServiceLookupForIntacct
    {
        object Lookup(string returnPath, string filterData, string expand);
    }
}
