using Pelrobex.Connectors;
using Pelrobex.Connectors.Runtime;
using Pelrobex.JobDefinition;
using Pelrobex.Resources;
using System.Threading.Tasks;
using Pelrobex.Utils.DTO;

namespace Pelrobex.Connectors.Runtime
{
  /// <summary>
  /// Loads connector assemblies and builds readers and write processes from them by assembly name.
  /// </summary>
  public interface ICustomMetaExtender
  {
    /// <summary>
    /// Attempts to Query the arbitrary datasource via the assemblyName contracts.
    /// </summary>
    /// <param name="assemblyName">The assembly name to query.</param>
    /// <param name="tfmDef">ADO Columns/type Info and basic filter expressions.</param>
    /// <param name="systemConnectorDTO">Enough to query.</param>
    /// <param name="testMode">Should we respond to faults of a query.</param>
    /// <returns>A data reader capable of reading the querying perimeter.</returns>
    IConnectorReader LoadReader(
      string assemblyName,
      TransformDefinition tfmDef,
      SystemConnectorDTO systemConnectorDTO,
      bool testMode);

    /// <summary>
    /// Attempts to create an Transform write process(ie, create, insert, update or delete).
    /// </summary>
    /// <param name="assemblyName">Extensibility addin.</param>
    /// <param name="tfmDef">ADO Columns/type Info and basic filter expressions.</param> 
    /// <param name="systemConnectorDTO">Enough to query.</param>
    /// <param name="testMode">Not sure what this does, also, this means the same thing as <see cref="LoadReader"/>.</param> 
    /// <param name="errorAction">How do we deal with issues in the data/ or on commuting?</param>
    /// <param name="updateOperation">The writing process we are interested in.</param>
    /// <returns>An write process with the capability to do one of the writing process + helpers for syncing updates and deleates.</returns>
    ITransformProcess LoadTransformProcess(string assemblyName,
      TransformDefinition tfmDef,
      SystemConnectorDTO systemConnectorDTO,
      bool testMode,
      eTransformErrorAction errorAction,
      eERPUpdateOperation updateOperation);

    /// <summary>
    /// Loads the Base DNA of the extensibilty Addin.
    /// </summary>
    /// <param name="connectorFileName">The addin we are trying to adopt.</param>
    /// <returns>Meta data about the Addin (ie, not version details ect).</returns>
    AssemblyConnectorModel LoadAddin(string connectorFileName);

    /// <summary>
    /// Loads the Base DNA of the extensibilty Addin with Custom Extender.
    /// </summary>
    /// <param name="connectorFileName">The addin we are trying to adopt.</param>
    /// <returns>Meta data about the Addin (ie, not version details ect).</returns>
    AssemblyConnectorModel LoadAddinWithCustomExtender(string connectorFileName);

    /// <summary>
    /// Gets the factory that holds the loaded connectors.
    /// </summary>
    Task<ConnectorFactoryInstance> GetConnectorFactory();

    /// <summary>
    /// Gets the extender.
    /// </summary>
    /// <param name="connectorPath">The connector path.</param>
    /// <param name="connectorModel">The connector model.</param>
    Pelrobex.Connectors.ICustomMetaExtender GetExtender(string connectorPath, ConnectorModel connectorModel);

    /// <summary>
    /// Invalidates the cache.
    /// </summary>
    Task InvalidateCache();

   
    /// <summary>
    /// Invalidates the connector.
    /// </summary>
    /// <param name="shortenedAssemblyName">Name of the installed assembly.</param> 
    Task InvalidateConnector(string shortenedAssemblyName);
  }
}
