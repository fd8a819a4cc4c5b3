using Pelrobex.Tenancy.Model;
using Pelrobex.Resources;
using System.Collections.Generic;
using Pelrobex.Utils.DTO;

namespace Pelrobex.Connectors.Runtime
{
  /// <summary>
  /// A weapon free place for constructing extensibility processes.
  /// </summary>
  public interface IMetaPresenterFactory
  {
    /// <summary>
    /// Gets a connectors extensibility to be construted (ie, creates, inserts, updates, deletes)
    /// </summary>
    /// <param name="jobId">The job id.</param>
    /// <param name="hashCode">The hash code.</param>
    /// <param name="isReader">if set to <c>true</c> [is reader].</param>
    /// <param name="systemConnector">The system connector.</param>
    /// <param name="tenantInfo">The tenant.</param>
    Pelrobex.Connectors.ICustomMetaExtender CreateConnectorMetaExtender(string jobId, string hashCode, bool isReader, SystemConnectorDTO systemConnector, ITenantInfo tenantInfo);

    /// <summary>
    /// Gets a connectors extensibility to be construted (ie, creates, inserts, updates, deletes)
    /// </summary>
    /// <param name="jobId">The job id.</param>
    /// <param name="hashCode">The hash code.</param>
    /// <param name="systemConnector">The system connector.</param>
    /// <param name="writerType">The writer type.</param>
    /// <param name="tenantInfo">The tenant.</param>
    Pelrobex.Connectors.ICustomMetaExtender CreateWriterExtender(string jobId, string hashCode, SystemConnectorDTO systemConnector, eOutputWriterType writerType, ITenantInfo tenantInfo);

    /// <summary>
    /// Gets an metainfo extender wrapper.
    /// </summary>
    /// <param name="jobId">The job identifier.</param>
    /// <param name="hashCode">The hash code.</param>
    /// <param name="tenantInfo">The tenant.</param>
    Pelrobex.Connectors.ICustomMetaExtender GetMetaExtender(string jobId, string hashCode, ITenantInfo tenantInfo);

    /// <summary>
    /// Determines whether [has loaded extender] [the specified job identifier].
    /// </summary>
    /// <param name="jobId">The job identifier.</param>
    /// <param name="hashCode">The hash code.</param>
    /// <param name="tenantInfo">The tenant.</param> 
    bool HasLoadedExtender(string jobId, string hashCode, ITenantInfo tenantInfo);

    /// <summary>
    /// Closes the meta data extender.
    /// </summary>
    /// <param name="jobId">The job id.</param>
    /// <param name="hashCodes">The hash codes.</param>
    /// <param name="tenantInfo">The tenant.</param>
    void CloseExtender(string jobId, List<string> hashCodes, ITenantInfo tenantInfo);

    /// <summary>
    /// Closes the extender.
    /// </summary>
    /// <param name="jobId">The job id.</param>
    /// <param name="hashCode">The hash code.</param>
    /// <param name="tenantInfo">The tenant.</param>
    void CloseExtender(string jobId, string hashCode, ITenantInfo tenantInfo);
  }
}
