using Pelrobex.Data.Transform;

namespace Pelrobex.Connectors;

/// <summary>
/// Unlike ICustomLookup.Lookup, select is passed by value here, so an implementation cannot replace
/// the caller's select array. The transaction parameter is not covered by the parameter docs above.
/// </summary>
public interface ICustomConnectorLookup
{
    /// <summary>
    /// Looks up a value in a system for the locally requested lookup value.
    /// </summary>
    /// <param name="systemId">The system id.</param>
    /// <param name="select">The fields to search on.  Separated by the configured characters.  ; by default</param>
    /// <param name="from">The table to search on.</param>
    /// <param name="where">The "where" search field. Separated by the configured characters. ; by default</param>
    /// <param name="value">The value to matc on the "where" field. Separated by the configured characters. ; by default</param>
    /// <param name="required">True if the field lookup value must be present in the system. If it's missing then the cutom system implementation will throw an exception</param>
    /// <returns></returns>
    string[] LookupInterop(string systemId,string[] select,string from, string where,
            string value, bool required,Transaction transaction);
}
