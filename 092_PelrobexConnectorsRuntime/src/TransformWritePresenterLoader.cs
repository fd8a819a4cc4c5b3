/*
 * Supplies meta extenders for output writers. Only the database writer is supported: it is loaded
 * by type name from the data transform assembly and given the managed database connection factory.
 * Any other writer type raises NotSupportedException.
 */
using System;
using Pelrobex.Connectors;
using Pelrobex.Resources;
using Pelrobex.Utils.Data;
using Pelrobex.Utils.Reflection;

namespace Pelrobex.Connectors.Runtime
{
    public class TransformWritePresenterLoader : ITransformWritePresenterLoader
    {
        /// <summary>
        /// Passed to LoadObject as the assembly to load the presenter from.
        /// </summary>
        private const string DATA_TRANSFORM_NAMESPACE = "Pelrobex.Data.Transform";
        
        private readonly ObjectLoaderProvider _objectLoaderProvider;
        private readonly IManagedDatabaseConnectionFactory _managedDatabaseConnectionFactory;

        public TransformWritePresenterLoader(ObjectLoaderProvider objectLoaderProvider, IManagedDatabaseConnectionFactory managedDatabaseConnectionFactory)
        {
            _objectLoaderProvider = objectLoaderProvider;
            _managedDatabaseConnectionFactory = managedDatabaseConnectionFactory;
		}

        /// <summary>
        /// Each call creates a new presenter. MetaPresenterFactory keeps the result in its cache.
        /// </summary>
        public Pelrobex.Connectors.ICustomMetaExtender GetMetaExtender(eOutputWriterType writerType)
        {
            // Only Database is supported. The presenter is loaded by name from the
            // Pelrobex.Data.Transform assembly and given the connection factory.
            if(writerType == eOutputWriterType.eDBWriter)
                return _objectLoaderProvider.LoadObject<Pelrobex.Connectors.ICustomMetaExtender>(DATA_TRANSFORM_NAMESPACE, "Pelrobex.Data.Transform.Db.DbWriterMetaPresenter", _managedDatabaseConnectionFactory);

            // Any writer type other than eDBWriter ends here.
            throw new NotSupportedException(ConnectorsRsrc.TFM_WRITE_META_LOADER_NOT_SUPPORTED);
        }
    }
}
