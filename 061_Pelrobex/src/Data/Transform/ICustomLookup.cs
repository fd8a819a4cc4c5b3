using Pelrobex.Utils.DTO;

namespace Pelrobex.Data.Transform;

/// <summary>
/// Provides a standard interface for any class that can offer lookup functionality not provided by iManage Transform.
/// </summary>
public interface ICustomLookup
{
    /// <summary>
    /// select is passed by ref, so an implementation may replace the caller's array.
    /// </summary>
    string[] Lookup(SystemConnectorDTO system, ref string[] select, string from, string where, string value, bool required, Transaction transaction);
}
