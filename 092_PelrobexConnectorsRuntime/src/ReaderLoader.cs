/*
 * Recognises the parts of a custom reader: a meta extender that also implements ICustomReader, a
 * type implementing IConnectorReader, and an optional authoriser. Accept sets flags and remembers
 * type names. Load throws if only one of the two required parts was found. Otherwise it creates
 * the presenter, fetches its reader options by reflection, rejects any option that reuses a
 * reserved id, and registers the reader.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using Pelrobex.Connectors;
using Pelrobex.Resources;
using Pelrobex.Utils.Reflection;

namespace Pelrobex.Connectors.Runtime
{
    internal class ReaderLoader : IConnectorLoader
    {
        private string _readerPresenterTypeName;
        private bool _implementsReaderExtender;
        private bool _implementsReaderInterface;
        private string _connectorAuthoriseTypeName;
        private bool _implementsAuthorise;

        private ObjectLoaderProvider _objectLoaderProvider;

        public ReaderLoader(ObjectLoaderProvider objectLoaderProvider)
        {
            _objectLoaderProvider = objectLoaderProvider;
        }

        public bool Accept(Type type)
        {
            if (ObjectLoaderProvider.IsAssignable<Pelrobex.Connectors.ICustomMetaExtender>(type) &&
                ObjectLoaderProvider.IsAssignable(type, "ICustomReader"))
            {
                _readerPresenterTypeName = type.FullName;
                _implementsReaderExtender = true;
                return true;
            }
           
            // Only a flag is kept. The reader type itself is not instantiated here.
            if (ObjectLoaderProvider.IsAssignable(type, "IConnectorReader"))
            {
                _implementsReaderInterface = true;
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

        public void Load(string baseFileName, Assembly assembly, ConnectorFactoryInstance instance, string versionDesc, string versionComment, string licenseGroup)
        {
            if (!_implementsReaderExtender && _implementsReaderInterface)
            {
                throw new CustomConnectorLoadException(String.Format(ConnectorsRsrc.CUSTOM_CONNECTOR_INVALID_IFACE_NOT_LOADED, assembly.FullName, typeof(ICustomMetaExtender).Name));
            }

            // For example, an extender with no IConnectorReader type fails here.
            if (!_implementsReaderInterface && _implementsReaderExtender)
            {
                throw new CustomConnectorLoadException(String.Format(ConnectorsRsrc.CUSTOM_CONNECTOR_INVALID_IFACE_NOT_LOADED, assembly.FullName, "IConnectorReader" ));
            }

            if (_implementsReaderInterface && _implementsReaderExtender)
            {
                var presenter = _objectLoaderProvider.LoadObject<Pelrobex.Connectors.ICustomMetaExtender>(assembly, _readerPresenterTypeName);

                var authoriser = _implementsAuthorise ? 
                                    new ConnectorAuthorise(_objectLoaderProvider.LoadObject<IConnectorAuthorise>(assembly, _connectorAuthoriseTypeName)) 
                                    : null;

                // Options are checked before registration, so a reader that reuses a reserved
                // option id is never added.
                var readerOptions = GetReaderOptions( presenter );
                CheckCustomReaderOptionNames(readerOptions);
                instance.AddReader(baseFileName, versionDesc, versionComment, presenter, licenseGroup, readerOptions, authoriser );
            }
        }

        private List<ReaderOption> GetReaderOptions( Pelrobex.Connectors.ICustomMetaExtender extender )
        {
            // GetReaderOptions is found by name rather than through an interface. A presenter
            // without it gets an empty list, and several public overloads of that name make
            // GetMethod throw AmbiguousMatchException.
            var methodInfo = extender.GetType().GetMethod("GetReaderOptions");

            if (methodInfo == null)
                return new List<ReaderOption>();

            // The argument is the current culture's three-letter ISO language code, for example
            // "eng" under an English culture. A result that is not an IEnumerable<ReaderOption>
            // becomes null and then an empty list.
            var readerOptions = methodInfo.Invoke(extender, new object[] {CultureInfo.CurrentCulture.ThreeLetterISOLanguageName}) as IEnumerable<ReaderOption>;

            return readerOptions?.ToList() ?? new List<ReaderOption>();
        }

        private void CheckCustomReaderOptionNames(List<ReaderOption> options)
        {
            if (options == null)
                throw new CustomConnectorLoadException(ConnectorsRsrc.CUSTOM_CONNECTOR_NULL_READER_OPTIONS);

            foreach (var opt in options)
            {
                // These ids name built-in options. SYS_CONNECT_TRAN_TYPE_OPT, for instance, is the
                // key from which the transform shim reads the import type, so a custom option with
                // that id would clash with it.
                if (opt.Id == GlobalResources.XML_ATTR_ACCPAC_COMP_COORD_SYSID_OPT ||
                    opt.Id == GlobalResources.CUS_CONNECT_ASSEMBLY_NAME_OPT ||
                    opt.Id == GlobalResources.XML_ATTR_READER_TYPE_OPT ||
                    opt.Id == GlobalResources.XML_ATTR_CSV_READ_HEIRARCHICAL_DS ||
                    opt.Id == GlobalResources.SYS_CONNECT_TRAN_TYPE_OPT )
                    
                    throw new CustomConnectorLoadException(ConnectorsRsrc.CUSTOM_CONNECTOR_READER_INVALID_READER_OPT_ID);
            }
        }
    }
}
