using System;
using System.Collections.Generic;
using System.Drawing;

using Pelrobex.Connectors;
using Pelrobex.Resources;
using Pelrobex.Utils;
using Pelrobex.Utils.DTO;
using Pelrobex.Utils.Reflection;

namespace Pelrobex.Connectors45.Sage200
{
    /// <summary>
    /// Handles the retrieval of metadata from the Import and dynamically extends it with Connector specific properties (batch attributes and Analysis codes for example).
    /// </summary>
    public class Sage200MetaDataExtender : IDisposable, ICustomMetaExtender
    {
        private const string META_DATA_DICTIONARY = "Sage200Meta.xml";

        private const string ICON_RSRC_NAME = "NodeIconPush.bmp";

        private const string META_DATA_REC_DESC = "name";
        private const string META_DATA_FLD_DESC = "desc";
        private const string META_DATA_FLD_GET_BATCH_ATTRIBUTES = "batchattribs";
        private const string META_DATA_FLD_GET_PRJ_ANAL = "projectAnalysis";
        private const string META_DATA_FLD_EXTENDER = "extender";

        internal const string SAGE200_IMPORT_OPT_VIEW_ACTUAL_VIEW_ID = "optfldviewid";

        MetaDataDocument _metaDataDocument;
        SystemConnectorDTO _system;

        string _importType;

        Dictionary<string, bool> _fieldUpdateFlag = new Dictionary<string, bool>();

        public Sage200MetaDataExtender() { TraceWriter traceWriter = TraceWriter.Trace; }

        /// <summary>
        /// Gets the localised, frendly name for this connector.
        /// </summary>
        /// <param name="language">The 5 character language code in this format: <i>ll-CC</i> 
        /// where <i>ll</i> is the ISO 639-1 language code and <i>CC</i> is the ISO 3166-1 alpha-2 country code.
        /// For example: <i>en-GB</i>.</param>
        /// <returns>A friendly name</returns>
        public string PrettifiedConnectorName(string language)
        {
            return Sage200Rsrc.CONNECTOR_NAME;
        }

        /// <summary>
        /// Gets an instance of <see cref="T:System.Drawing.Bitmap"/> for the Tree Node Icon
        /// </summary>
        public System.Drawing.Bitmap ConnectorBitmap
        {
            get { return new Bitmap(ResourceHelper.GetEmbeddedResource(ICON_RSRC_NAME, GetType().Assembly)); }
        }

        /// <summary>
        /// Gets a list of custom record attribute names that may or may not be present on the Import Record objects.
        /// </summary>
        public List<string> CustomRecordAttributes
        {
            get { return new List<string>(); }
        }

        /// <summary>
        /// Gets a list of custom field attributes names that may or may not be present on the Import Record Field objects
        /// </summary>
        public List<string> CustomFieldAttributes
        {
            get { return new List<string>(); }
        }

        /// <summary>
        /// Get/Sets the SystemConnector object that contains details of the system Connector (Company, DataPath etc).
        /// </summary>
        public SystemConnectorDTO ConnectorSettings
        {
            get { return _system; }
            set
            {
                TraceWriter.WriteTrace("Sage200MetaDataExtender - SystemId_set - " + value);

                // Setting the same system again returns at once and keeps the fields already
                // added, because the company is logged on to only when the system id changes.
                if (_system != null && _system.SystemId == value.SystemId)
                {
                    TraceWriter.WriteTrace("Sage200MetaDataExtender - SystemId_set - Exit _systemId already - " + value);
                    return;
                }

                dynamic logon = null;
                AppDomain appDomain = null;

                try
                {
                    TraceWriter.WriteTrace("Sage200MetaDataExtender - systemDTO is null - " + (value == null).ToString());

                    AssemblyResolver.InitialiseAssemblyResolver();

                    // Sage assemblies are loaded in a separate app domain so their versions cannot
                    // clash with those already loaded here; the finally block unloads it whether
                    // or not the logon succeeds.
                    appDomain = AppDomain.CreateDomain("Sage200AppDomain");
                    TraceWriter.WriteTrace("Sage200MetaDataExtender - appDomain is null - " + (appDomain == null).ToString());

                    TraceWriter.WriteTrace("Sage200MetaDataExtender - add assembly resolver");

                    // Create the object in another app domain to avoid assembly version conflicts
                    var isolatedLoginObject = appDomain.CreateInstanceFromAndUnwrap(System.Reflection.Assembly.GetExecutingAssembly().Location, typeof(IsolatedSage200Logon).FullName);
                    // Runs before the cast so that a proxy built from another copy of this
                    // connector fails with a clear connector exception instead of a failed cast.
                    ConnectorCanBeLoaded(isolatedLoginObject);

                    logon = (IsolatedSage200Logon)isolatedLoginObject;
                    TraceWriter.WriteTrace("Sage200MetaDataExtender - created remoteWorker is null - " + (logon == null).ToString());

                    TraceWriter.WriteTrace("Sage200MetaDataExtender - remoteWorker is null - " + (logon == null).ToString());

                    TraceWriter.WriteTrace("Sage200MetaDataExtender - SystemId_set - Create IsolatedSage200Logon");
                    logon.Logon(value.Company);

                    // A new company means new update flags; otherwise records rebuilt from the
                    // freshly loaded document would be treated as already described and left
                    // without descriptions.
                    _fieldUpdateFlag = new Dictionary<string, bool>();

                    // The metadata document is reloaded from the embedded resource every time, so
                    // fields added for a previous company never carry over.
                    _metaDataDocument = new MetaDataDocument(ResourceHelper.GetEmbeddedResource(META_DATA_DICTIONARY, GetType().Assembly));
                    foreach (SystemImport importRecord in _metaDataDocument)
                    {
                        // The import id in the XML must be an integer that maps to
                        // Sage200ImportType; a non-numeric id throws here and aborts the whole
                        // logon.
                        importRecord.Name = ResourceEnumConverter.ConvertToString((Sage200ImportType)Convert.ToInt32(importRecord.Id));
                        foreach (RecordAttributes recordAttri in importRecord) //All the dynamically created record fields
                        {
                            string importId = recordAttri.Id;
                            IDictionary<string, string> _importAttributes = recordAttri.Attributes;

                            // Analysis code fields are added for any record carrying a view id
                            // attribute, whatever its value; the attribute value is passed through
                            // as the view to query.
                            if (_importAttributes.ContainsKey(SAGE200_IMPORT_OPT_VIEW_ACTUAL_VIEW_ID))
                            {
                                foreach (string key in logon.AnalysisCodeValues(_importAttributes[SAGE200_IMPORT_OPT_VIEW_ACTUAL_VIEW_ID]))
                                {
                                    var field = new FieldAttributes { Id = key, Description = key };
                                    recordAttri.Fields.Add(field);
                                }
                            }
                            // Batch attributes are added only when the attribute is present and
                            // converts to true; present but false adds nothing.
                            if (_importAttributes.ContainsKey(META_DATA_FLD_GET_BATCH_ATTRIBUTES))
                            {
                                if (Converter.ConvertTo<bool>(_importAttributes[META_DATA_FLD_GET_BATCH_ATTRIBUTES]))
                                {
                                    foreach (string key in logon.BatchAttributes())
                                    {
                                        var field = new FieldAttributes { Id = key, Description = key };
                                        recordAttri.Fields.Add(field);
                                    }
                                }
                            }
                            if (_importAttributes.ContainsKey(META_DATA_FLD_EXTENDER))
                            {
                                if (Converter.ConvertTo<bool>(_importAttributes[META_DATA_FLD_EXTENDER]))
                                {
                                    foreach (string key in logon.ExtenderFields(importId))
                                    {
                                        // The "Extender-" prefix keeps extender field ids apart
                                        // from built-in field ids of the same name, while the
                                        // description uses the localised prefix.
                                        var field = new FieldAttributes { Id = "Extender-" + key, Description = Sage200Rsrc.EXTENDER_FIELD_PFX + key };
                                        recordAttri.Fields.Add(field);
                                    }
                                }
                            }
                        }
                    }
                    // _system is assigned only after every record has been extended, so a failed
                    // logon leaves the previous system in place and the next set with the same id
                    // tries again.
                    _system = value;
                }
                catch (Exception ex)
                {
                    // Calls made through the remote proxy can wrap the real error, so the inner
                    // exception is rethrown when there is one; rethrowing it this way starts a new
                    // stack trace.
                    ex = ex.InnerException ?? ex;
                    TraceWriter.WriteTrace("Sage200MetaDataExtender - Exception - " + ex.ToString());
                    throw ex;
                }
                finally
                {
                    TraceWriter.WriteTrace("Sage200MetaDataExtender - SystemId_set - finally - entered");
                    if (logon != null)
                    {
                        // LogOff runs before the app domain is unloaded, because the proxy stops
                        // working once its domain is gone.
                        logon.LogOff();
                        TraceWriter.WriteTrace("Sage200MetaDataExtender - SystemId_set - finally - LogOff");
                    }
                    if (appDomain != null)
                    {
                        AppDomain.Unload(appDomain);
                        TraceWriter.WriteTrace("Sage200MetaDataExtender - SystemId_set - finally - AppDomain Unload");
                    }
                }
            }
        }

        /// <summary>
        /// Sets and Updates the Meta Data Import Type, this does not know if one meta data list contains the same id from another Meta Data List.
        /// </summary>
        public string ImportType
        {
            // The records are updated before the import type is stored, so if UpdateRecords throws
            // for an unknown id, ImportType keeps its old value.
            set
            {
                UpdateRecords(value);

                _importType = value;
            }
            get
            {
                return _importType;
            }
        }

        /// <summary>
        /// Returns the <seealso cref="MetaDataDocument"/> embedded resource xml file.
        /// </summary>
        public MetaDataDocument MetaDataDocument
        {
            get { return _metaDataDocument; }
        }


        /// <summary>
        /// Return the imports of the metadata document as a system import list.
        /// </summary>
        public List<SystemImport> PermittedImports
        {
            get
            {
                // The document is only loaded while the system is being set, so without a system
                // there is nothing to return.
                if (_system == null)
                {
                    throw new InvalidOperationException("SystemConnector has not been set.");
                }
                foreach (var import in _metaDataDocument)
                {
                    var importType = (Sage200ImportType)Convert.ToInt32(import.Id);
                    import.Name = ResourceEnumConverter.ConvertToString(importType);
                }
                // The list is new but holds the same SystemImport objects as the document, so
                // changes made through it show in MetaDataDocument.
                return new List<SystemImport>(_metaDataDocument);
            }
        }

        /// <summary>
        /// Updates the import fields with Description and Name from the meta dictionary.
        /// </summary>
        public void UpdateRecords(string importId)
        {
            // Throws a null reference if ConnectorSettings has not been set, since
            // _metaDataDocument is null until then.
            foreach (RecordAttributes record in _metaDataDocument[importId])
            {
                var recordId = record.Id;
                // The key joins the import and record ids with a hyphen, for example import "3"
                // and record "Header" give "3-Header".
                var flagKey = importId + "-" + recordId;

                // Only update Records once.
                if (!_fieldUpdateFlag.ContainsKey(flagKey) || !_fieldUpdateFlag[flagKey])
                {
                    // Record Description Attribute -> HeaderRecord.Description
                    if (record.Attributes.ContainsKey(META_DATA_REC_DESC))
                    {
                        record.Description = record.Attributes[META_DATA_REC_DESC];
                    }
                    else
                    {
                        record.Description = record.Id;
                    }
                    foreach (FieldAttributes field in record.Fields)
                    {
                        // Fields that already have a description, including the analysis code,
                        // batch attribute and extender fields added at logon, are left unchanged.
                        if (String.IsNullOrEmpty(field.Description))
                        {
                            var desc = field.Attributes.ContainsKey(META_DATA_FLD_DESC) ? field.Attributes[META_DATA_FLD_DESC] : string.Empty;
                            // Field Attributes Description -> HeaderRecord.HeaderField.Description (Field description)
                            if (!String.IsNullOrEmpty(desc))
                            {
                                field.Description = desc;
                            }
                            else // the description of the field is the id split into words at each lower to upper case change
                            {
                                System.Text.StringBuilder buf = new System.Text.StringBuilder();
                                // Starting with '\0', which is not lower case, means no space is
                                // ever put before the first character.
                                char lastC = '\0';
                                foreach (char c in field.Id)
                                {
                                    // A space goes in only where a lower case letter meets an
                                    // upper case one, so "AccountNumber" gives "Account Number",
                                    // while "VATCode" stays "VATCode" and digits never split
                                    // words.
                                    if (Char.IsLower(lastC) && Char.IsUpper(c))
                                        buf.Append(' ');
                                    buf.Append(c);
                                    lastC = c;
                                }
                                field.Description = buf.ToString();
                            }
                        }
                    }
                }
                // Indicate that one of the records for a particular import Id has been populated.
                _fieldUpdateFlag[flagKey] = true;
            }
        }

        private void ConnectorCanBeLoaded(object isolatedLoginObject)
        {
            var objType = isolatedLoginObject.GetType();

            TraceWriter.WriteTrace("Sage200MetaDataExtender - obj - " + objType.Assembly.Location + " - " + objType.Assembly.CodeBase + " - " + objType.AssemblyQualifiedName + " - " + objType.FullName);

            var isType = typeof(IsolatedSage200Logon);
            TraceWriter.WriteTrace("Sage200MetaDataExtender - IsType - " + isType.Assembly.Location + " - " + isType.Assembly.CodeBase + " - " + isType.AssemblyQualifiedName + " - " + isType.FullName);

            // Check that the objects being built are from the same assembly...
            ExceptionExtensions.Check<Sage200ConnectorException>(objType.Assembly.CodeBase == isType.Assembly.CodeBase, Sage200Rsrc.MULTIPLE_CONNECTORS_LOADED);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
        }
    }
}
