using System;
using System.Collections.Generic;
using System.Linq;
using Pelrobex.Utils;
using Pelrobex.Utils.DTO;
using Pelrobex.Resources;
using Pelrobex.JobDefinition;

namespace Pelrobex.Connectors
{
    /// <summary>
    /// Presenter for meta data information
    /// </summary>
    public class MetaDataPresenter : IDisposable
    {
        /// <summary>
        /// Match / extractor pattern assemblies suffixed with Pelrobex.TransformPresenter that are within the custom
        /// connectors directory will be loaded in to the factory automatically upon startup.
        /// </summary>
        public const string TRANSFORM_PRESENTER_PATTERN = @"Pelrobex.TransformPresenter.*";

        /// <summary>
        /// Attribute marking that a record is mandatory when importing data
        /// </summary>
        public const string META_DATA_MANDATORY_ATTR = "mandatory";

        //the connector type this presenter was created for
        private readonly ConnectorEssence _connectorType;

        //business logic handled by concreate extenders
        private readonly IMetaDataExtender _extender;

        private string _importType;
        private string _systemIdCache;

        /// <summary>
        /// Constructor - create the document class instance based on systemId and db schema
        /// </summary>
        public MetaDataPresenter(ConnectorEssence connectorEssence, string systemId)
        {
            // Only assembly name format errors are rethrown, with a message naming the connector
            // assembly and system id.
            try
            {
                // Only custom connectors and type 299 are accepted; anything else fails with an
                // ArgumentException naming the type. The extender comes from the assembly encoded
                // in systemId.
                ExceptionExtensions.Check<ArgumentException>(
                    (connectorEssence.SystemConnectorType == eSystemTypeEnum.eCustomConnector || (int)connectorEssence.SystemConnectorType == 299), string.Format(ConnectorsRsrc.PRESENTER_INVALID_TYPE, connectorEssence.SystemConnectorType));

                //if the extender is an ICustomMetaExtender we wrap it in another extender to populate the data
                _extender = new CustomExtenderInterop(ConnectorFactory.GetExtender(GetAssemblyFromSystemConnector(systemId), (int)connectorEssence.SystemConnectorType == 299))
                {
                    SystemId = systemId
                };
                //cache
                _connectorType = connectorEssence;
                // Kept for the message thrown by the ImportType setter.
                _systemIdCache = systemId;
            }
            catch (ConnectorAssemblyNameFormatException)
            {
                //get rid of nasty message with a friendly mesg
                throw new ConnectorAssemblyNameFormatException(string.Format(ConnectorsRsrc.PRESENTER_INVALID_CONNECTOR, connectorEssence.Assembly, systemId));
            }
        }

        /// <summary>
        /// Constructor - create the document class instance based on a custom connector DTO
        /// </summary>
        /// <param name="systemConnector">The custom system connector DTO</param>
        /// <param name="writerType">Write mode: ADO / OleDb / ODBC etc.</param>
        public MetaDataPresenter(SystemConnectorDTO systemConnector, eOutputWriterType writerType)
        {
            // The system id must be non-empty, otherwise ArgumentException is thrown.
            ExceptionExtensions.Check<ArgumentException>(!string.IsNullOrEmpty(systemConnector.SystemId), "systemConnector.SystemId");

            //grab an extender from the custom connector information
            var def = TransformWritePresenterLoader.GetMetaExtender(writerType);

            //set the DTO connector settings
            def.ConnectorSettings = systemConnector;

            //if the extender is an ICustomMetaExtender we wrap it in another extender to populate the data
            _extender = new CustomExtenderInterop(def);
        }

        /// <summary>
        /// Returns the reader options exposed by a custom reader extender
        /// </summary>
        public List<ReaderOption> ReaderOptions
        {
            get
            {
                // Reader options only come from type 299 connectors whose extender implements
                // ICustomReader; in every other case an empty list is returned.
                if (_connectorType != null && (int)_connectorType.SystemConnectorType == 299)
                {
                    var reader = _extender as ICustomReader;
                    if (reader != null)
                        return reader.GetReaderOptions(string.Empty).ToList();
                }

                return new List<ReaderOption>();
            }
        }

        public void ValidateSettings(TransformDefinition transformDefinition, List<ReaderOption> options, string[] optionValues)
        {
            // Other connector types, and extenders without ICustomReader, skip validation without
            // error.
            if (_connectorType != null && (int)_connectorType.SystemConnectorType == 299)
            {
                var reader = _extender as ICustomReader;
                reader?.ValidateSettings(transformDefinition, options, optionValues);
            }
        }

        /// <summary>
        /// Returns the system id that this document represents
        /// </summary>
        public string SystemId
        {
            get { return _extender.SystemId; }
        }

        /// <summary>
        /// Sets the import type to promote e.g. master data or transactional
        /// </summary>
        public string ImportType
        {
            get { return _importType; }
            set
            {
                // Validated against the system's permitted imports on every set. With no system id
                // nothing is permitted, so any value throws.
                if (!SystemSupportsImport(value))
                    throw new Exception(string.Format(ConnectorsRsrc.CONNECTOR_IMPORT_TYPE_NOT_SUPPORTED, value, _systemIdCache));

                _importType = value;
            }
        }

        /// <summary>
        /// Returns the import in its native state
        /// </summary>
        public SystemImport Import
        {
            get
            {
                if (_extender != null)
                {
                    // Records are refreshed before the import is read. An import type not in the
                    // document yields null.
                    _extender.UpdateRecords(_importType);
                    return _extender.MetaDataDocument[_importType];
                }
                return null;
            }
        }

        /// <summary>
        /// Gets you the pretty name for the import
        /// </summary>
        public string PrettifiedImport
        {
            get { return _extender.PrettifiedImportName; }
        }

        /// <summary>
        /// Returns the presenter extender instance of the present type
        /// </summary>
        public IMetaDataExtender Extender
        {
            get { return _extender; }
        }

        /// <summary>
        /// Collects records whose Attributes dictionary holds the mandatory key, keyed by record
        /// id. A duplicate record id makes Add throw.
        /// </summary>
        public static Dictionary<string, RecordAttributes> MandatoryRecords(Enum importType, IMetaDataExtender extender)
        {
            Dictionary<string, RecordAttributes> mandatoryRecords = new Dictionary<string, RecordAttributes>();
            foreach (var rec in extender.MetaDataDocument[importType.ToString()].Records)
            {
                if (rec.Attributes.ContainsKey(META_DATA_MANDATORY_ATTR))
                    mandatoryRecords.Add(rec.Id, rec);
            }
            return mandatoryRecords;
        }

        /// <summary>
        /// The systems set up for a connector type and, for a custom connector, its assembly: id and description, read
        /// through the current session.
        /// </summary>
        public static Dictionary<string, string> GetERPSystems(ConnectorType connectorType)
        {
            return Pelrobex.Utils.OM.HibernateQuery.Query<Pelrobex.Utils.Entities.SystemConnector>(Pelrobex.Utils.OM.SessionBuilderFactory.CurrentBuilder)
                .Where(s => s.ConnectorType == connectorType.SystemConnectorType && s.CustomAssembly == connectorType.Assembly)
                .ToDictionary(s => s.Id, s => s.Descrption);
        }

        /// <summary>
        /// Retrieves the systems supported imports
        /// </summary>
        /// <returns>The imports the system permits</returns>
        public List<SystemImport> SupportedImports()
        {
            // No extender or no system id means no imports rather than an error.
            if (_extender == null || string.IsNullOrEmpty(_extender.SystemId))
                return new List<SystemImport>();

            return _extender.GetPermittedImports();
        }

        /// <summary>
        /// Returns true if this system supports this type of import
        /// </summary>
        /// <param name="importId">The import id e.g. Master/Transaction</param>
        /// <returns>True or false depeding iff the import id is valid within this system</returns>
        public bool SystemSupportsImport(string importId)
        {
            // Exact, case-sensitive match on the import id.
            return SupportedImports().Any(imp => imp.Id == importId);
        }

        /// <summary>
        /// Returns the views for this system
        /// </summary>
        /// <returns>The views of the current import type</returns>
        /// <exception cref="Exception">The import type has not been set</exception>
        public List<RecordAttributes> Views()
        {
            // ImportType must be set first, through the setter, which also validates it.
            if (string.IsNullOrEmpty(_importType))
                throw new Exception(ConnectorsRsrc.CONNECTOR_IMPORT_TYPE_NOT_SET_EXCEPTION);

            _extender.UpdateRecords(_importType);

            return _extender.MetaDataDocument[_importType].Records;
        }

        /// <summary>
        /// Retrieves the the fields that are contained within the view Id specified. Null is returned if no such view is found.
        /// </summary>
        /// <param name="viewId">The view id to return all the known fields for</param>
        /// <returns>The matching view or null</returns>
        /// <exception cref="Exception">The import type has not been set</exception>
        public RecordAttributes FieldDescriptions(string viewId)
        {
            if (string.IsNullOrEmpty(_importType))
                throw new Exception(ConnectorsRsrc.CONNECTOR_IMPORT_TYPE_NOT_SET_EXCEPTION);

            // An unknown view id returns null. Records are refreshed only when the view exists.
            if (_extender.MetaDataDocument[_importType].Contains(viewId))
            {
                _extender.UpdateRecords(_importType);
                return _extender.MetaDataDocument[_importType][viewId];
            }

            return null;
        }

        //splits assembly name that's derived from the system connector
        private string GetAssemblyFromSystemConnector(string systemId)
        {
            // SystemConnectorDTO parses the assembly name out of the system id.
            var sysDto = SystemConnectorLookup.Get(systemId);
            return sysDto.Assembly;
        }

        ~MetaDataPresenter()
        {
            // Finalizer calls Dispose(false)
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Only the managed extender is released, and only from Dispose. The finalizer path touches
        /// nothing, because the extender may already have been finalized.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            //release unmanaged since we are wrapping
            if (disposing && _extender != null && _extender is IDisposable)
                ((IDisposable)_extender).Dispose();
        }
    }
}
