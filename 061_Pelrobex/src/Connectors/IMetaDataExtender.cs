using System.Collections.Generic;
using Pelrobex.Data.Model;
using Pelrobex.InternalServices.MetaData.Client;
using Pelrobex.InternalServices.MetaData.Model;

namespace Pelrobex.Connectors;

/// <summary>
///     Custom connector systems will require an instance of this interface.
///     This is required to return the correct MetatDataDocument for your custom connector system
/// </summary>
public interface IMetaDataExtender
{
    /// <summary>
    ///     This would be an enum of your list of files on your remote system
    /// </summary>
    System.Type ImportEnumType { get; }

    /// <summary>
    /// SystemId is the only settable member; the rest are read-only to callers, and UpdateRecords
    /// takes the import id as a string.
    /// </summary>
    string SystemId { get; set; }
    int SystemTypeId { get; }
    string PrettifiedImportName { get; }
    MetaDataDocument MetaDataDocument { get; }
    List<SystemImport> GetPermittedImports();
    void UpdateRecords(string importId);
}
