/*
 * Supplies field metadata and reader options for a connector. Assigning ConnectorSettings for a
 * new system id initialises SystemSettings, builds an SDataMetaRetriever and loads the imports
 * into a MetaDataDocument. Setting ImportType then has the retriever fill in that import and sorts
 * each of its records' fields by description, once per record. ConnectorSettings must be assigned
 * before PermittedImports or ImportType are used, since both rely on the document and retriever
 * made there.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Pelrobex.JobDefinition;
using Pelrobex.Utils;
using Pelrobex.Utils.DTO;

namespace Pelrobex.Connectors.SageCRM
{
    /// <summary>
    /// Override to provide custom meta data
    /// </summary>
    [ComVisible(false)]
    public class SageCRMReaderMetaDataExtender :
        ICustomMetaExtender,
        ICustomReader,
        IDisposable
    {
        // logo resource name
        private const string CONNECTOR_BITMAP = "PushIcon.bmp";

        // meta definition
        private MetaDataDocument _metaDataDocument;

        private IMetaDataRetriever _retriever;

        // system info
        private SystemConnectorDTO _system;

        // current import
        private string _currentImport;

        /// <summary>
        /// Keyed by import name, a hyphen and record id, so import Company with record addr gives
        /// Company-addr; true means that record's fields are already sorted.
        /// </summary>
        private readonly Dictionary<string, bool> _fieldUpdateFlag = new Dictionary<string, bool>();

        /// <summary>
        /// Get the connector logo
        /// </summary>
        public System.Drawing.Bitmap ConnectorBitmap
        {
            get {
                return new System.Drawing.Bitmap(
                       Utils.ResourceHelper.GetEmbeddedResource(CONNECTOR_BITMAP,
                                                                GetType().Assembly));
            }
        }

        /// <summary>
        /// Gets depreceated
        /// </summary>
        public List<string> CustomRecordAttributes
        {
            get { return new List<string>(); }
        }

        /// <summary>
        /// Gets depreceated
        /// </summary>
        public List<string> CustomFieldAttributes
        {
            get { return new List<string>(); }
        }

        public SystemConnectorDTO ConnectorSettings
        {
            get { return _system; }
            set {
                if (_system == null || _system.SystemId != value.SystemId) {
                    SystemSettings.Instance.Initialise(value.SystemId);
                    _retriever = new SDataMetaRetriever(value);
                    _metaDataDocument = _retriever.GetImports();
                    // Assigned last, so if loading the imports throws, the next assignment with
                    // the same id tries again.
                    _system = value;
                }
            }
        }

        public List<SystemImport> PermittedImports
        {
            // Copies the document's imports into a new list on each call, so adding or removing
            // entries here leaves the document unchanged.
            get { return new List<SystemImport>(_metaDataDocument); }
        }

        public string PrettifiedConnectorName(string language)
        {
            return SageCRMRsrc.CONNECTOR_NAME;
        }

        public MetaDataDocument MetaDataDocument
        {
            get { return _metaDataDocument; }
        }

        public string ImportType
        {
            get { return _currentImport; }
            set {
                // Runs on every set, including repeats of the same import; only the sorting below
                // is skipped for records seen before.
                _retriever.UpdateImport(_metaDataDocument, true, value);

                string recordId;

                // sort fields
                foreach (RecordAttributes recordAttribs in
                    _metaDataDocument[value]) {

                    recordId = value + "-" + recordAttribs.Id;

                    // The flag is only ever set to true in this class, so each import-record key
                    // is sorted once for the life of this object.
                    if (!_fieldUpdateFlag.ContainsKey(recordId) ||
                        !_fieldUpdateFlag[recordId]) {
                        recordAttribs.Fields.Sort(SortField);

                        _fieldUpdateFlag[recordId] = true;
                    }
                }

                // Stored after the loop, so if the update or lookup throws, ImportType keeps its
                // previous value.
                _currentImport = value;
            }
        }

        public IList<ReaderOption> GetReaderOptions(string language)
        {
            // Builds a fresh two-item list on each call; the language argument is not used.
            return new List<ReaderOption>()
                   {
                       new ReaderOption(SageCRMRsrc.QUERY_FILTER,
                                        SageCRMRsrc.QUERY_FILTER_DESC),
                       new ReaderOption(SageCRMRsrc.SELECT_TOP_LEVEL_FIELDS,
                                        SageCRMRsrc.SELECT_TOP_LEVEL_FIELDS_DESC)
                   };
        }

        public void ValidateSettings(TransformDefinition transformDefinition,
                                     IList<ReaderOption> options,
                                     string[] optionValues) 
        {
        }

        /// <summary>
        /// string.CompareTo uses current-culture rules, so under English rules 'apple' sorts before
        /// 'Banana'.
        /// </summary>
        private int SortField(FieldAttributes f1, FieldAttributes f2)
        {
            // sort alphabetically ascending by description
            return f1.Description.CompareTo(f2.Description);
        }

        #region IDisposable Support
        ~SageCRMReaderMetaDataExtender()
        {
            Dispose(false);
        }

        /// <summary>
        /// Dispose resources
        /// </summary>
        public void Dispose()
        {
            // Stops the finalizer from running after an explicit Dispose.
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Dispose resources
        /// </summary>
        /// <param name="disposing">user dispose</param>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing) {
                // nothing to do, no resources
            }
        }
        #endregion
    }
}
