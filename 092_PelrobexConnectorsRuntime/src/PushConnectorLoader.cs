/*
 * Recognises the parts of a push connector: a meta extender that is not a reader, a transform
 * process, and an optional authoriser. Accept records which of these roles appeared across the
 * scanned types. Load requires the extender and the process together and throws if only one is
 * present. It then creates the presenter and the authoriser and registers the connector, and if
 * neither appeared it does nothing.
 */
using System;
using Pelrobex.Connectors;
using System.Reflection;
using Pelrobex.Utils.Reflection;

namespace Pelrobex.Connectors.Runtime
{
    internal class PushConnectorLoader : IConnectorLoader
    {
        private string _connectorPresenterTypeName;
        private bool _implementsConnectorExtender;
        private bool _implementsTransformProcess;
        private string _connectorAuthoriseTypeName;
        private bool _implementsAuthorise;


        private ObjectLoaderProvider _objectLoaderProvider;

        public PushConnectorLoader(ObjectLoaderProvider objectLoaderProvider)
        {
            _objectLoaderProvider = objectLoaderProvider;
        }

        public bool Accept(Type type)
        {
            // An extender that also implements ICustomReader is declined here and is accepted by
            // ReaderLoader instead. The checks run in order, so a type that is both an extender
            // and a transform process is recorded only as the extender.
            if (ObjectLoaderProvider.IsAssignable<Pelrobex.Connectors.ICustomMetaExtender>(type) && 
                !ObjectLoaderProvider.IsAssignable(type, "ICustomReader"))
            {
                _connectorPresenterTypeName = type.FullName;
                _implementsConnectorExtender = true;
                return true;
            }

            // Only a flag is kept. The process type is not instantiated by this loader.
            if (ObjectLoaderProvider.IsAssignable(type, "ITransformProcess"))
            {
                _implementsTransformProcess = true;
                return true;
            }

            if (ObjectLoaderProvider.IsAssignable<IConnectorAuthorise>(type))
            {
                _connectorAuthoriseTypeName = type.FullName;
                _implementsAuthorise = true;
                return true;
            }

            return false;
        }

        public void Load(string baseFileName, Assembly assembly, ConnectorFactoryInstance instance, string versionDesc, string versionComment, string licenseGroup )
        {
            // For example, an assembly with a transform process but no extender fails here, naming
            // ICustomMetaExtender as the missing interface.
            if (!_implementsConnectorExtender && _implementsTransformProcess)
            {
                throw new CustomConnectorLoadException(String.Format(ConnectorsRsrc.CUSTOM_CONNECTOR_INVALID_IFACE_NOT_LOADED, assembly.FullName,
                                                                     typeof(ICustomMetaExtender).Name));
            }

            if (!_implementsTransformProcess && _implementsConnectorExtender)
            {
                throw new CustomConnectorLoadException(String.Format(ConnectorsRsrc.CUSTOM_CONNECTOR_INVALID_IFACE_NOT_LOADED, assembly.FullName,
                                                                     "TransformProcess"));
            }

            if (_implementsConnectorExtender && _implementsTransformProcess)
            {
                var presenter = _objectLoaderProvider.LoadObject<Pelrobex.Connectors.ICustomMetaExtender>(assembly, _connectorPresenterTypeName);

                // Null when no authoriser type was seen.
                var authoriser = _implementsAuthorise ? 
                                    new ConnectorAuthorise(_objectLoaderProvider.LoadObject<IConnectorAuthorise>(assembly, _connectorAuthoriseTypeName) ) 
                                    : null;

                instance.AddConnector(baseFileName, versionDesc, versionComment, presenter, licenseGroup, authoriser);
            }
        }
    }
}
