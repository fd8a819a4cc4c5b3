/*
 * Sorts the types of a connector assembly as they are offered one by one, then loads the
 * connector. Accept records which roles it has seen: a meta extender that is not also a custom
 * reader, a transform process, or an authorise type, keeping the type name for the extender and
 * the authoriser. Each type is claimed by the first role it matches. Load reads only the flags
 * Accept set, so it must run after the Accept calls. It requires the extender and the transform
 * process to appear together, then creates the extender and the optional authoriser and registers
 * them on the factory instance.
 */
using System;
using System.Reflection;
using Pelrobex.JobDefinition;
using Pelrobex.Resources;
using Pelrobex.Utils.Reflection;

namespace Pelrobex.Connectors
{
    class PushConnectorLoader : IConnectorLoader
    {
        private string _connectorPresenterTypeName;
        /// <summary>
        /// These flags only ever go from false to true, so one loader gathers state across every
        /// type it accepts; reusing an instance would carry flags over to the next assembly.
        /// </summary>
        private bool _implementsConnectorExtender = false;
        private bool _implementsTransformProcess = false;
        private string _connectorAuthoriseTypeName;
        private bool _implementsAuthorise = false;

        public bool Accept(Type type)
        {
            // Check to see if we have a Connector that follows the correct convention.
            // Check whether it has its Extender component.
            if (type.IsAssignable<ICustomMetaExtender>() && !type.IsAssignable<ICustomReader>())
            {
                _connectorPresenterTypeName = type.FullName;
                _implementsConnectorExtender = true;
                return true;
            }

            // Check whether it has an implementation of ITransformProcess.
            if (type.IsAssignable<ITransformProcess>())
            {
                // Only the presence of a transform process is recorded, not its name; Load never
                // creates an instance of it.
                _implementsTransformProcess = true;
                return true;
            }

            if (type.IsAssignable<IConnectorAuthorise>())
            {
                _connectorAuthoriseTypeName = type.FullName;
                _implementsAuthorise = true;
                return true;
            }

            return false;
        }

        public void Load(string baseFileName, Assembly assembly, ConnectorFactoryInstance instance, string versionDesc, string versionComment, string licenseGroup)
        {
            // A transform process without an extender, or an extender without a transform process,
            // fails here, and the message names the missing interface.
            if (!_implementsConnectorExtender && _implementsTransformProcess)
            {
                throw new CustomConnectorLoadException(
                    string.Format(ConnectorsRsrc.CUSTOM_CONNECTOR_INVALID_IFACE_NOT_LOADED, assembly.FullName,
                        typeof (ICustomMetaExtender).Name));
            }

            if (!_implementsTransformProcess && _implementsConnectorExtender)
            {
                throw new CustomConnectorLoadException(
                    string.Format(ConnectorsRsrc.CUSTOM_CONNECTOR_INVALID_IFACE_NOT_LOADED, assembly.FullName,
                        typeof (ITransformProcess).Name));
            }

            // When neither role was seen, nothing is registered and no error is raised; an
            // authorise type found on its own is also ignored.
            if (_implementsConnectorExtender && _implementsTransformProcess)
            {
                ICustomMetaExtender connectorPresenter = ObjectLoader.LoadObject<ICustomMetaExtender>(assembly, _connectorPresenterTypeName);

                // The authoriser is optional, and the connector is registered with null when no
                // authorise type was accepted.
                ConnectorAuthorise connectorAuthorise = _implementsAuthorise ? new ConnectorAuthorise(ObjectLoader.LoadObject<IConnectorAuthorise>(assembly, _connectorAuthoriseTypeName)) : null;

                
                instance.AddConnector(baseFileName, versionDesc, versionComment, connectorPresenter, licenseGroup, connectorAuthorise);
            }
        }
    }
}
