using System;

namespace Pelrobex.Connectors.Runtime
{
  /// <summary>
  /// Creates connector loaders for a given assembly path.
  /// </summary>
  public interface IConnectorByRuntimeLoaderFactory
  {
        /// <summary>
        /// Creates the loader.
        /// </summary>
        /// <param name="assemblyPath">The extensibility path.</param>
        /// <returns>An extensibility loader.</returns>
        IConnectorByRuntimeLoader CreateLoader(string assemblyPath);

        /// <summary>
        /// Gets the type of the connector.
        /// </summary>
        /// <param name="assemblyPath">The extensibility path.</param>
        /// <returns>The operating meta data</returns>
        Type GetConnectorType<T>(string assemblyPath);
    }
}
