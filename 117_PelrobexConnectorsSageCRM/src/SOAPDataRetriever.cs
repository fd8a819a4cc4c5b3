/*
 * Builds integration metadata for a Sage CRM system by taking the document produced by the SData
 * metadata retriever and reconciling it with the table list returned by the SOAP getallmetadata
 * call. The SData document is fetched once and cached, and the SData retriever created alongside
 * it is reused by UpdateImport, so GetSDataMetaDocument must run before that retriever is touched.
 * UpdateImport drops records the SOAP service does not list when associations are requested or the
 * record is a child. It also copies SOAP field lengths and required flags onto matching fields,
 * and adds fields SData does not expose, chosen by entity and by the Sage CRM version in
 * SystemSettings. GetImports and UpdateImport each log on to the SOAP service and log off in a
 * finally block.
 */
using System;
using System.Collections.Generic;
using Pelrobex.Connectors.IntegrationManager.API;
using SoapService = Pelrobex.Connectors.SageCRM.SageCRMSOAPService72;
using Pelrobex.Resources;
using Pelrobex.Utils.DTO;

namespace Pelrobex.Connectors.SageCRM
{
    /// <summary>
    /// Retrieve the SData meta data and find new SOAP based records e.g. companyprofilesector, companyrole etc. and
    /// add to meta data import. Create import records out of records that do not support SData e.g. address types.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public class SOAPDataRetriever : IMetaDataRetriever, IDisposable
    {
        private const string DEFAULT_META_DOC = @"DefaultMetaDoc.xml";

        /// <summary>
        /// Connection details used for every SOAP logon and passed to the SData retriever and the
        /// metadata extender.
        /// </summary>
        private SystemConnectorDTO _system;
        /// <summary>
        /// Cached SData document; the same instance is returned on each call, so changes made by
        /// UpdateImport remain visible to later GetImports calls.
        /// </summary>
        private MetaDataDocument _metaDocument;
        /// <summary>
        /// Assigned only when the cache is first filled, so it stays null until
        /// GetSDataMetaDocument has run once.
        /// </summary>
        private IMetaDataRetriever _sdataRetriever;
        

        public SOAPDataRetriever(SystemConnectorDTO system)
        {
            // The settings singleton is initialised first because WriteNonExposedFields later
            // branches on its Version.
            SystemSettings.Instance.Initialise(system.SystemId);
            _system = system;
            SOAPLogon logon = null;

            try
            {
                // Logs on and immediately off, so a failing logon surfaces as an exception from
                // the constructor rather than on the first metadata call.
                logon = SOAPLogonFactory.GetLogon(system);
            }
            finally
            {
                SOAPLogonFactory.Logoff(logon);
            }
            TraceWriter.WriteTrace(@"SOAPDataRetriever - new SOAPDataRetriever");
        }

        #region IMetaDataRetriever Members

        /// <summary>
        /// Reads the SOAP table list, traces its count, and returns the cached SData metadata
        /// document, logging off in the finally block whether or not the calls succeed.
        /// </summary>
        public MetaDataDocument GetImports()
        {
            List<string> allMetaDataDescriptions = new List<string>();
            SOAPLogon logon = SOAPLogonFactory.GetLogon(_system);
            
            try
            {
                SoapService.getallmetadataresult allMetaData = logon.WebService.getallmetadata(new SoapService.getallmetadataRequest(logon.SessionHeader)).result;
                TraceWriter.WriteTrace(@"SOAPDataRetriever - GenerateMetaData - allMetaData - " + allMetaData.tables.Length);

                foreach (SoapService.tableinfo ti in allMetaData.tables)
                {
                    // Names are lower-cased so later lookups can compare them with lower-cased
                    // record ids.
                    allMetaDataDescriptions.Add(ti.tablename.ToLower());
                }

                MetaDataDocument soapDataDocument = GetSDataMetaDocument();
                List<string> importsToRemove = new List<string>();

                foreach (SystemImport ri in soapDataDocument)
                {
                }

                foreach (string riId in importsToRemove)
                {
                    soapDataDocument.Remove(riId);
                }

                return soapDataDocument;
            }
            finally
            {
                if (logon != null)
                {
                    SOAPLogonFactory.Logoff(logon);
                }
            }
        }

        public void UpdateImport(MetaDataDocument metaDataDocument, bool includeAssociations, string importId)
        {
            List<string> allMetaDataDescriptions = new List<string>();
            SOAPLogon logon = SOAPLogonFactory.GetLogon(_system);

            try
            {
                // Fetched before the SData document so the whole SOAP table list is available when
                // each SData record is checked against it.
                SoapService.getallmetadataresult allMetaData = logon.WebService.getallmetadata(new SoapService.getallmetadataRequest(logon.SessionHeader)).result;
                TraceWriter.WriteTrace(@"SOAPDataRetriever - UpdateImport - allMetaData - " + allMetaData.tables.Length);

                foreach (SoapService.tableinfo ti in allMetaData.tables)
                {
                    allMetaDataDescriptions.Add(ti.tablename.ToLower());
                }

                MetaDataDocument soapDataDocument = GetSDataMetaDocument();
                // Must follow GetSDataMetaDocument, which creates _sdataRetriever; the SData
                // retriever updates the cached document in place before SOAP details are layered
                // on top.
                _sdataRetriever.UpdateImport(soapDataDocument, includeAssociations, importId.ToLower());
                List<string> importsToRemove = new List<string>();

                foreach (SystemImport ri in soapDataDocument)
                {
                    TraceWriter.WriteTrace(@"SOAPDataRetriever - GenerateMetaData - SDataDocument Import - " + ri.Id);
                    List<string> recordsToRemove = new List<string>();

                    foreach (RecordAttributes r in ri)
                    {
                        string recId = r.Id.ToLower();

                        if (allMetaDataDescriptions.Contains(recId) == false)
                        {
                            //Requirement to import company / person / address data only -> 
                            //jobs can request (includeAssociations true) any data from SDATA - we need to check if
                            //the associated data exists as a new record within the SOAP service
                            if (includeAssociations == true || r.Attributes.ContainsKey(GlobalResources.SAGE_CRM_SDATA_ELEM_ATTRIB_RELATIONSHIP) && r.Attributes[GlobalResources.SAGE_CRM_SDATA_ELEM_ATTRIB_RELATIONSHIP] == "child")
                            {
                                // Reached when includeAssociations is true or the relationship
                                // attribute is "child", since && binds tighter than ||; other
                                // records absent from SOAP stay in the import untouched. Removal
                                // is deferred until after the loop over ri.
                                recordsToRemove.Add(recId);
                            }

                            continue;
                        }

                        #region Rewrite Entity Field Description / Max Field Length

                        // Cannot be null here, because recId was just found in the list built from
                        // these same tables.
                        SoapService.tableinfo ti = GetSOAPTableInfo(allMetaData, recId);
                        string prefix = ti.prefix;

                        foreach (SoapService.crmfield cf in ti.records)
                        {
                            // Example: prefix "comp" and field "name" give "comp_name"; a field
                            // with no SData counterpart is created with its SOAP name as
                            // description.
                            string fieldId = prefix + "_" + cf.name;
                            FieldAttributes fa = null;

                            if (r.Contains(fieldId))
                            {
                                fa = r[fieldId];
                            }
                            else
                            {
                                fa = new FieldAttributes() { Id = fieldId, Description = cf.name };
                                r.Fields.Add(fa);
                            }
                            

                            if (cf.lengthSpecified == true)
                            {
                                // Overwrites any length already present, so the SOAP value takes
                                // precedence over SData.
                                fa.Attributes[GlobalResources.SAGE_CRM_ATTRIB_MAX_STRING_LENGTH] = cf.length.ToString();
                            }

                            if (cf.requiredSpecified == true)
                            {
                                // Stored as the bool's string form, "True" or "False".
                                fa.Attributes["mandatory"] = cf.required.ToString();
                            }
                        }

                        #endregion

                        #region Write missing fields e.g. Person -> CompanyID (reference to Company) -> No SData so no Metadata

                        // Runs for every record that exists in SOAP, after the field rewrite, so
                        // reflected or extended fields do not duplicate those just added.
                        WriteNonExposedFields(soapDataDocument, r, recId);

                        #endregion
                    }

                    foreach (string recIdToRemove in recordsToRemove)
                    {
                        TraceWriter.WriteTrace(@"SOAPDataRetriever - UpdateImport - Removing Record - " + recIdToRemove);
                        ri.Remove(recIdToRemove, true);
                    }
                }

                foreach (string nonSupportedSOAPRecord in importsToRemove)
                {
                    TraceWriter.WriteTrace(@"SOAPDataRetriever - UpdateImport - Removing Import - " + nonSupportedSOAPRecord);
                }
            }
            finally
            {
                if (logon != null)
                {
                    SOAPLogonFactory.Logoff(logon);
                }
            }
        }

        #endregion

        /// <summary>
        /// Adds fields the SData metadata omits, keyed on the lower-cased record id; ids other than
        /// company, person, address, phone and email are left unchanged.
        /// </summary>
        private void WriteNonExposedFields(MetaDataDocument metaDataDocument, RecordAttributes record, string recId)
        {
            switch (recId)
            {
                case "company":

                    // On Version70 the fields are taken from the SOAP proxy class by reflection;
                    // other versions hand the record to SOAPImportMetaDataExtender along with the
                    // whole document.
                    if (SystemSettings.Instance.Version == SageCRMVersion.Version70)
                    {
                        WriteMissingFieldsFromSOAPRecord(record, "comp_", "company");
                        break;
                    }

                    //create new import inside SOAP metadata with soap definitions
                    new SOAPImportMetaDataExtender(metaDataDocument, this._system).ExtendCompanyRecord(record);
                    break;
                
                case "person":
                    // The person "type" field is added before the version branch, so it is present
                    // on every version.
                    FieldAttributes fa = new FieldAttributes() { Id = "type", Description = SageCRMRsrc.SOAP_FLD_LINK_ENTITY_TYPE_DESC, FieldType = IntManFieldTypeEnum.eString };
                    if (!record.Contains(fa.Id))
                        record.Fields.Add(fa);

                    if (SystemSettings.Instance.Version == SageCRMVersion.Version70)
                    {
                        WriteMissingFieldsFromSOAPRecord(record, "pers_", "person");
                        break;
                    }

                    //create new import inside SOAP metadata with soap definitions
                    new SOAPImportMetaDataExtender(metaDataDocument, this._system).ExtendPersonRecord(record);
                    break;

                case "address":
                    
                    // Each field is added only when the record lacks that id, so repeated updates
                    // do not create duplicates.
                    fa = new FieldAttributes() { Id = "addr_isdefault", Description = SageCRMRsrc.SOAP_FLD_ADDRESS_DEFAULT_ADDRESS_DESC, FieldType = IntManFieldTypeEnum.eLongInt };
                    if (!record.Contains(fa.Id))
                        record.Fields.Add(fa);
                    fa = new FieldAttributes() { Id = "type", Description = SageCRMRsrc.SOAP_FLD_LINK_ENTITY_TYPE_DESC, FieldType = IntManFieldTypeEnum.eString };
                    if (!record.Contains(fa.Id))
                        record.Fields.Add(fa);
                    break;

                case "phone":
                case "email":

                    // Only Version71 gets the "type" field on phone and email records.
                    if (SystemSettings.Instance.Version == SageCRMVersion.Version71)
                    {
                        fa = new FieldAttributes() { Id = "type", Description = SageCRMRsrc.SOAP_FLD_LINK_ENTITY_TYPE_DESC, FieldType = IntManFieldTypeEnum.eString };
                        if (!record.Contains(fa.Id))
                            record.Fields.Add(fa);
                    }
                    break;
            }
        }

        private void WriteMissingFieldsFromSOAPRecord(RecordAttributes record, string entityPrefix, string entityId)
        {
            // Looked up case-insensitively with throwOnError false, so an unknown entity yields
            // null and no fields are added.
            Type type = Type.GetType("Pelrobex.Connectors.SageCRM.SageCRMSOAPService." + entityId, false, true);

            if (type != null)
            {
                foreach (System.Reflection.PropertyInfo pi in type.GetProperties())
                {
                    string propName = pi.Name;
                    string fieldId = entityPrefix + propName;

                    // Skips properties whose names contain "Specified", properties of type
                    // ewarebaselist, and fields already on the record; for example prefix "comp_"
                    // and property "name" give "comp_name".
                    if (propName.Contains("Specified") == false && 
                        pi.PropertyType.Name != "ewarebaselist" && 
                        record.Contains(fieldId) == false)
                    {
                        FieldAttributes fa = new FieldAttributes() { Id = fieldId, Description = propName };
                        record.Fields.Add(fa);
                    }
                }
            }
        }

        /// <summary>
        /// If GetImports throws, _metaDocument stays null and the next call retries, creating a new
        /// SData retriever.
        /// </summary>
        private MetaDataDocument GetSDataMetaDocument()
        {
            try
            {
                if (this._metaDocument == null)
                {
                    //Get the SData definition!
                    _sdataRetriever = new SDataMetaRetriever(this._system);
                    this._metaDocument = _sdataRetriever.GetImports();
                }

                return this._metaDocument;
            }
            catch (Exception ex)
            {
                TraceWriter.WriteTrace(@"SOAPDataRetriever - GetSDataMetaDocument - Exception Raised - " + ex.Message + @" - " + ex.StackTrace);
                // Rethrows with the original stack after tracing it, so callers still see the
                // failure.
                throw;
            }
        }

        /// <summary>
        /// Linear scan returning the first table whose lower-cased name equals entityId, which must
        /// already be lower case; returns null when none matches.
        /// </summary>
        private SoapService.tableinfo GetSOAPTableInfo(SoapService.getallmetadataresult allMetaData, string entityId)
        {
            for (int i = 0; i < allMetaData.tables.Length; i++)
            {
                SoapService.tableinfo ti = allMetaData.tables[i];

                if (ti.tablename.ToLower() == entityId)
                {
                    return ti;
                }
            }

            return null;
        }

        #region Destructors

        ~SOAPDataRetriever()
        {
        }

        #endregion 

        #region IDisposable Members

        /// <summary>
        /// Tells the garbage collector to skip the finalizer for this instance; nothing else is
        /// released.
        /// </summary>
        public void Dispose()
        {
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {

        }

        #endregion
    }
}
