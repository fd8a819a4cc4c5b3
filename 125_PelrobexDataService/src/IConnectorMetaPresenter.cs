/*
 * Declares a WCF service contract for connector metadata presenters. Apart from GetLoadedInstance,
 * every operation takes a jobId, and all but ClosePresentersByJob also take a hashCode. Callers
 * address one presenter by that jobId and hashCode pair, and close all presenters of a job by
 * jobId alone.
 */
using System.Collections.Generic;
using System.ServiceModel;
using Pelrobex.Connectors;


namespace Pelrobex.DataService
{
    /// <summary>
    /// WCF uses this namespace string in its messages, so changing it breaks clients built against
    /// the current value.
    /// </summary>
    [ServiceContract(Namespace = "http://Pelrobex.ConnectorMetaPresenter") ]
    public interface IConnectorMetaPresenter
    {

        [OperationContract]
        ConnectorFactoryInstance GetLoadedInstance(string language);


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

    }
}
