/*
 * Extracts a result from result data by query path, with a flag for throwing when nothing is
 * found.
 */
namespace Pelrobex.Data.Transform.Lookup;

internal interface ILookupResult
{
    object GetResult(string resultData, string queryPath, bool throwNoResult);
}
