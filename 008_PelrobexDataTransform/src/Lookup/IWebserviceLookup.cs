/*
 * Web service lookup with three overloads: by transaction, or by where values and transform id
 * with an optional must-return flag. Each overload takes a return path.
 */
namespace Pelrobex.Data.Transform.Lookup;

using System.Collections.Generic;

public interface IWebserviceLookup
{
    object Lookup(Transaction transaction, string returnPath);
    object Lookup(List<string> whereVals, string returnPath, string transformId);
    object Lookup(List<string> whereVals, bool mustReturn, string returnPath, string transformId);
}
