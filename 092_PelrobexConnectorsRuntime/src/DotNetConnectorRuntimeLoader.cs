using System;
using System.Reflection;
using Pelrobex.Connectors;
using Pelrobex.JobDefinition;
using Pelrobex.Resources;
using Pelrobex.Utils.DTO;
using Pelrobex.Utils.Reflection;
using Pelrobex.Utils;
using Pelrobex.Utils.Services;

namespace Pelrobex.Connectors.Runtime
{
    /// <summary>
    /// Loads connectors which implement the new dynamic .Net Api Interfaces.
    /// </summary>
    internal class DotNetConnectorRuntimeLoader : IConnectorByRuntimeLoader
    {
        private readonly string _connectorPath;
        private readonly string _connectorName;
        private readonly string _addinPath;
        private readonly string _assemblyLoadPath;
        private readonly IDotNetMetaDataWrapperFactory _dotNetMetaDataWrapperFactory;
        private readonly ConfigurationServices _configurationServices;
        private readonly ObjectLoaderProvider _objectLoaderProvider;

        /// <summary>
        /// The connector name is the file name without its extension. The add-in and assembly paths
        /// are read once here, so later configuration changes do not reach an existing loader.
        /// </summary>
        public DotNetConnectorRuntimeLoader(string connectorPath, IDotNetMetaDataWrapperFactory dotNetMetaDataWrapperFactory, ConfigurationServices configurationServices, ObjectLoaderProvider objectLoaderProvider)
        {
            _connectorPath = connectorPath;
            _connectorName = configurationServices.FileSystem.Path.GetFileNameWithoutExtension(_connectorPath);
            _addinPath = configurationServices.ConfigurationProvider.AddinDirectory;
            _assemblyLoadPath = objectLoaderProvider.AssemblyPath;
            _dotNetMetaDataWrapperFactory = dotNetMetaDataWrapperFactory;
            _configurationServices = configurationServices;
            _objectLoaderProvider = objectLoaderProvider;
        }

        /// <summary>
        /// Loads the addin.
        /// </summary>
        /// <param name="factoryInstance">The factory instance.</param>
        public void LoadAddin(ConnectorFactoryInstance factoryInstance)
        {
            // Construct a dummy version and publisher, these will be overwritten by the actual values when the user chooses
            // a version in the setup wizard.
            string dummyVersion = string.Empty;
            string dummyPublisher = string.Empty;

            // Create the meta extender wrapper.  No files copied. Default driver and identifiers.
            Pelrobex.Connectors.ICustomMetaExtender customMetaExtender =
                _dotNetMetaDataWrapperFactory.GetMetaExtenderWrapper(_connectorPath, _addinPath, _assemblyLoadPath);

            // Register the connector.
            factoryInstance.AddConnector(_connectorName, dummyVersion, dummyPublisher, customMetaExtender, string.Empty, null);
        }

        /// <summary>
        /// Load Addin - optionally with Metadata extender.
        /// </summary>
        /// <param name="loadMetaData"></param>
        /// <returns>AssemblyConnectorModel.</returns>
        public AssemblyConnectorModel LoadAddin(bool loadMetaData)
        {
            // Stays null, so the returned model never carries an assembly for these connectors.
            Assembly assemblyConnector = null;

            AssemblyConnectorModel connectorModel = new AssemblyConnectorModel
            {
                AssemblyFile = assemblyConnector,
                ConnectorFile = _connectorPath,
                ReaderModel = new ConnectorModel(),
                ConnectorModel = new ConnectorModel()
            };

            // Construct a dummy driver model, this will be overwritten by the actual values when the user chooses
            // a version in the setup wizard.
            connectorModel.ConnectorModel.PresenterTypeName = "Sage 200";
            connectorModel.ConnectorModel.ImplementsConnector = true;

            // When false, MetaExtender is left unset, so callers must not expect an extender on
            // the model.
            if (loadMetaData)
            {
                // Create the meta extender wrapper.  No files copied. Default driver and identifiers.
                connectorModel.ConnectorModel.MetaExtender =
                    _dotNetMetaDataWrapperFactory.GetMetaExtenderWrapper(_connectorPath, _addinPath, _assemblyLoadPath);
            }

            return connectorModel;
        }

        /// <summary>
        /// Gets the extender.
        /// </summary>
        /// <param name="connectorModel">The connector model.</param>
        /// <returns>ICustomMetaExtender.</returns>
        /// <exception cref="CustomConnectorLoadException"></exception>
        public Pelrobex.Connectors.ICustomMetaExtender GetExtender(ConnectorModel connectorModel)
        {
            // Same interface check as CustomConnectorLoader.GetExtender, applied again here for
            // callers that use this loader directly.
            ExceptionExtensions.Check<CustomConnectorLoadException>(connectorModel.ImplementsPresenter,
                ConnectorsRsrc.CUSTOM_CONNECTOR_INVALID_IFACE_NOT_LOADED, _connectorPath,
                nameof(ICustomMetaExtender));

            try
            {
                // Create the meta extender wrapper.  No files copied. Default driver and identifiers.
                Pelrobex.Connectors.ICustomMetaExtender customMetaExtender =
                    _dotNetMetaDataWrapperFactory.GetMetaExtenderWrapper(_connectorPath, _addinPath, _assemblyLoadPath);
                return customMetaExtender;
            }
            catch (Exception e)
            {
                // Unlike the outer loader, this keeps the original exception as the inner
                // exception.
                throw new CustomConnectorLoadException(string.Format(
                    ConnectorsRsrc.CUSTOM_CONNECTOR_LOAD_ERROR, _connectorPath, e.Message), e);
            }
        }

        /// <summary>
        /// Loads the connector reader by calling the dot net driver MetaExtender wrapper.
        /// Throws an exception as .Net meta data does not currently support this.
        /// </summary>
        /// <param name="tfmDef">Transform definition.</param>
        /// <param name="systemConnectorDTO">ERP connector, database and tenant details and connection properties.</param>
        /// <param name="designMode">If running in design mode - no data transfer.</param>
        /// <returns>IConnectorReader.</returns>
        public IConnectorReader LoadConnectorReader(TransformDefinition tfmDef, SystemConnectorDTO systemConnectorDTO, bool designMode)
        {
            // Readers cannot be created through this loader, so LoadReader always throws for
            // connectors it handles.
            throw new NotImplementedException($"{nameof(LoadConnectorReader)} is not implemented in {nameof(DotNetConnectorRuntimeLoader)}.");
        }

        /// <summary>
        /// Loads the transform process.
        /// </summary>
        /// <param name="tfmDef">Transform definition.</param>
        /// <param name="systemConnectorDTO">ERP connector, database and tenant details and connection properties.</param>
        /// <param name="designMode">If running in design mode - no data transfer.</param>
        /// <param name="errorAction">What to do if an error occurs during a transform.</param>
        /// <param name="updateOperation">Specifies what kind of transfer operation to run.</param>
        /// <returns>ITransformProcess.</returns>
        public ITransformProcess LoadTransformProcess(TransformDefinition tfmDef, SystemConnectorDTO systemConnectorDTO, bool designMode,
            eTransformErrorAction errorAction, eERPUpdateOperation updateOperation)
        {
            try
            {
                // Create the transform process shim.
                ITransformProcess transformProcess =
                    new DotNetTransformProcessShim(tfmDef, systemConnectorDTO, designMode, errorAction, updateOperation,
                        _configurationServices, _objectLoaderProvider);
                return transformProcess;
            }
            catch (Exception e)
            {
                throw new CustomConnectorLoadException(string.Format(
                    ConnectorsRsrc.CUSTOM_CONNECTOR_LOAD_ERROR, _connectorPath, e.Message), e);
            }
        }

        /// <summary>
        /// Only ITransformProcess types are supported; any other requested type throws.
        /// </summary>
        public Type GetConnectorType<T>()
        {
            // Maps any ITransformProcess request to the shim type, the same type
            // LoadTransformProcess creates.
            if (ObjectLoaderProvider.IsAssignable<ITransformProcess>(typeof(T)))
                return typeof(DotNetTransformProcessShim);
            throw new NotImplementedException($"T is not implemented in {nameof(DotNetConnectorRuntimeLoader)}.");
        }
    }
}
