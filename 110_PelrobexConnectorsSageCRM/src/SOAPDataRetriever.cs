/*
 * Builds CRM import metadata by combining the SData schema with the table list from the SOAP web
 * service. The constructor initialises SystemSettings for the system and makes a logon and logoff
 * round trip. GetImports and UpdateImport each log on, call getallmetadata, collect the lowercased
 * table names and take the SData document that GetSDataMetaDocument caches; that call must come
 * first, because it also creates _sdataRetriever. UpdateImport lets SDataMetaRetriever build the
 * record tree, then drops some records that lack a SOAP table and adds SOAP field lengths,
 * required flags and extra per-entity fields. Each logon is released in a finally block.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.InteropServices;
using Pelrobex.Utils.Collections;
using Pelrobex.Resources;
using Pelrobex.Connectors.SageCRM.SageCRMSOAPService72;

namespace Pelrobex.Connectors.SageCRM
{
    /// <summary>
    /// Class to retrieve meta data from a Sage CRM 5.5 system 
    /// </summary>
    [ComVisible(false)]
    public class SOAPDataRetriever : IMetaDataRetriever, IDisposable
    {
        private const string DEFAULT_META_DOC = "DefaultMetaDoc.xml";

        private Pelrobex.Utils.DTO.SystemConnectorDTO _system;
        /// <summary>
        /// Built once from SData and then reused and changed in place by later UpdateImport calls.
        /// </summary>
        private MetaDataDocument _metaDocument;
        /// <summary>
        /// Created only inside GetSDataMetaDocument, together with the cached document.
        /// </summary>
        private IMetaDataRetriever _sdataRetriever;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="system">The Sage CRM system data</param>
        public SOAPDataRetriever(Pelrobex.Utils.DTO.SystemConnectorDTO system)
        {
            // Set ssl security as http://{0}/sdata/{1}j is https
            System.Net.ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls | System.Net.SecurityProtocolType.Tls11 | System.Net.SecurityProtocolType.Tls12;

            // Version, read later by WriteNonExposedFields, depends on this initialisation.
            SystemSettings.Instance.Initialise(system.SystemId);
            _system = system;

            SOAPLogon logon = null;
            try
            {
                // The round trip checks the connection: an exception from GetLogon leaves the
                // constructor, after the finally passes the logon value obtained so far to Logoff.
                logon = SOAPLogonFactory.GetLogon(system);
            }
            finally
            {
                SOAPLogonFactory.Logoff(logon);
            }

            TraceWriter.WriteTrace("SOAPDataRetriever - new SOAPDataRetriever");
        }

        /// <summary>
        /// Returns the imports from the Sage CRM system
        /// </summary>
        /// <returns>A collection of SystemImport objects</returns>
        public MetaDataDocument GetImports()
        {
            List<string> includedTypes = new List<string>();

            SOAPLogon logon = SOAPLogonFactory.GetLogon(_system);

            try
            {
                getallmetadataresult allMetaData = logon.WebService.getallmetadata(new getallmetadataRequest(logon.SessionHeader)).result;
                TraceWriter.WriteTrace("SOAPDataRetriever - GenerateMetaData - allMetaData - " + allMetaData.tables.Length);

                foreach (tableinfo table in allMetaData.tables)
                {
                    // Lowercased so they match the lowercased record ids compared against them
                    // later.
                    includedTypes.Add(table.tablename.ToLower());
                }

                // Returns the cached document, so every call hands back the same instance.
                MetaDataDocument metaDataDocument = GetSDataMetaDocument();

                List<string> unUsedImports = new List<string>();

                foreach (SystemImport import in metaDataDocument)
                {
                }

                foreach (string systemImportId in unUsedImports)
                {
                    metaDataDocument.Remove(systemImportId);
                }

                return metaDataDocument;
            }
            finally
            {
                if (logon != null)
                    SOAPLogonFactory.Logoff(logon);
            }
        }

        public void UpdateImport(MetaDataDocument metaDataDocument, bool includeAssociations, string importId)
        {
            List<string> includedTypes = new List<string>();

            SOAPLogon logon = SOAPLogonFactory.GetLogon(_system);

            try
            {
                getallmetadataresult allMetaData = logon.WebService.getallmetadata(new getallmetadataRequest(logon.SessionHeader)).result;
                TraceWriter.WriteTrace("SOAPDataRetriever - UpdateImport - allMetaData - " + allMetaData.tables.Length);

                foreach (tableinfo table in allMetaData.tables)
                {
                    includedTypes.Add(table.tablename.ToLower());
                }

                MetaDataDocument sdataDocument = GetSDataMetaDocument();
                // Lowercased because SDataMetaRetriever matches type names exactly; the record
                // tree is built into the cached document.
                _sdataRetriever.UpdateImport(sdataDocument, includeAssociations, importId.ToLower());

                List<string> unUsedImports = new List<string>();

                // Walks every import in the cached document, so records added by earlier calls are
                // processed again.
                foreach (SystemImport import in sdataDocument)
                {
                    TraceWriter.WriteTrace("SOAPDataRetriever - GenerateMetaData - SDataDocument Import - " + import.Id);
                    List<string> unUsedRecords = new List<string>();

                    foreach (RecordAttributes record in import)
                    {
                        string systemRecordId = record.Id.ToLower();
                        if (!includedTypes.Contains(systemRecordId))
                        {
                            // A record without a SOAP table is removed when includeAssociations is
                            // true, or when its relationship is "child". Example: with
                            // includeAssociations false, an association record lacking a table
                            // stays, while a child record lacking one is removed.
                            if (includeAssociations || (record.Attributes.ContainsKey(GlobalResources.SAGE_CRM_SDATA_ELEM_ATTRIB_RELATIONSHIP) && record.Attributes[GlobalResources.SAGE_CRM_SDATA_ELEM_ATTRIB_RELATIONSHIP] == "child"))
                            {
                                //record maps onto an SData object that has no underlying SOAP implementation remove it unless it is an association
                                unUsedRecords.Add(systemRecordId);
                            }
                        }
                        else
                        {
                            // Found through the same lowercased name that passed the includedTypes
                            // check, so a table is returned here.
                            tableinfo soapTable = GetSOAPTableInfo(allMetaData, systemRecordId);
                            string tablePrefix = soapTable.prefix;
                            foreach (crmfield field in soapTable.records)
                            {
                                // SOAP fields are named by table prefix and field name: prefix
                                // "pfx" and field "code" give "pfx_code".
                                string fieldId = tablePrefix + "_" + field.name;

                                FieldAttributes fieldAttributes = null;

                                // An existing SData field is reused, so its type and description
                                // survive; a new field gets a "(id) name" description.
                                if (record.Contains(fieldId))
                                {
                                    fieldAttributes = record[fieldId];
                                }
                                else
                                {
                                    fieldAttributes = new FieldAttributes();
                                    fieldAttributes.Id = fieldId;
                                    fieldAttributes.Description = "(" + fieldId + ") " + field.name;
                                    record.Fields.Add(fieldAttributes);
                                }

                                if (field.lengthSpecified)
                                {
                                    // The indexer overwrites earlier values, so running
                                    // UpdateImport again on the cached document is harmless here.
                                    fieldAttributes.Attributes[GlobalResources.SAGE_CRM_ATTRIB_MAX_STRING_LENGTH] = field.length.ToString();
                                }

                                if (field.requiredSpecified)
                                {
                                    fieldAttributes.Attributes["mandatory"] = field.required.ToString();
                                }

                            }

                            WriteNonExposedFields(sdataDocument, record, systemRecordId);

                        }
                    }

                    // Removal waits until after enumeration, because removing from the import
                    // inside its own foreach would break the enumerator.
                    foreach (string systemRecordId in unUsedRecords)
                    {
                        TraceWriter.WriteTrace("SOAPDataRetriever - UpdateImport - Removing Record - " + systemRecordId);
                        import.Remove(systemRecordId, true);
                    }
                }

                foreach (string systemImportId in unUsedImports)
                {
                    TraceWriter.WriteTrace("SOAPDataRetriever - UpdateImport - Removing Import - " + systemImportId);
                }
            }
            finally
            {
                if (logon != null)
                    SOAPLogonFactory.Logoff(logon);
            }
        }

        /// <summary>
        /// Adds fields that the SOAP table list lacks, keyed by lowercased entity id; every add is
        /// skipped when a field with that id already exists.
        /// </summary>
        private void WriteNonExposedFields(MetaDataDocument metaDataDocument, RecordAttributes record, string recId)
        {
            FieldAttributes attributes;
            switch (recId)
            {
                case "company" :
                case "person":
                    if (recId == "company")
                    {
                        // Version 7.0 fills company fields by reflection over the SOAP proxy
                        // class, and every other version uses the metadata extender.
                        if (SystemSettings.Instance.Version == SageCRMVersion.Version70)
                        {
                            WriteMissingFieldsFromSOAPRecord(record, "comp_", "company");
                        }
                        else
                        {
                            SOAPImportMetaDataExtender extender = new SOAPImportMetaDataExtender(metaDataDocument, _system);
                            extender.ExtendCompanyRecord(record);
                        }
                    }

                    if (recId == "person")
                    {
                        // This "type" field is added only when the record does not have one yet.
                        attributes = new FieldAttributes(); 
                        attributes.Id = "type";
                        attributes.Description = SageCRMRsrc.SOAP_FLD_LINK_ENTITY_TYPE_DESC;
                        attributes.FieldType = IntManFieldTypeEnum.ERPText;
                        if (!record.Contains(attributes.Id))
                            record.Fields.Add(attributes);

                        if (SystemSettings.Instance.Version == SageCRMVersion.Version70)
                        {
                            WriteMissingFieldsFromSOAPRecord(record, "pers_", "person");
                        }
                        else
                        {
                            SOAPImportMetaDataExtender extender = new SOAPImportMetaDataExtender(metaDataDocument, _system);
                            extender.ExtendPersonRecord(record);
                        }
                    }
                    break;

                case "address" :
                    attributes = new FieldAttributes();
                    attributes.Id = "addr_isdefault";
                    attributes.Description = SageCRMRsrc.SOAP_FLD_ADDRESS_DEFAULT_ADDRESS_DESC;
                    attributes.FieldType = IntManFieldTypeEnum.ERPInteger;
                    if (!record.Contains(attributes.Id))
                        record.Fields.Add(attributes);

                    attributes = new FieldAttributes();
                    attributes.Id = "type";
                    attributes.Description = SageCRMRsrc.SOAP_FLD_LINK_ENTITY_TYPE_DESC;
                    attributes.FieldType = IntManFieldTypeEnum.ERPText;
                    if (!record.Contains(attributes.Id))
                        record.Fields.Add(attributes);
                    break;

                case "phone" :
                case "email" :
                    // Phone and email get the link "type" field only on version 7.1.
                    if (SystemSettings.Instance.Version == SageCRMVersion.Version71)
                    {
                        attributes = new FieldAttributes();
                        attributes.Id = "type";
                        attributes.Description = SageCRMRsrc.SOAP_FLD_LINK_ENTITY_TYPE_DESC;
                        attributes.FieldType = IntManFieldTypeEnum.ERPText;
                        if (!record.Contains(attributes.Id))
                            record.Fields.Add(attributes);
                    }
                    break;
            }
        }

        private void WriteMissingFieldsFromSOAPRecord(RecordAttributes record, string entityPrefix, string entityId)
        {
            // Without an assembly name, Type.GetType searches the calling assembly and mscorlib;
            // the lookup ignores case, and a missing type returns null, so nothing is added.
            Type type = Type.GetType("Pelrobex.Connectors.SageCRM.SageCRMSOAPService." + entityId, false, true);
            if (type != null)
            {
                PropertyInfo[] properties = type.GetProperties();
                foreach (PropertyInfo property in properties)
                {
                    string propertyName = property.Name;

                    // Skips the "Specified" flag properties and properties of type ewarebaselist;
                    // the property "name" with prefix "comp_" becomes the field "comp_name".
                    if (!propertyName.Contains("Specified") && property.PropertyType.Name != "ewarebaselist")
                    {
                        string fieldId = entityPrefix + propertyName;
                        if (!record.Contains(fieldId))
                        {
                            FieldAttributes attributes = new FieldAttributes();
                            attributes.Id = fieldId;
                            attributes.Description = propertyName;
                            record.Fields.Add(attributes);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Linear search on the lowercased table name; returns null when no table matches.
        /// </summary>
        private tableinfo GetSOAPTableInfo(getallmetadataresult allMetaData, string entityId)
        {
            for (int i = 0; i < allMetaData.tables.Length; i++)
            {
                tableinfo table = allMetaData.tables[i];
                if (table.tablename.ToLower() == entityId)
                {
                    return table;
                }
            }
            return null;
        }

        #region IMetaDataRetriever Members

        private MetaDataDocument GetSDataMetaDocument()
        {
            try
            {
                // If GetImports throws, the cache stays null, so the next call builds a new SData
                // retriever and tries again.
                if (_metaDocument == null)
                {
                    _sdataRetriever = new SDataMetaRetriever(_system);
                    _metaDocument = _sdataRetriever.GetImports();
                }

                return _metaDocument;
            }
            catch (Exception ex)
            {
                // The exception is traced with its message and stack and then rethrown unchanged.
                TraceWriter.WriteTrace("SOAPDataRetriever - GetSDataMetaDocument - Exception Raised - " + ex.Message + " - " + ex.StackTrace);
                throw;
            }
        }

        #endregion

        #region IDisposable Members

        /// <summary>
        /// Destructor
        /// </summary>
        ~SOAPDataRetriever()
        {
        }

        /// <summary>
        /// Performs application-defined tasks associated with
        /// freeing, releasing, or resetting unmanaged resources.
        /// </summary>
        public void Dispose()
        {
            // Suppressing finalization spares the object a finalizer pass, since Dispose has
            // already run.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Dispose(bool disposing) executes in two distinct scenarios.
        /// If disposing equals true, the method has been called directly
        /// or indirectly by a user's code. Managed and unmanaged resources
        /// can be disposed.
        /// If disposing equals false, the method has been called by the
        /// runtime from inside the finalizer and you should not reference
        /// other objects. Only unmanaged resources can be disposed.
        /// </summary>
        /// <param name="disposing">The component is being disposed if true</param>
        protected virtual void Dispose(bool disposing)
        {
        }

        #endregion
    }
}
