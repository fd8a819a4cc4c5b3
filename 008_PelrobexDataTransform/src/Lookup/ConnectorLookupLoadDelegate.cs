/*
 * Signature for loading a custom lookup from an assembly name.
 */
namespace Pelrobex.Data.Transform.Lookup;

public delegate ICustomLookup ConnectorLookupLoadDelegate(string assemblyName);
