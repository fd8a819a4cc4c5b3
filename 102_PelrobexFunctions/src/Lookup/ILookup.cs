/*
 * Contract for a disposable lookup source. It lists its lookup fields and fetches rows, a single
 * value or several fields by where-clause values, with an optional clause override and a
 * connection context.
 */
using System.Collections.Generic;
using System.Data.Common;

namespace Pelrobex.Functions.Lookup
{
    public interface ILookup : System.IDisposable
    {
        List<string> GetLookupFields();

        DbDataReader GetReader(object[] whereVals, string whereClauseOverride, object[] connectionContext);
        object LookupScalar(string returnField, object[] whereVals, string whereClauseOverride, bool mustReturnValue,
            object[] connectionContext);

        object[] Lookup(string[] returnField, object[] whereVals, string whereClauseOverride, bool mustReturnValue, object[] connectionContext);
    }
}
