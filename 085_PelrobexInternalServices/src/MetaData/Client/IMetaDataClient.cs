/*
 * Declares the operations of a metadata presenter client: loading and closing presenters for a job
 * and hash, listing supported imports, choosing one, reading field descriptions, validating reader
 * options and dropping connector caches. Every member returns a task except MetaPresenterState.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Pelrobex.Connectors;
using Pelrobex.InternalServices.MetaData.Model;

namespace Pelrobex.InternalServices.MetaData.Client
{
    public interface IMetaDataClient
    {
        Task ClosePresenter(string jobId, string hashId);
        Task ClosePresenterByJob(string jobId);
        Task<ConnectorFactoryInstance> GetConnectorFactory();
        Task<RecordAttributes> GetFieldDescriptions(string jobId, string hashId, string importType, string viewId);
        Task LoadPresenter(LoadMetaPresenterRequest loadMetaPresenterRequest);
        Task LoadWriterPresenter(LoadWriterPresenterRequest loadWriterPresenterRequest);
        /// <summary>
        /// Returns a state directly rather than a task, so callers can check progress without
        /// awaiting.
        /// </summary>
        PresenterState MetaPresenterState(string jobId, string hashId);
        Task<List<RecordAttributes>> SetImport(string jobId, string hashId, string importType);
        Task<IEnumerable<SystemImport>> SupportedImports(string jobId, string hashId);

        Task<ValidateReaderOptionsResponse>
            ValidateReaderOptions(ValidateReaderOptionsRequest validateReaderOptionsRequest);

        Task InvalidateConnectorCache();
        Task InvalidateConnector(string assembly);
    }
}
