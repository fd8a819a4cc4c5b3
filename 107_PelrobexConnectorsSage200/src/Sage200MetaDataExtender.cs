using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Resources;
using System.Text;

using Pelrobex.JobDefinition;
using Pelrobex.Utilities;
using Pelrobex.Utils;
using Pelrobex.Log;
using Pelrobex.Resources;
using Sage.Accounting.Common;

namespace Pelrobex.Connectors.Sage200
{
    /// <summary>
    /// Supplies import and field metadata for the connector. The Sage logon used to read analysis
    /// codes and batch attributes runs in a separate AppDomain that is unloaded after each settings
    /// change.
    /// </summary>
    public class Sage200MetaDataExtender : IDisposable, ICustomMetaExtender
    {
        #region FIELDS
        private const string META_DATA_DICTIONARY = "Sage200Meta.xml";
        private const string ICON_RSRC_NAME = "NodeIconPush.bmp";

        internal const string SAGE200_IMPORT_OPT_VIEW_ACTUAL_VIEW_ID = "optfldviewid";

        private const string META_DATA_REC_DESC = "name";
        private const string META_DATA_FLD_DESC = "desc";

        private const string META_DATA_FLD_GET_BATCH_ATTRIBUTES = "batchattribs";

        private MetaDataDocument _metaDataDocument;
        private Utils.DTO.SystemConnectorDTO _system;

        private string _importType;
        private Dictionary<string, bool> _fieldUpdateFlag = new Dictionary<string, bool>();

        #endregion

        #region CONSTRUCTORS

        /// <summary>
        /// Reading the trace writer once forces its setup before any Sage logon can write traces.
        /// </summary>
        public Sage200MetaDataExtender()
        {
            // Ensures the trace writer is initialised before any Sage logon takes place.
            bool tw = TraceWriter.Trace;

        }

        #endregion

        private System.Reflection.Assembly CurrentDomain_AssemblyResolve(object sender, ResolveEventArgs args)
        {
            string typename = args.Name.ToLowerInvariant();

            TraceWriter.WriteTrace("CurrentDomain_AssemblyResolve - Enter - " + args.Name);

            // Only connector assemblies are resolved here. Satellite resource assemblies and any
            // other names return null, so normal probing or failure applies.
            if (typename.Contains("resources") || (!typename.Contains("pelrobex")))
            {
                TraceWriter.WriteTrace("CurrentDomain_AssemblyResolve - Enter - null - exit - " + args.Name);
                return null;
            }
            TraceWriter.WriteTrace("CurrentDomain_AssemblyResolve - Enter - continue - " + args.Name);

            try
            {
                // Loads the assembly found at this type's own location when its name was
                // requested.
                System.Reflection.Assembly ownAssembly = this.GetType().Assembly;
                System.Reflection.Assembly ObjFound = string.Equals(new AssemblyName(args.Name).Name, ownAssembly.GetName().Name, StringComparison.OrdinalIgnoreCase) ? Utils.Reflection.ObjectLoader.LoadAssemblyExact(ownAssembly.Location) : null;

                if (ObjFound != null)
                {
                    TraceWriter.WriteTrace("CurrentDomain_AssemblyResolve - Found - " + args.Name);
                    return ObjFound;
                }
                else
                {
                    throw new Exception();
                }
            }
            catch (Exception ex)
            {
                TraceWriter.WriteTrace("CurrentDomain_AssemblyResolve - Exception - " + ex.ToString());

                // Fallback: takes the simple name from the display name, such as the part before
                // the first comma, and loads "name.dll" from the executing assembly's folder.
                String[] nameParts = args.Name.Split(new char[] { ',' });
                string fullName = System.IO.Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + "\\" + nameParts[0].Trim() + ".dll";

                TraceWriter.WriteTrace("CurrentDomain_AssemblyResolve - Exception - Load - " + fullName);
                return System.Reflection.Assembly.LoadFrom(fullName);

            }

        }

        #region PROPERTIES
        public string PrettifiedConnectorName(string language)
        {
            return Sage200Rsrc.CONNECTOR_NAME;
        }

        public Bitmap ConnectorBitmap
        {
            get
            {
                return new Bitmap(ResourceHelper.GetEmbeddedResource(ICON_RSRC_NAME, this.GetType().Assembly));
            }
        }

        public List<string> CustomRecordAttributes
        {
            get { return new List<string>(); }
        }

        public List<string> CustomFieldAttributes
        {
            get { return new List<string>(); }
        }
        #endregion

        public Utils.DTO.SystemConnectorDTO ConnectorSettings
        {
            get { return this._system; }
            set 
            {
                IsolatedSage200Logon sageLogon = null;
                AppDomain appDomain = null;

                TraceWriter.WriteTrace("Sage200MetaDataExtender - SystemId_set - " + (value == null ? null : value.ToString()));
                // Setting the same SystemId again keeps the metadata already loaded and skips a
                // new logon. A null value throws here once a system has been set.
                if ((this._system != null) && this._system.SystemId == value.SystemId)
                {
                    TraceWriter.WriteTrace("Sage200MetaDataExtender - SystemId_set - Exit _systemId already - " + (value == null ? null : value.ToString()));
                    return;
                }

                try
                {
                    TraceWriter.WriteTrace("Sage200MetaDataExtender - systemDTO is null - " + (value == null).ToString());

                    // create an isolated appdomain (.NET has one application domain: there the logon runs in it)
                    //
#if !NET
                    appDomain = AppDomain.CreateDomain("Sage200AppDomain");
#endif

                    TraceWriter.WriteTrace("Sage200MetaDataExtender - appDomain is null - " + (appDomain == null).ToString());

                    // The resolver is added each time new settings are applied and never removed,
                    // so repeated changes stack handlers on the current domain.
                    AppDomain.CurrentDomain.AssemblyResolve += new ResolveEventHandler(CurrentDomain_AssemblyResolve);
                    TraceWriter.WriteTrace("Sage200MetaDataExtender - add assembly resolver");

                    // create an isolated instance of IsolatedSage200Logon in the new appdomain
                    //
#if NET
                    sageLogon = new IsolatedSage200Logon();
#else
                    sageLogon = (IsolatedSage200Logon)appDomain.CreateInstanceFromAndUnwrap(Assembly.GetExecutingAssembly().Location, typeof(IsolatedSage200Logon).FullName);
#endif
                    TraceWriter.WriteTrace("Sage200MetaDataExtender - remoteWorker is null - " + (sageLogon == null).ToString());

                    TraceWriter.WriteTrace("Sage200MetaDataExtender - SystemId_set - Create IsolatedSage200Logon");
                    sageLogon.Logon(value.Company);

                    // Load the JobDefinitions metadata
                    this._fieldUpdateFlag = new Dictionary<string, bool>();
                    this._metaDataDocument = new MetaDataDocument(ResourceHelper.GetEmbeddedResource(META_DATA_DICTIONARY, this.GetType().Assembly));

                    foreach (SystemImport import in this._metaDataDocument)
                    {
                        import.Name = ResourceEnumConverter.ConvertToString((Sage200ImportType)(Convert.ToInt32(import.Id)));

                        foreach (RecordAttributes recordAttributes in import)
                        {
                            IDictionary<string, string> attributes = recordAttributes.Attributes;

                            // Records flagged with a view id get one field per analysis code value
                            // from Sage, with the value used as both id and description.
                            if (attributes.ContainsKey(Sage200MetaDataExtender.SAGE200_IMPORT_OPT_VIEW_ACTUAL_VIEW_ID))
                            {
                                IList<string> analysisCodeValues = sageLogon.AnalysisCodeValues(attributes[SAGE200_IMPORT_OPT_VIEW_ACTUAL_VIEW_ID]);
                                foreach (string acv in analysisCodeValues)
                                {
                                    FieldAttributes fld = new FieldAttributes
                                    {
                                        Id = acv,
                                        Description = acv
                                    };
                                    recordAttributes.Fields.Add(fld);
                                }
                            }

                            if (attributes.ContainsKey(META_DATA_FLD_GET_BATCH_ATTRIBUTES))
                            {
                                bool getBatchAttributes = Utils.Converter.ConvertTo<bool>(attributes[META_DATA_FLD_GET_BATCH_ATTRIBUTES]);

                                if (getBatchAttributes)
                                {
                                    IList<string> batchAttributes = sageLogon.BatchAttributes();
                                    foreach (string ba in batchAttributes)
                                    {
                                        FieldAttributes fld = new FieldAttributes
                                        {
                                            Id = ba,
                                            Description = ba
                                        };
                                        recordAttributes.Fields.Add(fld);
                                    }

                                }

                            }

                        }
                    }

                    // Assigned only after loading succeeds, so a failed logon leaves the earlier
                    // system in place and the next set tries again.
                    this._system = value;

                }
                catch (Exception ex)
                {
                    TraceWriter.WriteTrace("Sage200MetaDataExtender - Exception - " + ex.ToString());
                    throw;
                }
                finally
                {
                    TraceWriter.WriteTrace("Sage200MetaDataExtender - SystemId_set - finally - entered");
                    // only logoff via the remote instance
                    //
                    if (sageLogon != null)
                    {
                        sageLogon.LogOff();
                        TraceWriter.WriteTrace("Sage200MetaDataExtender - SystemId_set - finally - LogOff");
                    }

                    // unload the isolated appdomain
                    //
                    if (appDomain != null)
                    {
                        AppDomain.Unload(appDomain);
                        TraceWriter.WriteTrace("Sage200MetaDataExtender - SystemId_set - finally - AppDomain Unload");
                    }

                }

            }
        }

        #region PROPERTIES

        public string ImportType
        {
            get { return _importType; }
            set 
            {
                // Descriptions are filled in before the new import type is stored. The metadata
                // must already be loaded by ConnectorSettings.
                this.UpdateRecords(value);
                _importType = value; 
            }
        }

        public MetaDataDocument MetaDataDocument
        {
            get { return _metaDataDocument; }
        }

        public List<SystemImport> PermittedImports
        {
            get 
            {
                // Names are refreshed on each call, since import names depend on the current
                // resource language.
                if (this._system == null) { throw new InvalidOperationException("SystemConnector has not been set."); }

                foreach (SystemImport import in _metaDataDocument)
                {
                    import.Name = ResourceEnumConverter.ConvertToString(Utils.Converter.ConvertTo<Sage200ImportType>(import.Id));
                }

                return new List<SystemImport>(this._metaDataDocument);
            }
        }

        #endregion

        public void UpdateRecords(string importId)
        {
            {
                foreach (RecordAttributes recordAttributes in this._metaDataDocument[importId])
                {
                    string recId = recordAttributes.Id;
                    string key = importId + "-" + recId;

                    // Each import and record pair is processed once. Later calls leave
                    // descriptions as they are.
                    if (!(_fieldUpdateFlag.ContainsKey(key) && _fieldUpdateFlag[key]))
                    {

                        if (recordAttributes.Attributes.ContainsKey(META_DATA_REC_DESC))
                        {
                            recordAttributes.Description = recordAttributes.Attributes[META_DATA_REC_DESC];
                        }
                        else
                        {
                            recordAttributes.Description = recordAttributes.Id;
                        }

                        foreach (FieldAttributes fieldAttributes in recordAttributes.Fields)
                        {
                            if (string.IsNullOrEmpty(fieldAttributes.Description))
                            {
                                // override the description if the attribute is set to something
                                string description = (fieldAttributes.Attributes.ContainsKey(META_DATA_FLD_DESC) ? fieldAttributes.Attributes[META_DATA_FLD_DESC] : string.Empty);

                                if (!string.IsNullOrEmpty(description))
                                {
                                    fieldAttributes.Description = description;
                                }
                                else
                                {
                                    // set the description from the field name
                                    StringBuilder sb = new StringBuilder();
                                    char prevChar = '\0';
                                    foreach (char ch in fieldAttributes.Id)
                                    {
                                        if ((char.IsLower(prevChar)) && (char.IsUpper(ch)))
                                        {
                                            sb.Append(' ');
                                        }
                                        sb.Append(ch);
                                        prevChar = ch;
                                    }
                                    fieldAttributes.Description = sb.ToString();

                                }
                            }


                        }
                    }
                    _fieldUpdateFlag[key] = true;
                }
            }
        }

        public void UpdateFields(string importId, string recordId)
        {
        }


        #region IDisposable

        // DO NOT FORGET TO DISPOSE NON-MANAGED RESOURCES!!!
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        // DISPOSE
        protected virtual void Dispose(bool disposing)
        {
        }

        #endregion


    }
}
