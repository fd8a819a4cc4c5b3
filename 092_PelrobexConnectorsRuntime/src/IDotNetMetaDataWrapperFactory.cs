namespace Pelrobex.Connectors.Runtime
{
  /// <summary>
  /// A mechanism to load up and extend a connector and its work horse.
  /// </summary>
  public interface IDotNetMetaDataWrapperFactory
  {
    /// <summary>
    /// Gets a harness to load up and extend the assembly of connector.
    /// </summary>
    /// <param name="connectorPath">The installed connector path.</param>
    /// <param name="addinPath">The connector full file path.</param>
    /// <param name="assemblyLoadPath">The assembly full file path.</param>
    /// <returns>The extensibility wrapper.</returns>
    Pelrobex.Connectors.ICustomMetaExtender GetMetaExtenderWrapper(string connectorPath, string addinPath, string assemblyLoadPath);
  }
}
