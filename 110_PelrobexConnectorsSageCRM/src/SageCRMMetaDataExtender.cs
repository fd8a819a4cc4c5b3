using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using Pelrobex.Connectors.SageCRM.SageCRMSOAPService72;
using Pelrobex.Utils;
using Pelrobex.Resources;
using Pelrobex.Utils.DTO;

namespace Pelrobex.Connectors.SageCRM
{
    /// <summary>
    /// Supplies import metadata to the platform for one CRM system at a time. It adds an import
    /// status write-back field to each record.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public class SageCRMMetaDataExtender : ICustomMetaExtender
    {
        private const string CONNECTOR_BITMAP = "PushIcon.bmp";

        private SystemConnectorDTO _system = null;

        private string _currentImport = null;

        private SOAPDataRetriever _retriever;

        private readonly Dictionary<string, bool> _fieldUpdateFlag = new Dictionary<string, bool>();



        /// <summary>
        /// Provide a pretty display name for this connector
        /// </summary>
        /// <param name="language"></param>
        /// <returns></returns>
        public string PrettifiedConnectorName(string language)
        {
            return SageCRMRsrc.CONNECTOR_NAME;
        }


        /// <summary>
        ///     Get/Set the connector specifics
        /// </summary>
        public SystemConnectorDTO ConnectorSettings
        {
            get
            {
                return _system;
            }
            set
            {
                // Metadata is reloaded only when the system id changes; the same id keeps the
                // cached retriever and document. Settings are reset for the new system before
                // imports are read.
                if (_system == null || _system.SystemId != value.SystemId)
                {
                    SystemSettings.Instance.Initialise(value.SystemId);
                    _retriever = new SOAPDataRetriever(value);
                    MetaDataDocument = _retriever.GetImports();
                    _system = value;
                }
            }
        }


        /// <summary>
        /// Returns a list of permitted imports
        /// </summary>
        public List<SystemImport> PermittedImports
        {
            // Returns a new list each call, so adding or removing entries does not change
            // MetaDataDocument.
            get { return new List<SystemImport>(MetaDataDocument); }
        }


        /// <summary>
        ///     Get the specific set set meta data for this connector
        /// </summary>
        public MetaDataDocument MetaDataDocument { get; private set; }


        /// <summary>
        ///     Get/Set the import type
        /// </summary>
        public string ImportType
        {
            get
            {
                return _currentImport;
            }
            set
            {
                TraceWriter.WriteTrace("SageCRMMetaDataExtender - ImportType - " + value) ;

                // update the import - in case there is a new guid mapping to read or new CRM equivalent id fields to attach
                _retriever.UpdateImport(MetaDataDocument, true, value);

                // The document is keyed by the lower-case import name, while flag keys use the
                // name as given. "Orders" and "orders" therefore get separate flags.
                TraceWriter.WriteTrace("SageCRMMetaDataExtender - ImportType - Has Import - " + MetaDataDocument.Contains(value.ToLower()).ToString());

                foreach (RecordAttributes recordAttribs in MetaDataDocument[value.ToLower()])
                {
                    string key = value + "-" + recordAttribs.Id;

                    // The status field is added once per import and record, and again when the
                    // record has been reloaded without it. AddImportSuccessField
                    // also checks for it, so a repeat adds nothing.
                    if (!_fieldUpdateFlag.ContainsKey(key) || !_fieldUpdateFlag[key] || !recordAttribs.Contains(GlobalResources.SAGE_200_IMPORT_STATUS_FLD))
                    {
                        AddImportSuccessField(recordAttribs);
                        _fieldUpdateFlag[key] = true;
                    }

                    // Fields are re-sorted by Id each time, so the added status field takes its
                    // place by Id rather than staying at the end.
                    recordAttribs.Fields.Sort(delegate(FieldAttributes f1, FieldAttributes f2) { return f1.Id.CompareTo(f2.Id); });
                }

                TraceWriter.WriteTrace("SageCRMMetaDataExtender - ImportType - Set Import - " + value);

                _currentImport = value;
            }
        }


        private void AddImportSuccessField(RecordAttributes recordAttribs)
        {
            if (!recordAttribs.Contains(GlobalResources.SAGE_200_IMPORT_STATUS_FLD))
            {
                recordAttribs.Fields.Add(
                        new FieldAttributes
                        {
                            Id = GlobalResources.SAGE_200_IMPORT_STATUS_FLD,
                            Description = SageCRMRsrc.SOAP_IMPORT_SUCCESS_DESC,
                            FieldType = IntManFieldTypeEnum.String,
                            IsWriteBack = true
                        }
                );
            }
        }


        /// <summary>
        ///     Get the connector bitmap
        /// </summary>
        public Bitmap ConnectorBitmap { get; } = new Bitmap(ResourceHelper.GetEmbeddedResource(CONNECTOR_BITMAP, typeof(SageCRMMetaDataExtender).Assembly));


        /// <summary>
        /// Return a list of custom attributes allowed for records
        /// </summary>
        public List<string> CustomRecordAttributes { get; } = new List<string>() { "idfld" };


        /// <summary>
        /// Return a list of custom attributes allowed for fields
        /// </summary>
        public List<string> CustomFieldAttributes { get; } = new List<string> { };
    }
}
