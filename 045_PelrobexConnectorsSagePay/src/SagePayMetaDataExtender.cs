using System;
using Pelrobex.JobProcessor;
using Pelrobex.Resources;
using System.Collections.Generic;
using Pelrobex.Utils;
using Pelrobex.JobProcessor.DataPackets;
using Pelrobex.Utils.DTO;
using System.Text;
using System.Reflection;
using System.Drawing;

namespace Pelrobex.Connectors.SagePay
{
    /// <summary>
    /// Provides connector metadata to RUnify v5.
    /// </summary>
    public class SagePayMetaDataExtender : ICustomMetaExtender
    {
        /// <summary>
        /// Name of the metadata field attribute. The value of <see cref="Pelrobex.JobProcessor.Mapping.CustomDataSource.META_DATA_ATTR_OBJ"/> attribute is used in determining
        /// how to group the fields in a drop-down @combo box@ labelled 'Datapacket Object'.
        /// </summary>
        public const string META_DATA_FLD_ATTRIB_OBJ = "object";

        /// <summary>
        /// Name of the metadata field attribute. The value of <see cref="Pelrobex.JobProcessor.Mapping.CustomDataSource.META_DATA_ATTR_FIELD"/> attribute is displayed to the user when configuring the mapping
        /// functionality.
        /// </summary>
        public const string META_DATA_FLD_ATTRIB_FIELD = "saypayfield";

        /// <summary>
        /// Name of the metadata field attribute. The value of <see cref="META_DATA_FLD_DESC"/> provides a description for the field
        /// </summary>
        private const string META_DATA_FLD_DESC = "desc";

        /// <summary>
        /// Name of the meta data source.
        /// </summary>
        private const string META_DATA_DICTIONARY = "SagePayMeta.xml";

        private const string CONNECTOR_BITMAP = "SagePayConnector.bmp";

        /// <summary>
        /// Backing field for <see cref="MetaDataDocument"/>.MetaDataDocument.
        /// </summary>
        private readonly MetaDataDocument _metaDataDocument;

        /// <summary>
        /// Backing field for <see cref="ConnectorSettings"/>.
        /// </summary>
        private SystemConnectorDTO _system;

        /// <summary>
        /// Tracks the current import type.
        /// </summary>
        private string _currentImport;

        private readonly Dictionary<string, bool> _fieldUpdateFlag = new Dictionary<string, bool>();

        /// <summary>
        /// Initializes a new instance of the <see cref="SagePayMetaDataExtender"/> class.
        /// </summary>
        public SagePayMetaDataExtender() {
            // One document per extender instance; PermittedImports and ImportType both change its
            // entries in place.
            _metaDataDocument = new MetaDataDocument(ResourceHelper.GetEmbeddedResource(META_DATA_DICTIONARY, GetType().Assembly));
        }

        #region ICustomMetaExtender
        /// <inheritdoc />
        public MetaDataDocument MetaDataDocument {
            get { return _metaDataDocument; }
        }

        /// <inheritdoc />
        public System.Drawing.Bitmap ConnectorBitmap {
            // Each get decodes the embedded bitmap again and hands back a new Bitmap.
            get { return new System.Drawing.Bitmap(ResourceHelper.GetEmbeddedResource(CONNECTOR_BITMAP, GetType().Assembly)); }
        }

        /// <inheritdoc />
        public List<string> CustomRecordAttributes {
            // A new empty list on every get, so anything a caller adds is not kept.
            get { return new List<string>(); }
        }

        /// <inheritdoc />
        public List<string> CustomFieldAttributes {
            get { return new List<string>(); }
        }

        /// <inheritdoc />
        public SystemConnectorDTO ConnectorSettings {
            get { return _system; }
            set {
                // A value with the same SystemId as the held one is ignored; once a system is
                // held, a null value throws.
                if (_system == null || _system.SystemId != value.SystemId) {
                    _system = value;
                }
            }
        }

        /// <inheritdoc />
        public List<SystemImport> PermittedImports {
            get {
                foreach (SystemImport import in _metaDataDocument) {
                    // Import Ids must convert to int; a non-numeric Id throws. Names are rewritten
                    // on every get, and the returned list shares the same import objects.
                    SagePayImportType impType = (SagePayImportType)Convert.ToInt32(import.Id);
                    import.Name = ResourceEnumConverter.ConvertToString(impType);
                }
                return new List<SystemImport>(_metaDataDocument);
            }
        }

        /// <inheritdoc />
        public string PrettifiedConnectorName(string language) {
            // language is not used; the name follows Culture or the thread's UI culture.
            return SagePayRsrc.CONNECTOR_NAME;
        }

        /// <inheritdoc />
        public string ImportType {
            get {
                return _currentImport;
            }
            set {
                foreach (RecordAttributes rAtts in _metaDataDocument[value]) {
                    string recordId = rAtts.Id;
                    // We have to update our dictionary each time we map an import, because we CAN'T TELL when a mapping has finished.
                    string key = value + "-" + recordId;
                    // Keyed by import and record, e.g. "3-Header"; the flag keeps the attribute
                    // Adds below from running twice for the same record.
                    if (!_fieldUpdateFlag.ContainsKey(key) || !_fieldUpdateFlag[key]) {
                        foreach (FieldAttributes fAtts in rAtts.Fields) {
                            string actualSagePayFieldName;
                            string prettyObjectName;
                            string prettySagePayField;
                            string fieldId = fAtts.Id;
                            // Splits at the first underscore only: "Card_ExpiryDate" gives object
                            // "Card", field "ExpiryDate", description "Card - Expiry Date";
                            // "a_b_c" gives field "b_c".
                            int objectIdStartIdx = fieldId.IndexOf('_');
                            string existingDescription = fAtts.Attributes.ContainsKey(META_DATA_FLD_DESC) ? fAtts.Attributes[META_DATA_FLD_DESC] : string.Empty;
                            if (objectIdStartIdx >= 0) {
                                actualSagePayFieldName = fieldId.Substring(0, objectIdStartIdx);
                                fAtts.Attributes.Add(META_DATA_FLD_ATTRIB_OBJ, actualSagePayFieldName);
                                prettyObjectName = CapitaliseAndSpace(actualSagePayFieldName);
                                fieldId = fieldId.Substring(objectIdStartIdx + 1);
                                fAtts.Attributes.Add(META_DATA_FLD_ATTRIB_FIELD, fieldId);
                                prettySagePayField = CapitaliseAndSpace(fieldId);
                                fAtts.Description = string.IsNullOrEmpty(existingDescription) ? prettyObjectName + " - " + prettySagePayField : existingDescription;
                            } else {
                                // Fields without an underscore get an empty object, so they are
                                // not grouped under any object.
                                fAtts.Attributes.Add(META_DATA_FLD_ATTRIB_OBJ, string.Empty);
                                fAtts.Attributes.Add(META_DATA_FLD_ATTRIB_FIELD, fieldId);
                                fAtts.Description = string.IsNullOrEmpty(existingDescription) ? CapitaliseAndSpace(fieldId) : existingDescription;
                            }
                        }
                        _fieldUpdateFlag[key] = true;
                    }
                }
                // Set only after the fields are decorated, so a throw above leaves the previous
                // import in place.
                _currentImport = value;
            }
        }

        /// <summary>
        /// Uppercases the first letter and puts a space where a lowercase letter is followed by an
        /// uppercase one: "vendorTxCode" becomes "Vendor Tx Code", "VPSTxId" becomes "VPSTx Id".
        /// Empty text returns empty.
        /// </summary>
        private string CapitaliseAndSpace(string text) {
            StringBuilder sb = new StringBuilder();
            char oldChar = '\0';
            for (int i = 0; i < text.Length; i++) {
                char curChar = text[i];
                if (i == 0) {
                    sb.Append(char.ToUpper(curChar));
                } else {
                    if (char.IsLower(oldChar) && char.IsUpper(curChar)) {
                        sb.Append(' ');
                    }
                    sb.Append(curChar);
                }
                oldChar = curChar;
            }
            return sb.ToString();
        }
        #endregion
    }
}
