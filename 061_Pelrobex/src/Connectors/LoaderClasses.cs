/*
 * Loaders that inspect a connector assembly in two passes: Accept is called for each exported type
 * and records what it finds, and Load is called afterwards to act on what was recorded.
 * LicenseGroupLoader reads the license group during Accept and does nothing on Load. ReaderLoader
 * gathers the reader presenter, reader interface and authorisation types. It checks that they form
 * a complete custom reader and registers it with the factory instance.
 */
using System;
using System.Collections.Generic;
using Pelrobex.Connectors.Function;
using Pelrobex.Resources;
using Pelrobex.Utils.Reflection;
using Pelrobex.Utils;
using System.Reflection;
using System.Runtime.Serialization;
using System.Security.Permissions;
using System.Linq;

namespace Pelrobex.Connectors
{
    class LicenseGroupLoader : IConnectorLoader
    {
        public string LicenseGroup { get; private set; }

        public bool Accept(Type type)
        {
            if (type.IsAssignable<IConnectorLicenseGroup>())
            {
                // The license group type is instantiated during the accept pass; if several types
                // match, the last one accepted sets the value.
                LicenseGroup = ObjectLoader.LoadObject<IConnectorLicenseGroup>(type.Assembly, type.FullName).LicenseGroup;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Nothing happens here; the scanning code reads the LicenseGroup property directly and
        /// passes it to every loader.
        /// </summary>
        public void Load(string baseFileName, Assembly assembly, ConnectorFactoryInstance instance, string versionDesc, string versionComment, string licenseGroup)
        {
        }
    }

    // Loads and accepts required classes for custom readers.
    class ReaderLoader : IConnectorLoader
    {
        /// <summary>
        /// Full name of the type that is both ICustomMetaExtender and ICustomReader; Load
        /// instantiates it to build the reader.
        /// </summary>
        private string _readerPresenterTypeName;
        private bool _implementsReaderExtender;
        private bool _implementsReaderInterface;
        private string _connectorAuthoriseTypeName;
        /// <summary>
        /// Set when an IConnectorAuthorise type was seen; it decides whether the reader gets an
        /// authorisation wrapper.
        /// </summary>
        private bool _implementsAuthorise;

        /// <summary>
        /// The checks run in order and stop at the first match. A type that is both a custom reader
        /// presenter and an IConnectorReader sets only the extender flag. An IConnectorReader that
        /// also implements IConnectorAuthorise is not recorded as the authorise type.
        /// </summary>
        public bool Accept(Type type)
        {
            // Custom reader with extender
            if (type.IsAssignable<ICustomMetaExtender>() && type.IsAssignable<ICustomReader>())
            {
                _readerPresenterTypeName = type.FullName;
                _implementsReaderExtender = true;
                return true;
            }
            if (type.IsAssignable<IConnectorReader>())
            {
                _implementsReaderInterface = true;
                return true;
            }

            // Authorise
            if (type.IsAssignable<IConnectorAuthorise>())
            {
                _connectorAuthoriseTypeName = type.FullName;
                _implementsAuthorise = true;
                return true;
            }

            return false;
        }

        /// <summary>
        /// The two flags decide the outcome. With neither set, the assembly has no reader and
        /// nothing happens. With only one set, CustomConnectorLoadException names the missing
        /// interface. With both set, the reader is registered.
        /// </summary>
        public void Load(string baseFileName, Assembly assembly, ConnectorFactoryInstance instance, string versionDesc, string versionComment, string licenseGroup)
        {            
            // The check to see if the type crated properly is done before this load method call
            if (!_implementsReaderExtender && _implementsReaderInterface) 
            {
                throw new CustomConnectorLoadException(string.Format(ConnectorsRsrc.CUSTOM_CONNECTOR_INVALID_IFACE_NOT_LOADED, assembly.FullName, typeof(ICustomMetaExtender).Name));
            }

            // Check they implement a reader extender and interface
            if (!_implementsReaderInterface && _implementsReaderExtender)
            {
                throw new CustomConnectorLoadException(string.Format(ConnectorsRsrc.CUSTOM_CONNECTOR_INVALID_IFACE_NOT_LOADED, assembly.FullName, typeof(IConnectorReader).Name));
            }

            if(_implementsReaderInterface && _implementsReaderExtender)
            {
                var extender = assembly.LoadObject<ICustomMetaExtender>(_readerPresenterTypeName);
                // Without an authorise type, the reader is registered with null authorisation.
                var implementsAuthorise = _implementsAuthorise ? new ConnectorAuthorise(assembly.LoadObject<IConnectorAuthorise>(_connectorAuthoriseTypeName)) : null;
                var options = GetReaderOptions(extender);
                CheckCustomReaderOptionNames(options);

                instance.AddReader(
                    baseFileName,
                    versionDesc,
                    versionComment,
                    extender,
                    licenseGroup,
                    options,
                    implementsAuthorise);
            }
        }
        
        private List<ReaderOption> GetReaderOptions(ICustomMetaExtender extender)
        {
            // The options are requested in the current culture's three-letter language name, for
            // example eng for English.
            return (extender as ICustomReader).GetReaderOptions(System.Globalization.CultureInfo.CurrentCulture.ThreeLetterISOLanguageName).ToList();
        }

        /// <summary>
        /// Rejects a reader whose options use any of the five ids listed below, compared exactly
        /// and case-sensitively. One clash throws, and because Load runs inside the per-loader
        /// catch in CustomConnectorLoader, the reader is logged as failed rather than registered.
        /// </summary>
        private void CheckCustomReaderOptionNames(List<ReaderOption> options)
        {
            if (options == null)
            {
                throw new CustomConnectorLoadException(ConnectorsRsrc.CUSTOM_CONNECTOR_NULL_READER_OPTIONS);
            }

            foreach (var option in options)
            {
                if (option.Id == GlobalResources.XML_ATTR_ACCPAC_COMP_COORD_SYSID_OPT ||
                    option.Id == GlobalResources.CUS_CONNECT_ASSEMBLY_NAME_OPT ||
                    option.Id == GlobalResources.XML_ATTR_READER_TYPE_OPT ||
                    option.Id == GlobalResources.XML_ATTR_CSV_READ_HEIRARCHICAL_DS ||
                    option.Id == GlobalResources.SYS_CONNECT_TRAN_TYPE_OPT)
                {
                    throw new CustomConnectorLoadException(ConnectorsRsrc.CUSTOM_CONNECTOR_READER_INVALID_READER_OPT_ID);
                }
            }
        }
    }

    // CustomConnectorLoadException is built in 051 (Pelrobex.Connectors).
}
