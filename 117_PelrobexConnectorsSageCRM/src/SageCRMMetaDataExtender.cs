using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Pelrobex.JobDefinition;
using Pelrobex.Resources;
using Pelrobex.Utils;
using Pelrobex.Utils.DTO;

namespace Pelrobex.Connectors.SageCRM
{
    /// <summary>
    /// Builds writer-side metadata through a SOAP retriever and adds an import success field to
    /// every record of the chosen import.
    /// </summary>
    [ComVisible(false)]
    public class SageCRMMetaDataExtender : ICustomMetaExtender, IDisposable
    {
        // logo resource name
        private const string CONNECTOR_BITMAP = "PushIcon.bmp";

        // meta definition
        private MetaDataDocument _metaDataDocument;

        // system info
        private SystemConnectorDTO _system;

        // current import
        private string _currentImport;

        private readonly Dictionary<string, bool> _fieldUpdateFlag = new Dictionary<string, bool>();

        private SOAPDataRetriever _retriever;

        /// <summary>
        /// Get the connector logo
        /// </summary>
        public System.Drawing.Bitmap ConnectorBitmap
        {
            get {
                // Each call builds a new Bitmap, so the caller owns it and should dispose it.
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
            // A new empty list on every call, so changes by a caller are never kept.
            get { return new List<string>(); }
        }

        /// <summary>
        /// Gets depreceated
        /// </summary>
        public List<string> CustomFieldAttributes
        {
            get { return new List<string>(); }
        }

        public string PrettifiedConnectorName(string language)
        {
            return SageCRMRsrc.CONNECTOR_NAME;
        }

        public SystemConnectorDTO ConnectorSettings
        {
            get { return _system; }
            set {
                // The retriever and metadata are rebuilt only when the SystemId changes. A value
                // with the same SystemId is ignored, so changes to its other settings never reach
                // the retriever. value must not be null.
                if (_system == null || _system.SystemId != value.SystemId) {
                    SystemSettings.Instance.Initialise(value.SystemId);
                    _retriever = new SOAPDataRetriever(value);
                    _metaDataDocument = _retriever.GetImports();
                    // Assigned last, so if GetImports throws, _system stays unchanged and the next
                    // set retries.
                    _system = value;
                }
            }
        }

        public List<SystemImport> PermittedImports
        {
            // A fresh copy of the document's imports. ConnectorSettings must be set first, because
            // a null document makes the List constructor throw.
            get { return new List<SystemImport>(_metaDataDocument); }
        }

        public MetaDataDocument MetaDataDocument
        {
            get { return _metaDataDocument; }
        }

        public string ImportType
        {
            get { return _currentImport; }
            // Needs ConnectorSettings set first, since _retriever is created there.
            set {
                TraceWriter.WriteTrace("SageCRMMetaDataExtender - ImportType - " + value);

                // this takes a while, so only do it when the user asks for it 
                _retriever.UpdateImport(_metaDataDocument, true, value);

                TraceWriter.WriteTrace("SageCRMMetaDataExtender - ImportType - Has Import - "
                                       + _metaDataDocument.Contains(value.ToLower()));

                // add/sort import success field
                string recordId;

                // The import is looked up by its lower-cased name, while recordId and
                // _currentImport keep the name as given.
                foreach (RecordAttributes recordAttribs in
                    _metaDataDocument[value.ToLower()]) {

                    // An import "Company" with record Id "7" gives "Company-7".
                    recordId = value + "-" + recordAttribs.Id;

                    // UpdateImport still runs on every set. This flag only stops each record from
                    // being extended and re-sorted more than once, unless it was reloaded without the field.
                    if (!_fieldUpdateFlag.ContainsKey(recordId) ||
                        !_fieldUpdateFlag[recordId] || !recordAttribs.Contains(GlobalResources.SAGE_200_IMPORT_STATUS_FLD)) {

                        // The field is added before sorting so that it takes its place by
                        // description.
                        AddImportSuccessField(recordAttribs);

                        // Culture-sensitive ordering. CompareTo is called on f1's Description, so
                        // every field needs a non-null Description.
                        recordAttribs.Fields.Sort((f1, f2) => f1.Description.CompareTo(f2.Description));

                        _fieldUpdateFlag[recordId] = true;
                    }
                }

                TraceWriter.WriteTrace("SageCRMMetaDataExtender - ImportType - Set Import - " + value);

                _currentImport = value;
            }
        }

        /// <summary>
        /// Add the standard import status field to every target import
        /// </summary>
        /// <param name="recordAttribs">record</param>
        private void AddImportSuccessField(RecordAttributes recordAttribs)
        {
            // The check prevents a duplicate when the record already carries the status field.
            if (!recordAttribs.Contains(GlobalResources.SAGE_200_IMPORT_STATUS_FLD)) {
                recordAttribs.Fields.Add(new FieldAttributes {
                    Id = GlobalResources.SAGE_200_IMPORT_STATUS_FLD,
                    Description = SageCRMRsrc.SOAP_IMPORT_SUCCESS_DESC,
                    FieldType = IntManFieldTypeEnum.eBoolean,
                    IsWriteBack = true
                });
            }
        }

        #region IDisposable Support
        /// <summary>
        /// Forwards to Dispose(false), which has nothing to release. Dispose() suppresses it.
        /// </summary>
        ~SageCRMMetaDataExtender()
        {
            Dispose(false);
        }

        /// <summary>
        /// Dispose resources
        /// </summary>
        public void Dispose()
        {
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
