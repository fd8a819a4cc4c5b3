/*
 * WCF service contract for hosting connector metadata presenters. A caller gets the loaded
 * connector factory for a language and creates a writer or meta presenter keyed by job id and hash
 * code. It then queries or sets imports, import type, views and field descriptions under that key,
 * and closes presenters one at a time or for a whole job.
 */
using Pelrobex.Connectors.Function;
using Pelrobex.JobDefinition;
using Pelrobex.Resources;
using Pelrobex.Utils.DTO;
using System.Collections.Generic;
using System.ServiceModel;


namespace Pelrobex.Connectors.Service
{
  [ServiceContract(Namespace = "http://Pelrobex.ConnectorMetaPresenter")]
  public interface IConnectorMetaPresenter
  {
    [OperationContract]
    ConnectorFactoryInstance GetLoadedInstance(string language);
    /// <summary>
    /// Both create operations take the job id and hash code pair that the later per-presenter
    /// operations use to address the presenter.
    /// </summary>
    [OperationContract]
    void CreateWriterPresenter(string jobId, string hashCode, SystemConnectorDTO systemConnector, eOutputWriterType writerType);
    [OperationContract]
    void CreateMetaPresenter(string jobId, string hashCode, string systemId, ConnectorEssence connectorType);
    [OperationContract]
    bool IsPresenterLoaded(string jobId, string hashCode);
    [OperationContract]
    List<SystemImport> GetSupportedImports(string jobId, string hashCode);
    [OperationContract]
    string GetImportType(string jobId, string hashCode);
    [OperationContract]
    void SetImportType(string jobId, string hashCode, string importType);
    [OperationContract]
    List<RecordAttributes> Views(string jobId, string hashCode);
    [OperationContract]
    RecordAttributes GetFieldDescriptions(string jobId, string hashCode, string viewId);
    [OperationContract]
    void CloseMetaPresenter(string jobId, string hashCode);
    [OperationContract]
    void ClosePresentersByJob(string jobId);
    [OperationContract]
    void ValidateSettings(string jobId, TransformDefinition transformDefinition, List<ReaderOption> options, string[] optionValues);
  }
}
