/*
 * Supplies the client with Sage 200 connector metadata: the icon, display name, list of imports
 * and, per import, its records and fields. Setting ConnectorSettings logs on to Sage 200 and
 * reloads the embedded metadata XML. It then appends site-specific fields (analysis codes, batch
 * attributes, extender fields) to records whose attributes ask for them, and the logon is closed
 * when that setter ends. PermittedImports and ImportType read the document that setter builds, so
 * it must be set first. Setting ImportType fills missing record and field descriptions once per
 * import and record.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Text;
using Pelrobex.Connectors;
using Pelrobex.Resources;

using Pelrobex.Data.Transform.InteropDotNetClient;
using Pelrobex.Utils;
using Pelrobex.Utils.DTO;
using Sage.Accounting;

namespace Pelrobex.Connectors45.Sage200
{
    public class Sage200MetaDataExtender : IDotNetCustomMetaExtender
    {
        /// <summary>
        /// Runs once before the type is first used, so the Sage assembly resolver is in place
        /// before any member touches Sage types such as Application.
        /// </summary>
        static Sage200MetaDataExtender()
        {
            // 
            // ensure that Sage assemblies can be found.
            //
            Sage200AssemblyResolver.AddResolver();
        }

        #region Constants
        /// <summary>
        /// Embedded XML resource that ConnectorSettings loads into a new MetaDataDocument each time
        /// a different system is set.
        /// </summary>
        private const string META_DATA_DICTIONARY = "Sage200Meta.xml";
        private const string ICON_RSRC_NAME = "NodeIconPush.bmp";

        /// <summary>
        /// Record attribute whose value is passed to AnalysisCodeValues as the Sage object type; a
        /// record without it gets no analysis code fields.
        /// </summary>
        internal const string SAGE200_IMPORT_OPT_VIEW_ACTUAL_VIEW_ID = "optfldviewid";
        /// <summary>
        /// Record attribute that UpdateRecords uses as the record description; when it is absent,
        /// the record Id is used.
        /// </summary>
        private const string META_DATA_REC_DESC = "name";
        /// <summary>
        /// Field attribute that UpdateRecords uses as the description for a field that has none.
        /// </summary>
        private const string META_DATA_FLD_DESC = "desc";
        /// <summary>
        /// Record attribute parsed as a bool; when true, the record receives one field per batch
        /// attribute in use.
        /// </summary>
        private const string META_DATA_FLD_GET_BATCH_ATTRIBUTES = "batchattribs";
        private const string META_DATA_FLD_GET_PRJ_ANAL = "projectAnalysis";
        /// <summary>
        /// Record attribute parsed as a bool; when true, the record receives the extender fields
        /// looked up by its record Id.
        /// </summary>
        private const string META_DATA_FLD_EXTENDER = "extender";
        #endregion


        #region Instance variables

        /// <summary>
        /// Maps "importId-recordId" to true once UpdateRecords has filled that record's
        /// descriptions. It is replaced with an empty map whenever the metadata is rebuilt, so
        /// rebuilt records get filled again.
        /// </summary>
        private Dictionary<string, bool> _fieldUpdateFlag = new Dictionary<string, bool>();
        private MetaDataDocument _metaDataDocument;
        private SystemConnectorDTO _system;
        private string _importType;
        #endregion

        /// <summary>
        /// Display name of the connector
        /// </summary>
        /// <param name="language"></param>
        /// <returns></returns>
        public string PrettifiedConnectorName(string language)
        {
            // Returns the same resource string whatever language is passed.
            return Sage200Rsrc.CONNECTOR_NAME;
        }


        #region IDotNetCustomMetaExtender Members

        /// <summary>
        /// Icon to display on client
        /// </summary>
        public Byte[] ConnectorBitmap
        {
            get
            {
                // Reads the embedded bitmap anew on every access and returns its bytes.
                return ResourceHelper.GetEmbeddedResource(
                    ICON_RSRC_NAME, GetType().Assembly).ReadAllBytes();
            }
        }

        public List<string> CustomRecordAttributes
        {
            // A new empty list on each read, so no custom record attributes are declared and
            // changes made by callers are not kept.
            get { return new List<string>(); }
        }

        public List<string> CustomFieldAttributes
        {
            get { return new List<string>(); }
        }


        public SystemConnectorDTO ConnectorSettings
        {
            get { return _system; }
            set
            {
                // Setting a system with the same SystemId again skips the logon and keeps the
                // current document and update flags.
                if ((_system != null) && (_system.SystemId == value.SystemId))
                {
                    return;
                }

                // The logon exists only for this setter: disposing it closes the Sage connection,
                // so every Sage lookup below must happen inside this block.
                using (Sage200Logon logon = new Sage200Logon(null, null))
                {
                    try
                    {
                        //
                        // ensure that we can logon to Sage200 system
                        //
                        logon.Logon(value);

                        //
                        // ensure that our model meta data is up to date with fields
                        // available on Sage 200 Site or setting for connector.
                        //
                        _fieldUpdateFlag = new Dictionary<string, bool>();
                        // The document is rebuilt from the embedded XML, so fields added for an
                        // earlier system are discarded rather than added twice.
                        _metaDataDocument
                            = new MetaDataDocument(
                                    ResourceHelper.GetEmbeddedResource(META_DATA_DICTIONARY, GetType().Assembly));

                        foreach (SystemImport systemRecord in _metaDataDocument)
                        {
                            // Import Ids must be integer strings of Sage200ImportType values;
                            // Convert.ToInt32 throws otherwise, which fails the whole setter.
                            systemRecord.Name = ResourceEnumConverter.ConvertToString((Enum)(Sage200ImportType)Convert.ToInt32(systemRecord.Id));

                            foreach (RecordAttributes recordAttributes in systemRecord)
                            {
                                string recordId = recordAttributes.Id;

                                IDictionary<string, string> attributes = recordAttributes.Attributes;
                                if (attributes.ContainsKey(SAGE200_IMPORT_OPT_VIEW_ACTUAL_VIEW_ID))
                                {
                                    // Each analysis code is added with its friendly name as both
                                    // Id and Description, so UpdateRecords later leaves its
                                    // description unchanged.
                                    foreach (string analysisField in AnalysisCodeValues(logon.Application, attributes[SAGE200_IMPORT_OPT_VIEW_ACTUAL_VIEW_ID]))
                                    {
                                        FieldAttributes fieldAttrs = new FieldAttributes { Id = analysisField, Description = analysisField };
                                        recordAttributes.Fields.Add(fieldAttrs);
                                    }
                                }

                                if (attributes.ContainsKey(META_DATA_FLD_GET_BATCH_ATTRIBUTES)
                                    && Converter.ConvertTo<bool>(attributes[META_DATA_FLD_GET_BATCH_ATTRIBUTES]))
                                {
                                    // Batch attributes are not chosen per record, so every flagged
                                    // record receives the same list.
                                    foreach (string batchAttributeFields in BatchAttributes())
                                    {
                                        FieldAttributes fieldAttrs = new FieldAttributes { Id = batchAttributeFields, Description = batchAttributeFields };
                                        recordAttributes.Fields.Add(fieldAttrs);
                                    }
                                }


                                if (attributes.ContainsKey(META_DATA_FLD_EXTENDER)
                                    && Converter.ConvertTo<bool>(attributes[META_DATA_FLD_EXTENDER]))
                                {
                                    foreach (string extenderFields in ExtenderFields(recordId))
                                    {
                                        // The Id takes the fixed Extender- prefix while the
                                        // Description takes the resource prefix; for example, an
                                        // extender field X gets the Id Extender-X.
                                        FieldAttributes fieldAttrs = new FieldAttributes { Id = Sage200Constants.EXTENDER_FLD_PFX + extenderFields, Description = Sage200Rsrc.EXTENDER_FIELD_PFX + extenderFields};
                                        recordAttributes.Fields.Add(fieldAttrs);
                                    }
                                }
                            }
                        }

                        // Stored last, so after a failure _system still holds the earlier system,
                        // and setting the same value again retries the whole build.
                        _system = value;
                    }
                    catch (Exception ex)
                    {
                        // Rethrows the inner exception when there is one, such as the one wrapped
                        // by the reflective call in Sage200Logon, so the caller sees the
                        // underlying error.
                        throw ex.InnerException ?? ex;
                    }
                }
            }
        }


        public string ImportType
        {
            get { return _importType; }
            set
            {
                // Descriptions are filled before the new value is stored; if UpdateRecords throws,
                // for example because no system has been set and the document is null, ImportType
                // keeps its old value.
                UpdateRecords(value);
                _importType = value;
            }
        }

        public MetaDataDocument MetaDataDocument { get { return _metaDataDocument; } }

        /// <summary>
        /// List of the import Ids supported by the connector.
        /// Name of the system import is displayed in the Views Setup screen.
        /// </summary>
        /// <returns></returns>
        public List<SystemImport> PermittedImports
        {
            get
            {
                // Without a system the metadata document has not been loaded, so there is nothing
                // to list.
                if (_system == null)
                {
                    throw new InvalidOperationException("SystemConnector has not been set.");
                }

                //
                // localize imports names (in context of view settings panel).
                //
                foreach (SystemImport systemRecord in _metaDataDocument)
                {
                    // Names are recomputed on every read, in the same way as when the document was
                    // built.
                    Sage200ImportType erpImport = (Sage200ImportType)Convert.ToInt32(systemRecord.Id);

                    systemRecord.Name = ResourceEnumConverter.ConvertToString(erpImport);
                }

                // A new list holding the same SystemImport objects: callers may change the list
                // itself, but changes to its items reach the shared document.
                return new List<SystemImport>(_metaDataDocument);
            }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Fills descriptions for each record of the import and its fields only the first time that
        /// import and record pair is seen since the last rebuild, so later calls leave any edits in
        /// place.
        /// </summary>
        public void UpdateRecords(string importId)
        {
            foreach (RecordAttributes recordAttributes in _metaDataDocument[importId])
            {
                string recordId = recordAttributes.Id;
                string importAndRecId = importId + "-" + recordId;
                // The key combines import and record Id, so the same record Id under two imports
                // is tracked separately.
                if (!_fieldUpdateFlag.ContainsKey(importAndRecId) || !_fieldUpdateFlag[importAndRecId])
                {
                    if (recordAttributes.Attributes.ContainsKey(META_DATA_REC_DESC))
                    {
                        recordAttributes.Description = recordAttributes.Attributes[META_DATA_REC_DESC];
                    }
                    else
                    {
                        recordAttributes.Description = recordAttributes.Id;
                    }

                    //
                    // set default values for field that contain
                    // attributes and are flagged as empty.
                    //
                    List<FieldAttributes> fields = recordAttributes.Fields;
                    foreach ( FieldAttributes fieldAttributes in fields)
                    {
                        // Only fields with no description are touched; the desc attribute comes
                        // first, then a name split from the Id.
                        if (string.IsNullOrEmpty(fieldAttributes.Description))
                        {
                            string desc = fieldAttributes.Attributes.ContainsKey(META_DATA_FLD_DESC) ? fieldAttributes.Attributes[META_DATA_FLD_DESC] : string.Empty;
                            if (!string.IsNullOrEmpty(desc))
                            {
                                fieldAttributes.Description = desc;
                            }
                            else
                            {
                                //
                                // create a description from the camel case field
                                //
                                StringBuilder descBuilder = new StringBuilder();
                                Char prevChar = '\0';
                                foreach (Char c in fieldAttributes.Id)
                                {
                                    // A space goes only between a lower-case letter and an
                                    // upper-case letter after it: AccountNumber becomes Account
                                    // Number, while VATCode stays VATCode. The initial '\0' is not
                                    // lower case, so no leading space is added.
                                    if (Char.IsLower(prevChar) && Char.IsUpper(c))
                                    {
                                        descBuilder.Append(' ');
                                    }

                                    descBuilder.Append(c);

                                    prevChar = c;
                                }

                                fieldAttributes.Description = descBuilder.ToString();
                            }
                        }
                    }
                }

                // Set even when the record was already flagged; it marks the record as done for
                // the current document.
                _fieldUpdateFlag[importAndRecId] = true;
            }
        }


        public string[] AnalysisCodeValues(Application application, string objectType)
        {
            // Only the mapping values are used, and their order decides the order in which fields
            // are added.
            var mappings = AnalysisCodeHelper.GetAnalysisCodeMappings(application, objectType).Values;

            return mappings.Select(m => m.FriendlyPropertyName).ToArray();
        }

        public string[] BatchAttributes()
        {
            // Unlike AnalysisCodeValues, it takes no application or object type, so the result is
            // the same for every record.
            return BatchAttributeAssistant.AttributesInUse().ToArray();
        }

        public string[] ProjectAnalysisCodes()
        {
            // Always returns an empty array.
            return new string[0];
        }

        public string[] ExtenderFields(string objectType)
        {
            // The record Id is passed as the object type; the ConnectorSettings setter adds the
            // Extender- prefix to each returned name.
            return ExtenderFieldHelper.GetExtenderFields(objectType).ToArray();
        }

        #endregion

        #region IDisposable Members

        /// <summary>
        /// Nothing needs doing at the moment.
        /// </summary>
        public void Dispose()
        {
            // No resources are held, so disposing does nothing beyond suppressing finalization.
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
            }
        }

        #endregion
    }
}
