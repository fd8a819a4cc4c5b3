/*
 * Creates lookup readers from either a lookup id or its definition.
 */
using Pelrobex.Data.Model.Lookups;

namespace Pelrobex.Functions.Lookup
{
    public interface ILookupFactory
    {
        ILookup GetLookupReader(string lookupId);
        ILookup GetLookupReader(LookupDto lookup);
    }
}
