/*
 * Prepares Sage CRM SOAP records around an import and writes the linked records that the web
 * service will not accept nested inside a parent. SetFieldsToRecord fills defaults and foreign
 * keys on a record before it is sent, based on its transaction id. OnInsertUpdate runs per saved
 * entity and, on versions other than 7.0, creates or updates phone, email, address and person
 * records plus their link rows through separate insert and update calls. OnRecordGroupFinish
 * handles a finished group of child records: it removes duplicate phones, renames the nested
 * person field and sets the parent's primary address. Two per-instance caches are kept for the
 * whole life of the object: Custom_Tables ids by entity name, and transaction field ids by prefix.
 * Most link decisions are made by looking for an existing row with the same type and parent id,
 * updating it if one is found and inserting otherwise.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Pelrobex.Log;
using Pelrobex.Utils;
using Pelrobex.Data.Transform;
using Pelrobex.Resources;

using Pelrobex.Connectors.SageCRM.SageCRMSOAPService72;

namespace Pelrobex.Connectors.SageCRM
{
    /// <summary>
    /// Summary description for CompanyImportExtender.
    /// </summary>
    internal class CompanyImportExtender : ISOAPImportExtender
    {
        /// <summary>
        /// Name of the type column. It is used for phone, email, address and person link rows and
        /// link tables alike, not only for phones.
        /// </summary>
        private const string FIELD_PHONE_TYPE = "type";
        
        /// <summary>
        /// Supplies the lists of phone, email and address type prefixes for an entity, which
        /// OnInsertUpdate iterates over.
        /// </summary>
        private readonly SOAPImportMetaDataExtender _metaExtender;
        private readonly Utils.DTO.SystemConnectorDTO _system;
        private readonly SessionHeader _sessionHeader;
        private readonly string _userId;
        private readonly WebServiceSoapPort _webservice;

        /// <summary>
        /// Maps a field-id prefix to the definition field ids that start with it. The list for a
        /// prefix is built from whichever transaction first asks for it and is then returned
        /// unchanged for every later call.
        /// </summary>
        private readonly Dictionary<string, List<string>> _cachedLinkedFields = 
            new Dictionary<string, List<string>>();
        /// <summary>
        /// Maps an entity name to its Custom_Tables bord_tableid. It is created on the first
        /// GetTableId call and never cleared.
        /// </summary>
        private Dictionary<string, int> _tableIdCache;
        /// <summary>
        /// Parallel to phoneTypes by index: "phone" pairs with "Business" and "fax" with "Fax".
        /// CreatePhoneRecordsFromCompanyRecord relies on both arrays having the same length and
        /// order.
        /// </summary>
        private readonly string[] phoneTypePfx = { "phone", "fax" };
        private readonly string[] phoneTypes = { "Business", "Fax" };


        /// <summary>
        /// The session header and web service stored here are used by the inline link-record paths.
        /// SetPrimaryAddress instead uses the session and service passed to OnRecordGroupFinish.
        /// </summary>
        public CompanyImportExtender(Utils.DTO.SystemConnectorDTO system, WebServiceSoapPort webservice, SessionHeader sessionHeader, string userId)
        {
            _system = system;
            _webservice = webservice;
            _sessionHeader = sessionHeader;
            _userId = userId;

            _metaExtender = new SOAPImportMetaDataExtender(_system);
        }



        #region ISOAPImportExtender Members

        /// <summary>
        /// Dispatches on transaction.TransactionId; ids not listed leave the record untouched.
        /// isRecordInsert is passed by reference, but only the phone path can change it, through
        /// SetLinkedFields, which turns an insert into an update when a matching link row already
        /// exists.
        /// </summary>
        public void SetFieldsToRecord(ref bool isRecordInsert, SageCRMSOAPService72.crmrecord parentRecord, Data.Transform.Transaction parentTransaction, SageCRMSOAPService72.crmrecord record, Data.Transform.Transaction transaction)
        {
            switch (transaction.TransactionId)
            {
                case "company":
                    // On 7.0 only, the flat comp_ phone, fax and address fields become nested
                    // phone and address child records. On other versions these records are created
                    // afterwards in OnInsertUpdate.
                    if (SystemSettings.Instance.Version == SageCRMVersion.Version70)
                    {
                        CreatePhoneRecordsFromCompanyRecord(record, transaction);
                        CreateAddressRecordFromCompanyRecord(record, transaction);
                    }
                    break;

                case "quoteitems":
                    // Both detail handlers share one method; the prefix selects quit_ or orit_
                    // column names.
                    SetOrdQuotDetailFields(record, transaction, "quit_");
                    break;

                case "orderitems":
                    SetOrdQuotDetailFields(record, transaction, "orit_");
                    break;

                case "quotes":
                    SetOrdQuotHeaderFields(record, transaction, "quot_");
                    break;

                case "orders":
                    SetOrdQuotHeaderFields(record, transaction, "orde_");
                    break;

                case "notes":
                    SetNoteFields(record, transaction, parentRecord, parentTransaction);
                    break;

                case "communication":
                    SetCommunicationFields(record, transaction, parentRecord, parentTransaction);
                    break;

                case "opportunity":
                    SetOpportunityFields(ref isRecordInsert, record, transaction, parentRecord, parentTransaction);
                    break;

                case "phone":
                    SetPhoneFields(ref isRecordInsert, record, transaction, parentRecord, parentTransaction);
                    break;

                case "cases":
                    SetCaseFields(ref isRecordInsert, record, transaction, parentRecord, parentTransaction);
                    break;

                case "solutions":
                    SetSolutionFields(ref isRecordInsert, record, transaction, parentRecord, parentTransaction);
                    break;
            }
        }

        /// <summary>
        /// Keeps only the last nested phone record for each type value and drops earlier ones. For
        /// example, types [Business, Fax, Business] leave [Fax, Business]. Records without a type
        /// field are always kept, and a null type counts as an empty string, so several null-typed
        /// records collapse to the last one.
        /// </summary>
        private void DeleteDuplicatePhoneRecords(crmrecord parent, string entityId)
        {
            recordfield recordfield = SOAPTransactionHelper.FieldByName(parent, "phone");
            if (recordfield != null)
            {
                // Maps each type value to the index of the latest record seen with that type.
                Dictionary<string, int> numbers = new Dictionary<string, int>();
                bool duplicateFound = false;
                crmrecord[] records = recordfield.records;
                for (int index = 0; index < records.Length; index++)
                {
                    recordfield item = SOAPTransactionHelper.FieldByName(records[index], FIELD_PHONE_TYPE);
                    if (item != null)
                    {
                        string key = item.value != null ? item.value : string.Empty;
                        if (numbers.ContainsKey(key))
                        {
                            duplicateFound = true;
                            // Marks the earlier record for removal. The array is the one held by
                            // the nested field, so the nulls stay only until the compaction below
                            // replaces it.
                            records[numbers[key]] = null;
                        }
                        numbers[key] = index;
                    }
                }
                // The array is rebuilt only when something was removed, and the surviving records
                // keep their original order.
                if (duplicateFound)
                {
                    List<crmrecord> replacementRecords = new List<crmrecord>();
                    for (int index = 0; index < records.Length; index++)
                    {
                        if (records[index] != null)
                        {
                            replacementRecords.Add(records[index]);
                        }
                    }
                    recordfield.records = replacementRecords.ToArray();
                }                
            }
        }

        /// <summary>
        /// For each prefix in phoneTypePfx, copies every set transaction field named comp_ plus the
        /// prefix plus a PHONE_FIELDS entry into a field named by that entry alone. The result
        /// becomes one nested phone record.
        /// </summary>
        private void CreatePhoneRecordsFromCompanyRecord(SageCRMSOAPService72.crmrecord record, Data.Transform.Transaction transaction)
        {
            List<crmrecord> phoneRecords = new List<crmrecord>();

            for (int phoneType = 0; phoneType < phoneTypePfx.Length; phoneType++)
            {
                List<recordfield> recordFields = new List<recordfield>();
                for (int fieldNo = 0; fieldNo < SageCRMConstants.PHONE_FIELDS.Length; fieldNo++)
                {
                    string fldWithPfx = "comp_" + phoneTypePfx[phoneType] + SageCRMConstants.PHONE_FIELDS[fieldNo];
                    if (transaction.HasField(fldWithPfx) && transaction.IsFieldSet(fldWithPfx))
                    {
                        recordfield rf = SOAPTransactionHelper.CreateField(SageCRMConstants.PHONE_FIELDS[fieldNo],
                            IntManFieldTypeEnum.eString, transaction.GetValue(fldWithPfx), 0);
                        recordFields.Add(rf);
                        // The type field is appended right after the first set value, so each
                        // phone record gets it exactly once, and only when at least one value was
                        // set.
                        if (recordFields.Count == 1)
                        {
                            recordFields.Add(SOAPTransactionHelper.CreateField(FIELD_PHONE_TYPE,
                                IntManFieldTypeEnum.eString, phoneTypes[phoneType], 0));
                        }
                    }
                }

                // Only non-null records from CreateRecord are collected. AddNestedRecord is still
                // called with whatever the list holds, including nothing.
                crmrecord crmRecord = SOAPTransactionHelper.CreateRecord("phone", recordFields);
                if (crmRecord != null)
                {
                    phoneRecords.Add(crmRecord);
                }
            }

            SOAPTransactionHelper.AddNestedRecord(record, "phone", phoneRecords);
        }

        /// <summary>
        /// Builds at most one nested address record from the set comp_ plus ADDRESS_FIELDS entries,
        /// with each field named by the entry without the comp_ prefix. The record is nested only
        /// when CreateRecord returns one.
        /// </summary>
        private void CreateAddressRecordFromCompanyRecord(SageCRMSOAPService72.crmrecord record, Data.Transform.Transaction transaction)
        {
            List<crmrecord> addressRecords = new List<crmrecord>();
            List<recordfield> recordFields = new List<recordfield>();
            for (int fieldNo = 0; fieldNo < SageCRMConstants.ADDRESS_FIELDS.Length; fieldNo++)
            {
                string fldWithPfx = "comp_" + SageCRMConstants.ADDRESS_FIELDS[fieldNo];
                if (transaction.HasField(fldWithPfx) && transaction.IsFieldSet(fldWithPfx))
                {
                    recordfield rf = SOAPTransactionHelper.CreateField(SageCRMConstants.ADDRESS_FIELDS[fieldNo],
                        IntManFieldTypeEnum.eString, transaction.GetValue(fldWithPfx), 0);
                    recordFields.Add(rf);
                }
            }

            crmrecord crmRecord = SOAPTransactionHelper.CreateRecord("address", recordFields);
            if (crmRecord != null)
            {
                addressRecords.Add(crmRecord);
                SOAPTransactionHelper.AddNestedRecord(record, "address", addressRecords);
            }
        }

        /// <summary>
        /// Dispatches on entityId after a record is written. For a company the order is phone
        /// links, email links, addresses, then the inline person, which in turn writes the person's
        /// own phones, emails and addresses. A person gets phones, emails and addresses. Phone and
        /// email records get a link row to their parent, and solutions get a solutionlink to their
        /// case.
        /// </summary>
        public void OnInsertUpdate(bool isRecordInsert, SageCRMSOAPService72.crmrecord parent, Data.Transform.Transaction parentTransaction, SageCRMSOAPService72.crmrecord record, Data.Transform.Transaction transaction, string entityId, SageCRMSOAPService72.SessionHeader sessionHeader, SageCRMSOAPService72.WebServiceSoapPort webservice)
        {
            switch (entityId)
            {
                case "company":

                    // The phone and email paths share one method. The four trailing strings pick
                    // the entity, the link table, the id column and the link table prefix.
                    InsertInlineLinkRecord(isRecordInsert, parent, record, transaction,
                        "comp_", _metaExtender.GetPhoneTypes("company"),
                        "phone", "phonelink", "phoneid", "plink_");

                    InsertInlineLinkRecord(isRecordInsert, parent, record, transaction,
                        "comp_",  _metaExtender.GetEmailTypes("company"),
                        "email", "emaillink", "emailid", "elink_");

                    InsertInlineAddressRecords(isRecordInsert,  _metaExtender.GetAddressTypes("company"),
                        record, transaction);

                    InsertInlinePersonRecord(isRecordInsert, parent, parentTransaction, record, transaction);

                    break;
                case "person":

                    InsertInlineLinkRecord(isRecordInsert, parent, record, transaction,
                        "pers_", _metaExtender.GetPhoneTypes("person"),
                        "phone", "phonelink", "phoneid", "plink_");

                    InsertInlineLinkRecord(isRecordInsert, parent, record, transaction,
                        "pers_", _metaExtender.GetEmailTypes("person"),
                        "email", "emaillink", "emailid", "elink_");

                    InsertInlineAddressRecords(isRecordInsert, _metaExtender.GetAddressTypes("person"),
                        record, transaction);

                    break;

                case "phone":
                    // Writes the link row only on 7.1 inserts; see InsertLinkRecord.
                    InsertLinkRecord(isRecordInsert, parent, parentTransaction, record, entityId, "phonelink", "phoneid");
                    break;

                case "email":
                    InsertLinkRecord(isRecordInsert, parent, parentTransaction, record, entityId, "emaillink", "emailid");
                    break;

                case "solutions":
                    InsertLinkedRecordForCase(isRecordInsert, parent, parentTransaction, record, transaction);
                    break;
            }
        }

        /// <summary>
        /// Runs once a group of child records for a parent is finished. Only the phone, person and
        /// address groups are handled.
        /// </summary>
        public void OnRecordGroupFinish(bool isRecordInsert, SageCRMSOAPService72.crmrecord parent, string entityId, List<SageCRMSOAPService72.crmrecord> childRecords, SageCRMSOAPService72.SessionHeader sessionHeader, SageCRMSOAPService72.WebServiceSoapPort webservice)
        {
            switch (entityId)
            {
                case "phone":
                    DeleteDuplicatePhoneRecords(parent, entityId);
                    break;

                case "person":
                    RenamePersonField(parent, entityId);
                    // The parent's nested person field is renamed before SetPrimaryAddress reads
                    // the child records and sends its update.
                    SetPrimaryAddress(parent, entityId, childRecords, sessionHeader, webservice);
                    break;

                // Decides whether to set the primary address. For a company parent it is set only
                // on update, since isRecordInsert true makes isPrimary true and skips both
                // branches. For a person parent it is always set. For any other parent it is never
                // set.
                case "address":
                    bool isPrimary = true;
                    if (parent.entityname == "company")
                    {
                        isPrimary = isRecordInsert;
                    }
                    if (!isPrimary)
                    {
                        SetPrimaryAddress(parent, entityId, childRecords, sessionHeader, webservice);
                    }
                    else if (parent.entityname == "person")
                    {
                        SetPrimaryAddress(parent, entityId, childRecords, sessionHeader, webservice);
                    };
                    break;

            }
        }

        /// <summary>
        /// Renames the parent's nested "person" field to "people". The parent is expected to carry
        /// that field, because the result is used without a null check.
        /// </summary>
        private void RenamePersonField(crmrecord parent, string entityId)
        {
            recordfield recordfield = SOAPTransactionHelper.FieldByName(parent, "person");
            recordfield.name = "people";
        }

        /// <summary>
        /// Acts only when the first child is an address and the parent has nested records. The
        /// first child whose addr_isdefault field (after CRMFieldName) equals "Y" supplies its
        /// addressid as the parent's PrimaryAddressId. The parent is then updated through the web
        /// service at once and the search stops, so at most one update is sent.
        /// </summary>
        private void SetPrimaryAddress(crmrecord parent, string entityId, List<crmrecord> childRecords, SageCRMSOAPService72.SessionHeader sessionHeader, SageCRMSOAPService72.WebServiceSoapPort webservice)
        {
            if (childRecords != null && childRecords.Count > 0 &&
                childRecords[0].entityname == "address" && parent.records.Length > 0)
            {
                //need to find out if any of the records has isdefault set to Y
                foreach (crmrecord childRecord in childRecords)
                {
                    recordfield rfield = SOAPTransactionHelper.FieldByName(childRecord, SOAPTransactionHelper.CRMFieldName("addr_isdefault"));
                    if (rfield != null && rfield.value == "Y")
                    {
                        //need to set the PrimaryAddressId of parent to this one
                        int newPrimaryAddressId = Converter.ConvertTo<int>(SOAPTransactionHelper.FieldByName(childRecord, "addressid").value);
                        SOAPTransactionHelper.SetValueToField(parent, "PrimaryAddressId",
                        newPrimaryAddressId, IntManFieldTypeEnum.eLongInt, 0);
                        SOAPTransactionHelper.UpdateSageCRMRecord(sessionHeader, webservice, parent.entityname,
                            parent);
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Zero decimal defaults for the discount and tax columns, set through
        /// SetDefaultValueToField with the prefix giving quit_ or orit_ names.
        /// </summary>
        private void SetOrdQuotDetailFields(SageCRMSOAPService72.crmrecord record, Data.Transform.Transaction transaction, string entityPrefix)
        {
            // set defaults
            SOAPTransactionHelper.SetDefaultValueToField(record, entityPrefix + "discount", 0m, IntManFieldTypeEnum.eDecimal, 0);
            SOAPTransactionHelper.SetDefaultValueToField(record, entityPrefix + "discountsum", 0m, IntManFieldTypeEnum.eDecimal, 0);
            SOAPTransactionHelper.SetDefaultValueToField(record, entityPrefix + "tax", 0m, IntManFieldTypeEnum.eDecimal, 0);
            SOAPTransactionHelper.SetDefaultValueToField(record, entityPrefix + "taxrate", 0m, IntManFieldTypeEnum.eDecimal, 0);
            SOAPTransactionHelper.SetDefaultValueToField(record, entityPrefix + "discountrate", 0m, IntManFieldTypeEnum.eDecimal, 0);

            // only insert 'i' if we're inserting
            if (!SOAPTransactionHelper.IsIdValueValid(transaction.GetValueNullReturn(
                SOAPTransactionHelper.GetIdField(transaction, true))))
            {
                SOAPTransactionHelper.SetDefaultValueToField(record, entityPrefix + "linetype", "i", IntManFieldTypeEnum.eString, 40);
                SOAPTransactionHelper.SetValueToField(record, entityPrefix + "linetype",
                    SOAPTransactionHelper.FieldByName(record, "linetype").value.ToLower(),
                    IntManFieldTypeEnum.eString, 40);
            }
        }

        /// <summary>
        /// Header defaults for quotes and orders: discountpc is 0 and discounttype is "PC", with
        /// the prefix giving quot_ or orde_ names.
        /// </summary>
        private void SetOrdQuotHeaderFields(SageCRMSOAPService72.crmrecord record, Data.Transform.Transaction transaction,
            string entityPrefix)
        {
            // set defaults
            SOAPTransactionHelper.SetDefaultValueToField(record, entityPrefix + "discountpc", 0m,
                IntManFieldTypeEnum.eDecimal, 0);
            SOAPTransactionHelper.SetDefaultValueToField(record, entityPrefix + "discounttype", "PC",
                IntManFieldTypeEnum.eString, 40);
        }
        
        /// <summary>
        /// Links a note to its parent. note_foreigntableid gets the parent's Custom_Tables id and
        /// note_foreignid gets the value of the parent's id field. Each is filled only when it
        /// lacks a valid id and a parent record exists; with no parent the note is left as it is.
        /// </summary>
        private void SetNoteFields(SageCRMSOAPService72.crmrecord record, Data.Transform.Transaction transaction, SageCRMSOAPService72.crmrecord parentRecord, Data.Transform.Transaction parentTransaction)
        {
            // Set foreigntableid
            recordfield foreigntableid = SOAPTransactionHelper.FieldByName(record, "note_foreigntableid");
            if ((foreigntableid == null || !SOAPTransactionHelper.IsIdValueValid(foreigntableid.value)) && parentRecord != null)
            {
                int tableId = GetTableId(parentRecord);
                SOAPTransactionHelper.SetValueToField(record, "note_foreigntableid", tableId, IntManFieldTypeEnum.eLongInt, 0);
            }
            // Set foreignid
            recordfield foreignid = SOAPTransactionHelper.FieldByName(record, "note_foreignid");
            if ((foreignid == null || !SOAPTransactionHelper.IsIdValueValid(foreignid.value)) && parentRecord != null)
            {
                recordfield idRecordField = GetParentIdValue(parentRecord, parentTransaction);
                SOAPTransactionHelper.SetValueToField(record, "note_foreignid", idRecordField.value, IntManFieldTypeEnum.eLongInt, 0);
            }
        }

        /// <summary>
        /// Looks up Custom_Tables where bord_caption equals the quoted entity name and returns
        /// bord_tableid as an int. Each entity name is fetched once per instance and then served
        /// from _tableIdCache. Convert.ToInt32 turns a null lookup result into 0.
        /// </summary>
        private int GetTableId(crmrecord record)
        {
            string tableName = record.entityname;
            if (_tableIdCache == null)
            {
                _tableIdCache = new Dictionary<string, int>();
            }
            if (!_tableIdCache.ContainsKey(tableName))
            {
                SageCRMLookup lookup = new SageCRMLookup();
                string tableId= lookup.Lookup(_system.SystemId, "Custom_Tables", 
                    new string[] { "bord_caption" }, new string[] { "'" + record.entityname + "'" },
                    "bord_tableid", true);
                _tableIdCache.Add(tableName, Convert.ToInt32(tableId));
            }
            return _tableIdCache[tableName];
        }

        /// <summary>
        /// Copies the parent's id onto a communication. Quotes and orders fill comm_quoteid or
        /// comm_orderid and also comm_opportunityid when the parent holds a valid opportunityid.
        /// Cases fill only comm_caseid. Any other parent, or no parent, sets nothing.
        /// </summary>
        private void SetCommunicationFields(SageCRMSOAPService72.crmrecord record, Data.Transform.Transaction transaction,
            SageCRMSOAPService72.crmrecord parentRecord, Data.Transform.Transaction parentTransaction)
        {
            if (parentRecord == null)
                return;

            // to find out which is the entityname
            string entityId = string.Empty, opportunityField = string.Empty;
            switch (parentRecord.entityname)
            {
                case "quotes":
                    entityId = "quoteid";
                    opportunityField = "opportunityid";
                    break;

                case "orders":
                    entityId = "orderid";
                    opportunityField = "opportunityid";
                    break;

                case "cases":
                    entityId = "caseid";
                    break;
            }

            // Set the case/quote/order
            if (!string.IsNullOrEmpty(entityId))
            {
                // Convert.ToInt32 reads the parent's id field value, so the parent record must
                // carry its id field here.
                int identifier = Convert.ToInt32(GetParentIdValue(parentRecord, parentTransaction).value);
                SOAPTransactionHelper.SetValueToField(record, "comm_" + entityId,
                    identifier, IntManFieldTypeEnum.eLongInt, 0);
            }

            // Set the opportunity
            if (!String.IsNullOrEmpty(opportunityField))
            {
                recordfield oppRecordField = SOAPTransactionHelper.FieldByName(parentRecord, opportunityField);
                if (oppRecordField != null && SOAPTransactionHelper.IsIdValueValid(oppRecordField.value))
                {
                    SOAPTransactionHelper.SetValueToField(record, "comm_" + opportunityField,
                        oppRecordField.value, IntManFieldTypeEnum.eLongInt, 0);
                }
            }

        }
        
        /// <summary>
        /// Runs only for inserts. It first fills oppo_primarypersonid from the company's
        /// comp_primarypersonid when it is not already set. It then defaults the six currency-id
        /// columns to SystemSettings' base currency and the nine amount and count columns to 0.
        /// </summary>
        private void SetOpportunityFields(ref bool isRecordInsert, SageCRMSOAPService72.crmrecord record, Data.Transform.Transaction transaction, SageCRMSOAPService72.crmrecord parentRecord, Data.Transform.Transaction parentTransaction)
        {
            if (!isRecordInsert)
            {
                return;
            }

            // Finds the company whose comp_companyid equals the record's oppo_primarycompanyid
            // value and takes its comp_primarypersonid; see SetKeyForeignObject.
            SetKeyForeignObject(record, "oppo_primarypersonid", "oppo_primarycompanyid", "company",
                "comp_companyid", "comp_primarypersonid");
            SOAPTransactionHelper.SetDefaultValueToField(record, "oppo_Forecast_CID", 
                SystemSettings.Instance.BaseCurrency, IntManFieldTypeEnum.eLongInt, 0);
            SOAPTransactionHelper.SetDefaultValueToField(record, "oppo_Total_CID", 
                SystemSettings.Instance.BaseCurrency, IntManFieldTypeEnum.eLongInt, 0);
            SOAPTransactionHelper.SetDefaultValueToField(record, "oppo_Currency", 
                SystemSettings.Instance.BaseCurrency, IntManFieldTypeEnum.eLongInt, 0);
            SOAPTransactionHelper.SetDefaultValueToField(record, "oppo_TotalOrders_CID", 
                SystemSettings.Instance.BaseCurrency, IntManFieldTypeEnum.eLongInt, 0);
            SOAPTransactionHelper.SetDefaultValueToField(record, "oppo_totalQuotes_CID",
                SystemSettings.Instance.BaseCurrency, IntManFieldTypeEnum.eLongInt, 0);
            SOAPTransactionHelper.SetDefaultValueToField(record, "oppo_NoDiscAmtSum_CID", 
                SystemSettings.Instance.BaseCurrency, IntManFieldTypeEnum.eLongInt, 0);

            // set defaults
            SOAPTransactionHelper.SetDefaultValueToField(record, "oppo_Forecast", 0, IntManFieldTypeEnum.eLongInt, 0);
            SOAPTransactionHelper.SetDefaultValueToField(record, "oppo_Certainty", 0, IntManFieldTypeEnum.eLongInt, 0);
            SOAPTransactionHelper.SetDefaultValueToField(record, "oppo_Total", 0, IntManFieldTypeEnum.eLongInt, 0);
            SOAPTransactionHelper.SetDefaultValueToField(record, "oppo_TotalOrders",0, IntManFieldTypeEnum.eLongInt, 0);
            SOAPTransactionHelper.SetDefaultValueToField(record, "oppo_TotalShipments", 0, IntManFieldTypeEnum.eLongInt, 0);
            SOAPTransactionHelper.SetDefaultValueToField(record, "oppo_QuotePending", 0, IntManFieldTypeEnum.eLongInt, 0);
            SOAPTransactionHelper.SetDefaultValueToField(record, "oppo_TotalInvoices", 0, IntManFieldTypeEnum.eLongInt, 0);
            SOAPTransactionHelper.SetDefaultValueToField(record, "oppo_TotalQuotes", 0, IntManFieldTypeEnum.eLongInt, 0);
            SOAPTransactionHelper.SetDefaultValueToField(record, "oppo_NoDiscAmtSum", 0, IntManFieldTypeEnum.eLongInt, 0);
        }

        /// <summary>
        /// Without a parent transaction the insert flag is left as given. Otherwise SetLinkedFields
        /// may switch the record to an update of an existing phone of the same type linked to the
        /// parent.
        /// </summary>
        private void SetPhoneFields(ref bool isInserting, SageCRMSOAPService72.crmrecord record, Data.Transform.Transaction transaction, SageCRMSOAPService72.crmrecord parentRecord, Data.Transform.Transaction parentTransaction)
        {
            if (parentTransaction == null)
                return;

            SetLinkedFields(ref isInserting, record, parentRecord, parentTransaction, "phonelink", "plink_", "phoneid");
        }

        /// <summary>
        /// Runs only for inserts. The "as string" cast yields null for a non-string value, so a
        /// non-string case_assigneduserid is also replaced by the id of the user this instance was
        /// created with, looked up by logon.
        /// </summary>
        private void SetCaseFields(ref bool isInserting, SageCRMSOAPService72.crmrecord record, Data.Transform.Transaction transaction, SageCRMSOAPService72.crmrecord parentRecord, Data.Transform.Transaction parentTransaction)
        {
            if (isInserting)
            {
                string assignedUserId = transaction.GetValueNullReturn("case_assigneduserid") as string;
                // If the assigned user is not explicitly specified, set it to the logged on user so it is viewable after insert
                if (string.IsNullOrEmpty(assignedUserId))
                {
                    int uid = GetLoggedOnUserId();
                    SOAPTransactionHelper.SetValueToField(record, "assigneduserid", uid, IntManFieldTypeEnum.eLongInt, 0);
                }
            }
        }

        /// <summary>
        /// Runs only for an insert under a cases parent. case_referenceid from the parent
        /// transaction is used when it is present. Otherwise the cases table is queried by the
        /// parent record's caseid, and retVals[0] holds case_referenceid, the first of the two
        /// requested return columns.
        /// </summary>
        private void SetSolutionFields(ref bool isInserting, SageCRMSOAPService72.crmrecord record, Data.Transform.Transaction transaction, SageCRMSOAPService72.crmrecord parentRecord, Data.Transform.Transaction parentTransaction)
        {
            // Solutionlink; if not set to the Cases referenceid giving an incorrect match
            if (isInserting && parentTransaction != null && parentTransaction.TransactionId == "cases")
            {
                string referenceid = parentTransaction.GetValueNullReturn("case_referenceid") as string;
                string[] retVals = null;
                if (string.IsNullOrEmpty(referenceid))
                {
                    SageCRMLookup lookup = new SageCRMLookup();
                    retVals = lookup.LookupReturnMultiVals(_system.SystemId, "cases", 
                        new string[] { "case_caseid" }, new string[] { SOAPTransactionHelper.FieldByName(parentRecord, "caseid").value },
                        new string[] { "case_referenceid", "case_assigneduserid" }, true);
                    referenceid = string.IsNullOrEmpty(referenceid) ? retVals[0] : referenceid;
                }
                SOAPTransactionHelper.SetValueToField(record, "referenceid", referenceid, IntManFieldTypeEnum.eString, 0);
            }
        }

        #endregion

        #region Inline Linked Record Insertion

        /// <summary>
        /// Passes 0 as the parent id, which makes the callee derive the parent id from the record's
        /// own id field.
        /// </summary>
        private void InsertInlineAddressRecords(bool isRecordInsert, string[] addressTypes, crmrecord record, Transaction transaction)
        {
            this.InsertInlineAddressRecords(isRecordInsert, addressTypes, record, transaction, 0);
        }

        /// <summary>
        /// Does nothing on 7.0. For each address type prefix it gathers the transaction fields
        /// starting with that prefix and names each after the text following its last '-'. All set
        /// values except isdefault are sent as strings. If any value is set, the address and its
        /// link row are inserted or updated, and when the isdefault flag was set the parent's
        /// PrimaryAddressId is set and the parent is updated.
        /// </summary>
        private void InsertInlineAddressRecords(bool isRecordInsert, string[] addressTypes, crmrecord record, Transaction transaction, int parentEntityRecordId)
        {
            if (SystemSettings.Instance.Version == SageCRMVersion.Version70)
            {
                //In SageCRM 7 there is no addresslink table so we don't need to do anything here.
                return;
            }
            
            // if nothing is set in SageCRM, disregard!
            foreach (string addressType in addressTypes)
            {
                List<string> fieldNames = GetLinkedFields(transaction, addressType);
                if (fieldNames.Count > 0)
                {
                    List<recordfield> fieldsToAdd = new List<recordfield>();
                    bool defaultAddr = false;
                    // The link type is the text after the last '-' in the prefix, for example
                    // "a-b-Work" gives "Work".
                    string linkType = LinkTypeFromTypeString(addressType);
                    foreach (string fieldId in fieldNames)
                    {
                        string fieldName = FieldNameFromField(fieldId);
                        if (transaction.IsFieldSet(fieldId))
                        {
                            object val = transaction.GetValue(fieldId);
                            
                            // The isdefault field is not written to the address. It only marks the
                            // address as the parent's primary. Either "Y" or a value that
                            // bool.TryParse reads as true sets defaultAddr.
                            if (fieldId.EndsWith("isdefault"))
                            {
                                bool isDefault = false;
                                // Only a parsed value of true marks the address as default.
                                if ((Boolean.TryParse(val.ToString(), out isDefault) && isDefault) || val.ToString() == "Y")
                                {
                                    defaultAddr = true;
                                }
                            }
                            else
                            {
                                fieldsToAdd.Add(SOAPTransactionHelper.CreateField(fieldName, IntManFieldTypeEnum.eString,
                                    val, 0));
                            }
                        }
                    }
                    if (fieldsToAdd.Count > 0)
                    {
                        //SageCRM no longer permits the insertion of linked underscore table records via the SOAP webservice.
                        //These records have to be created independantly
                        string parentReferenceField = record.entityname == "company" ? "companyid" : "personid";
                        int createdEntityId = 0;
                        crmrecord createdAddressRecord;
                        // A valid parent id, which the person path passes as the new person's id,
                        // is used directly. Otherwise the overload reads the parent id from the
                        // record's id field.
                        if (SOAPTransactionHelper.IsIdValueValid(parentEntityRecordId))
                        {
                            createdAddressRecord = InsertUnderscoreLinkingRecordWithEntityRecord(fieldsToAdd,
                                record, transaction, parentReferenceField, parentEntityRecordId, linkType,
                                "address", "addr_", "addressid",
                                "address_link", "adli_", "addresslinkid", out createdEntityId);
                        }
                        else
                        {
                            createdAddressRecord = InsertUnderscoreLinkingRecordWithEntityRecord(fieldsToAdd,
                                record, transaction, parentReferenceField, linkType,
                                "address", "addr_", "addressid",
                                "address_link", "adli_", "addresslinkid", out createdEntityId);
                        }

                        if (defaultAddr)
                        {
                            UpdatePrimaryReferencedEntityField(record, createdEntityId, "PrimaryAddressId");
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Reads the parent id from the record's id field and uses 0 when that value is not a valid
        /// id.
        /// </summary>
        private void InsertInlineLinkRecord(bool isRecordInsert, crmrecord parent, crmrecord record,
            Transaction transaction, 
            string parentEntityPfx, string[] linkedFieldTypes, string linkedEntityId, 
            string linkTableEntityId, string linkTableFieldId, string linkTableEntityPfx)
        {
            recordfield firstRecordField= GetParentIdValue(record, transaction);
            int parentEntityRecordId = SOAPTransactionHelper.IsIdValueValid(firstRecordField.value) ? Converter.ConvertTo<int>(firstRecordField.value) : 0;
            this.InsertInlineLinkRecord(isRecordInsert, parent, record, transaction, 
                parentEntityPfx, parentEntityRecordId, 
                linkedFieldTypes, linkedEntityId,
                linkTableEntityId, linkTableFieldId, linkTableEntityPfx);
        }

        /// <summary>
        /// Does nothing on 7.0. For each type prefix it builds a phone or email record from the set
        /// fields, plus a type taken from the text after the prefix's last '-'. SetLinkedFields
        /// then decides between an insert and an update of an existing record linked to this parent
        /// with the same type. Afterwards InsertLinkRecord adds the link row.
        /// </summary>
        private void InsertInlineLinkRecord(bool isRecordInsert, crmrecord parent, crmrecord record, 
            Transaction transaction, string parentEntityPfx, int parentEntityRecordId, string[] linkedFieldTypes, string linkedEntityId,
            string linkTableEntityId, string linkTableFieldId, string linkTableEntityPfx)
        {
            if (SystemSettings.Instance.Version == SageCRMVersion.Version70)
            {
                //In SageCRM 7 there is no phonelink table so we don't need to do anything here.
                return;
            }
                
            foreach (string linkedFieldType in linkedFieldTypes)
            {
                List<string> fieldNames = GetLinkedFields(transaction, linkedFieldType);
                if (fieldNames.Count > 0)
                {
                    string linkType = LinkTypeFromTypeString(linkedFieldType);
                    List<recordfield> fieldsToAdd = SetTransactionFieldToFieldList(transaction, fieldNames);
                    if (fieldsToAdd.Count > 0)
                    {
                        fieldsToAdd.Add(SOAPTransactionHelper.CreateField(FIELD_PHONE_TYPE, IntManFieldTypeEnum.eString, linkType, 0));
                        // A local copy of the flag is used, so one type's insert-or-update
                        // decision does not affect the next type or the caller.
                        bool insert = isRecordInsert;
                        crmrecord newchild = SOAPTransactionHelper.CreateRecord(linkedEntityId, fieldsToAdd);
                        SetLinkedFields(ref insert, newchild, record, parentEntityRecordId, linkTableEntityId, linkTableEntityPfx, linkTableFieldId);
                        if (insert)
                        {
                            addrecordResponse resp = SOAPTransactionHelper.InsertSageCRMRecord(_sessionHeader, _webservice, linkedEntityId, newchild);
                            // The first result record is cast to crmid, and crmid1 is the new
                            // record's id. It is stored on the record under the link prefix plus
                            // the id column name.
                            crmid crmId = (crmid)resp.result.records[0];
                            SOAPTransactionHelper.SetValueToField(newchild, linkTableEntityPfx + linkTableFieldId, crmId.crmid1, IntManFieldTypeEnum.eLongInt, 0);
                        }
                        else
                        {
                            SOAPTransactionHelper.UpdateSageCRMRecord(_sessionHeader, _webservice, linkedEntityId, newchild);
                        }
                        InsertLinkRecord(insert, record, parentEntityRecordId, newchild, linkedEntityId, linkTableEntityId, linkTableFieldId);
                    }
                }
            }
        }

        private string LinkTypeFromTypeString(string type)
        {
            // With no '-' present LastIndexOf gives -1, so the whole string is returned.
            return type.Substring(type.LastIndexOf("-") + 1);
        }

        /// <summary>
        /// Returns the segment between the last '-' and the '-' before it, or the '_' before it
        /// when there is no second '-'. For example "a-b-c" gives "b" and "ab_cd-ef" gives "cd". If
        /// neither separator is found before the last '-', an exception is thrown.
        /// </summary>
        private string EntityTypeFromField(string fieldId)
        {
            int dashIndex = fieldId.LastIndexOf("-");
            int entityDashIndex = fieldId.LastIndexOf("-", dashIndex - 1);
            if (entityDashIndex == -1)
            {
                entityDashIndex = fieldId.LastIndexOf('_', dashIndex);
            }
            if (entityDashIndex == -1)
            {
                throw new Exception("fieldname not formatted.");
            }            
            return fieldId.Substring(entityDashIndex + 1, dashIndex - entityDashIndex - 1);
        }
                
        private string FieldNameFromField(string fieldId)
        {
            // Field name is the text after the last '-'; "x-number" gives "number", and an id
            // without '-' is returned whole.
            return fieldId.Substring(fieldId.LastIndexOf("-") + 1);
        }
                
        /// <summary>
        /// Does nothing on 7.0 or when the company transaction has no field starting with
        /// "comp_person-". Otherwise it creates or updates the company's primary person and its
        /// person_link row, then writes the person's phones, emails and addresses against that
        /// person's id.
        /// </summary>
        private void InsertInlinePersonRecord(bool isRecordInsert, crmrecord parent,
            Transaction parentTransaction, crmrecord record,
            Transaction transaction)
        {
            if (SystemSettings.Instance.Version == SageCRMVersion.Version70)
            {
                //In SageCRM 7 there is no phonelink table so we don't need to do anything here.
                return;
            }
            List<string> fieldNames = GetLinkedFields(transaction, "comp_person-");
            if (fieldNames.Count > 0)
            {
                //Get a list of all the base level fields
                List<string> baseFieldNames = transaction.Definition.FieldIds().FindAll(
                                delegate(string i)
                                {
                                    // Keeps field ids with exactly one '-'. For example "x-y"
                                    // counts but "x-y-z" does not, and ids with other prefixes are
                                    // included as well.
                                    return i.Count(f => f == '-') == 1;
                                });
                List<recordfield> fieldsToAdd = SetTransactionFieldToFieldList(transaction, baseFieldNames);

                // A field named "type" among those fields becomes the person link type. Without
                // one the type is null, and UpdateUnderscoreLinkTableType then skips the link
                // update.
                recordfield phoneTypefield = fieldsToAdd.FirstOrDefault(i => i.name == FIELD_PHONE_TYPE);
                string phoneType = phoneTypefield != null ? phoneTypefield.value : null;

                bool existingPerson = false;
                int primaryPersonId = 0;
                string parentCompanyId = string.Empty;
                // On a company update, the company's comp_primarypersonid is looked up. A valid id
                // means that person record is updated instead of a new one being created.
                if (!isRecordInsert)
                {
                    parentCompanyId = GetParentIdValue(record, transaction).value;
                    SageCRMLookup lookup = new SageCRMLookup();
                    string personIdTxt = lookup.Lookup(_system.SystemId, "company", new string[] { "comp_companyid" }, new string[] { parentCompanyId }, 
                        "comp_primarypersonid", true);
                    if (SOAPTransactionHelper.IsIdValueValid(personIdTxt))
                    {
                        primaryPersonId = Converter.ConvertTo<int>(personIdTxt);
                        existingPerson = true;
                    }
                }

                crmrecord createdPersonRecord;
                //SageCRM no longer permits the insertion of linked underscore table records via the SOAP webservice.
                //These records have to be created independantly
                if (existingPerson)
                {
                    int parentCompanyIdInt = Converter.ConvertTo<int>(parentCompanyId);
                    createdPersonRecord = InsertUnderscoreLinkingRecordWithEntityRecord(fieldsToAdd,
                        record, transaction, "companyid", parentCompanyIdInt, phoneType,
                        "person", "pers_", "personid", 
                        primaryPersonId, "person_link", "peli_", "personlinkid", out primaryPersonId);
                }
                else
                {
                    createdPersonRecord = InsertUnderscoreLinkingRecordWithEntityRecord(fieldsToAdd,
                        record, transaction, "companyid", phoneType,
                        "person", "pers_", "personid", "person_link", "peli_", "personlinkid", out primaryPersonId);
                    UpdatePrimaryReferencedEntityField(record, primaryPersonId, "PrimaryPersonId");
                }
                

                // The person type prefixes are rewritten from "pers_" to "comp_person-" so they
                // match the nested field ids in the company transaction. primaryPersonId, now the
                // created or existing person id, becomes the parent id for those records.
                string[] personPhoneTypes = _metaExtender.GetPhoneTypes("person");
                personPhoneTypes = Array.ConvertAll(personPhoneTypes, s => s.Replace("pers_", 
                    "comp_person-")).ToArray();
                InsertInlineLinkRecord(isRecordInsert, parent, createdPersonRecord,
                    transaction, "pers_", primaryPersonId, personPhoneTypes,
                    "phone", "phonelink", "phoneid", "plink_");

                string[] personEmailTypes = _metaExtender.GetEmailTypes("person");
                personEmailTypes = Array.ConvertAll(personEmailTypes, s => s.Replace("pers_",
                    "comp_person-")).ToArray();
                InsertInlineLinkRecord(isRecordInsert, parent, createdPersonRecord, 
                    transaction, "pers_",  primaryPersonId, personEmailTypes,
                    "email", "emaillink", "emailid", "elink_");

                string[] personAddressTypes = _metaExtender.GetAddressTypes("person");
                personAddressTypes = Array.ConvertAll(personAddressTypes, s => s.Replace("pers_",
                   "comp_person-")).ToArray();
                InsertInlineAddressRecords(isRecordInsert, personAddressTypes,
                    createdPersonRecord, transaction, primaryPersonId);
            }
        }

        /// <summary>
        /// Reads the parent id from the parent record's id field, using 0 when it is not valid, and
        /// delegates.
        /// </summary>
        private crmrecord InsertUnderscoreLinkingRecordWithEntityRecord(List<recordfield> fieldsToAdd, 
            crmrecord parentRecord, Transaction parentTransaction, 
            string parentReferenceField, 
            string entityRecordTypeId, 
            string entityTableId, string entityTablePrefix, 
            string entityReferenceField,           
            string linkTableEntity, string linkTableEntityPrefix,            
            string linkReferenceIdField, out int createdEntityId)
        {
            recordfield firstRecordField= GetParentIdValue(parentRecord, parentTransaction);
            int parentRecordEntityId = SOAPTransactionHelper.IsIdValueValid(firstRecordField.value) ? Converter.ConvertTo<int>(firstRecordField.value) : 0;

            return InsertUnderscoreLinkingRecordWithEntityRecord(fieldsToAdd, 
            parentRecord, parentTransaction, 
            parentReferenceField,
            parentRecordEntityId,
            entityRecordTypeId, 
            entityTableId, entityTablePrefix,             
            entityReferenceField,
            linkTableEntity, linkTableEntityPrefix,
            linkReferenceIdField, out createdEntityId);
        }

        /// <summary>
        /// Looks for an existing linked entity id in the link table where the type and parent
        /// reference match. For example, an address of type Business under company 42 looks in
        /// address_link for adli_type='Business' and adli_companyid=42 and returns adli_addressid.
        /// A null type becomes an empty string and quotes are doubled, so O'Brien becomes
        /// 'O''Brien'. Lookup errors are rethrown with the transaction id, and a missing or invalid
        /// result becomes 0, which leads to an insert.
        /// </summary>
        private crmrecord InsertUnderscoreLinkingRecordWithEntityRecord(List<recordfield> fieldsToAdd, 
            crmrecord parentRecord, Transaction parentTransaction,
            string parentReferenceField,
            int parentRecordEntityId, 
            string entityRecordTypeId, 
            string entityTableId, string entityTablePrefix,             
            string entityReferenceField, 
            string linkTableEntity, string linkTableEntityPrefix,            
            string linkReferenceIdField, out int createdEntityId)
        {
            string entityId = string.Empty;

            try
            {
                SageCRMLookup lookup = new SageCRMLookup();
                entityId = lookup.Lookup(_system.SystemId, linkTableEntity,
                    new string[] { linkTableEntityPrefix + FIELD_PHONE_TYPE, 
                    linkTableEntityPrefix + parentReferenceField },
                    new string[] { "'" + (entityRecordTypeId ?? string.Empty).Replace("'", "''") + "'" , parentRecordEntityId.ToString()}, 
                    linkTableEntityPrefix + entityReferenceField, false);
            }
            catch (SageCRMImportException exc)
            {
                throw new SageCRMImportException(string.Format(SageCRMRsrc.SOAP_IMPORT_REFERENCE_LOOKUP_ERR,
                    parentTransaction.TransactionId, Environment.NewLine,
                    exc.Message), string.Empty);
            }
            int entityIdInt = SOAPTransactionHelper.IsIdValueValid(entityId) ? Converter.ConvertTo<int>(entityId) : 0;
            return InsertUnderscoreLinkingRecordWithEntityRecord(fieldsToAdd, 
            parentRecord, parentTransaction, 
            parentReferenceField,
            parentRecordEntityId,
            entityRecordTypeId, 
            entityTableId, entityTablePrefix,             
            entityReferenceField, entityIdInt,
            linkTableEntity, linkTableEntityPrefix,
            linkReferenceIdField, out createdEntityId);
        }
        
        /// <summary>
        /// Appends the parent reference column (for example addr_companyid) to the caller's
        /// fieldsToAdd list, which changes that list. A valid entityId sets the entity's own id
        /// column and updates the record; otherwise the record is inserted and its new id is
        /// written into that column. The link row's type is then set, and createdEntityId returns
        /// the id used.
        /// </summary>
        private crmrecord InsertUnderscoreLinkingRecordWithEntityRecord(List<recordfield> fieldsToAdd, 
            crmrecord parentRecord, Transaction parentTransaction, 
            string parentReferenceField,
            int parentRecordEntityId, 
            string entityRecordTypeId, 
            string entityTableId, string entityTablePrefix, 
            string entityReferenceField, int entityId,
            string linkTableEntity, string linkTableEntityPrefix,            
            string linkReferenceIdField, out int createdEntityId)
        {
            bool insert = false;
            //In SageCRM you are no longer allowed to alter the parant id field after record creation.
            fieldsToAdd.Add(SOAPTransactionHelper.CreateField(entityTablePrefix + parentReferenceField, IntManFieldTypeEnum.eLongInt, parentRecordEntityId.ToString(), 0));

            crmrecord linkEntity = SOAPTransactionHelper.CreateRecord(entityTableId, fieldsToAdd);

            if (SOAPTransactionHelper.IsIdValueValid(entityId))
            {
                SOAPTransactionHelper.SetValueToField(linkEntity, entityTablePrefix + entityReferenceField,
                    entityId.ToString(), IntManFieldTypeEnum.eLongInt, 0);
                entityId = Converter.ConvertTo<int>(entityId.ToString());
                insert = false;
            }
            else
            {
                insert = true;
            }
            
            if (insert)
            {
                addrecordResponse resp = SOAPTransactionHelper.InsertSageCRMRecord(
                    _sessionHeader, _webservice, entityTableId, linkEntity);
                crmid crmId = (crmid)resp.result.records[0];
                entityId = crmId.crmid1;
                SOAPTransactionHelper.SetValueToField(linkEntity, entityTablePrefix + entityReferenceField,
                    entityId, IntManFieldTypeEnum.eLongInt, 0);
            }
            else
            {
                SOAPTransactionHelper.UpdateSageCRMRecord(_sessionHeader, _webservice,
                    entityTableId, linkEntity);
            }

            // Runs after the insert or update, because the link row it changes is found through
            // the entity id.
            UpdateUnderscoreLinkTableType(entityRecordTypeId,
               entityReferenceField, linkTableEntity,
               linkTableEntityPrefix, linkReferenceIdField,
               entityId);
            createdEntityId = entityId;
            return linkEntity;
        }

        /// <summary>
        /// Skips when the type is null. Otherwise it finds the link row whose entity reference
        /// column equals recordId and takes its link id; for example address 7 looks up
        /// adli_addressid=7 and returns adli_addresslinkid. It then updates that row with just the
        /// link id and the type.
        /// </summary>
        private void UpdateUnderscoreLinkTableType(string entityRecordTypeId,
            string entityReferenceField, string linkTableEntity, 
            string linkTableEntityPrefix, string linkReferenceIdField, 
            int recordId)
        {
            if (entityRecordTypeId != null)
            {
                //Underscore tables dont allow the insertion of the type field.
                //Lookup the linking table id and update the entity to allow insertion of the type
                SageCRMLookup lookup = new SageCRMLookup();
                int linkReferenceIdFieldVal = Converter.ConvertTo<int>(lookup.Lookup(_system.SystemId, linkTableEntity,
                    new string[] { linkTableEntityPrefix + entityReferenceField}, 
                    new string[] { recordId.ToString()}, linkTableEntityPrefix + linkReferenceIdField, true));

                List<recordfield> fieldsToAdd = new List<recordfield>();
                fieldsToAdd.Add(SOAPTransactionHelper.CreateField(linkReferenceIdField, IntManFieldTypeEnum.eLongInt,
                        linkReferenceIdFieldVal, 0));
                fieldsToAdd.Add(SOAPTransactionHelper.CreateField(FIELD_PHONE_TYPE, IntManFieldTypeEnum.eString, 
                    entityRecordTypeId, 0));

                crmrecord linkEntity = SOAPTransactionHelper.CreateRecord(linkTableEntity, 
                    fieldsToAdd);

                SOAPTransactionHelper.UpdateSageCRMRecord(_sessionHeader, _webservice,
                        linkTableEntity, linkEntity);
            }
        }

        //Sets a Transaction's Fields to a list of fields to add, ready for sageImport
        private List<recordfield> SetTransactionFieldToFieldList(Transaction transaction, List<string> fieldIds)
        {
            // Each set field is named after the text following its last '-' and keeps the type the
            // transaction declares for it, unlike the address path, which sends every value as a
            // string.
            List<recordfield> fieldsToAdd = new List<recordfield>();
            foreach (string fieldId in fieldIds)
            {
                string fieldName = FieldNameFromField(fieldId);
                if (transaction.IsFieldSet(fieldId))
                {
                    fieldsToAdd.Add(SOAPTransactionHelper.CreateField(fieldName, transaction.GetType(fieldId),
                        transaction.GetValue(fieldId), 0));
                }
            }
            return fieldsToAdd;
        }

        /// <summary>
        /// Sets the field and immediately sends an update of the whole record under its entity
        /// name.
        /// </summary>
        private void UpdatePrimaryReferencedEntityField(crmrecord record, int primaryEntityId, string primaryFieldId)
        {
              SOAPTransactionHelper.SetValueToField(record, primaryFieldId,
                    primaryEntityId, IntManFieldTypeEnum.eLongInt, 0);
              SOAPTransactionHelper.UpdateSageCRMRecord(_sessionHeader, _webservice,
                  record.entityname, record);
        }

        /// <summary>
        /// Solutionlinks don't currently get passed through - do it explicitly here.
        /// </summary>
        private void InsertLinkedRecordForCase(bool isRecordInsert, crmrecord parent,
            Transaction parentTransaction, crmrecord record,
            Transaction transaction)
        {
            // Solutionlink; if not set to the Cases referenceid then you get an incorrect match!
            if (isRecordInsert && parentTransaction != null && parentTransaction.TransactionId == "cases")
            {
                // Runs only for an insert under a cases parent. It reads the case id from the
                // parent's id field and the solutionid from the record, and inserts one
                // solutionlink row that joins them.
                int parentTransactionId = Converter.ConvertTo<int>(GetParentIdValue(parent, parentTransaction).value);
                int solutionId = Converter.ConvertTo<int>(
                    SOAPTransactionHelper.FieldByName(record, "solutionid").value);
                List<recordfield> fieldsToAdd = new List<recordfield>();
                fieldsToAdd.Add(SOAPTransactionHelper.CreateField("slnk_case_caseid", IntManFieldTypeEnum.eLongInt, 
                                parentTransactionId, 0));
                fieldsToAdd.Add(SOAPTransactionHelper.CreateField("slnk_soln_solutionid", IntManFieldTypeEnum.eLongInt,
                                solutionId, 0));
                crmrecord solutionlink = SOAPTransactionHelper.CreateRecord("solutionlink", fieldsToAdd);
                SOAPTransactionHelper.InsertSageCRMRecord(_sessionHeader, _webservice, "solutionlink", solutionlink);
            }
        }
        
        /// <summary>
        /// Reads the parent id from the parent record's id field, using 0 when it is not valid, and
        /// delegates.
        /// </summary>
        private void SetLinkedFields(ref bool isInserting, crmrecord record, crmrecord parentRecord,
            Transaction parentTransaction, string foreignEntityId, string foreignEntityPfx, string fieldName)
        {
            recordfield firstRecordField= GetParentIdValue(parentRecord, parentTransaction);
            int parentRecordId = SOAPTransactionHelper.IsIdValueValid(firstRecordField.value) ? Converter.ConvertTo<int>(firstRecordField.value) : 0;
            SetLinkedFields(ref isInserting, record, parentRecord, parentRecordId, foreignEntityId, foreignEntityPfx, fieldName);
        }

        /// <summary>
        /// Leaves the flag unchanged on 7.0. When the record has a type and the parent id is valid,
        /// it looks in the link table for a row with that type whose entityid is the parent's
        /// Custom_Tables id and whose recordid is the parent id. For example, Business under
        /// company 42 looks for plink_type='Business', plink_entityid set to the company table id
        /// and plink_recordid=42, returning plink_phoneid. A match sets that column on the record
        /// and makes the call an update; no match, no type or no parent id makes it an insert.
        /// </summary>
        private void SetLinkedFields(ref bool isInserting, crmrecord record, crmrecord parentRecord,
            int parentRecordId, string foreignEntityId, string foreignEntityPfx, string fieldName)
        {
            if (SystemSettings.Instance.Version == SageCRMVersion.Version70)
            {
                //In SageCRM 7 there are no phonelink and emaillink tables so do nothing
                return;
            }
            // The record must carry a type field, because its value is read without a null check.
            recordfield phoneType = SOAPTransactionHelper.FieldByName(record, FIELD_PHONE_TYPE);
            if (!string.IsNullOrEmpty(phoneType.value) && SOAPTransactionHelper.IsIdValueValid(parentRecordId))
            {
                string identifier = foreignEntityPfx + fieldName;
                string foreignKey = string.Empty;
                try
                {
                    SageCRMLookup lookup = new SageCRMLookup();
                    foreignKey = lookup.Lookup(_system.SystemId, foreignEntityId,
                        new string[] {
                            foreignEntityPfx + FIELD_PHONE_TYPE, 
                            foreignEntityPfx + "entityid",
                            foreignEntityPfx + "recordid"                        
                        },
                        new string[] { "'" + phoneType.value.Replace("'", "''") + "'", 
                            GetTableId(parentRecord).ToString(),
                            parentRecordId.ToString() },
                        identifier, false);
                }
                catch (SageCRMImportException exc)
                {
                    throw new SageCRMImportException(string.Format(SageCRMRsrc.SOAP_IMPORT_REFERENCE_LOOKUP_ERR,
                        parentRecord.entityname, Environment.NewLine,
                        exc.Message), string.Empty);
                }

                // If we found a linked record use it, else insert a new one!
                if (!String.IsNullOrEmpty(foreignKey))
                {
                    // Sets the existing id so the following update targets that record instead of
                    // creating a new one.
                    SOAPTransactionHelper.SetValueToField(record, identifier, foreignKey, IntManFieldTypeEnum.eLongInt, 0);
                    isInserting = false;
                }
                else
                {
                    isInserting = true;
                }
            }
            else
            {
                isInserting = true;
            }
        }

        #endregion

        #region private utility functions

        /// <summary>
        /// Returns every definition field id that starts with the prefix and caches the list under
        /// that prefix for later calls.
        /// </summary>
        private List<string> GetLinkedFields(Transaction transaction, string linkedFieldType)
        {
            if (!_cachedLinkedFields.ContainsKey(linkedFieldType))
            {
                List<string> fieldIDs = transaction.Definition.FieldIds();
                List<string> fieldNames = fieldIDs.
                    FindAll(delegate(string o) { return o.StartsWith(linkedFieldType); });
                _cachedLinkedFields.Add(linkedFieldType, fieldNames);
            }
            return _cachedLinkedFields[linkedFieldType];
        }

        /// <summary>
        /// Fills the local key only when it is missing or not a valid id. The value of the local
        /// query field is the search term for the foreign entity lookup, and the result is written
        /// as a long integer unless the lookup returns null. The query field must exist on the
        /// record.
        /// </summary>
        private void SetKeyForeignObject(SageCRMSOAPService72.crmrecord record, string localFieldId, string localQueryFieldId,
            string foreignEntity, string foreignQueryFldId, string foreignReturnFldId)
        {
            string localFieldName= SOAPTransactionHelper.CRMFieldName(localFieldId);
            recordfield localField = SOAPTransactionHelper.FieldByName(record, localFieldName);
            // Critical Path: if the primarypersonidfield contacts something then ignore it!!!
            if (localField == null || !SOAPTransactionHelper.IsIdValueValid(localField.value))
            {
                string searchTerm = SOAPTransactionHelper.FieldByName(record,
                    SOAPTransactionHelper.CRMFieldName(localQueryFieldId)).value;
                SageCRMLookup lookup = new SageCRMLookup();
                string queryResult = lookup.Lookup(_system.SystemId, foreignEntity,
                    new string[] { foreignQueryFldId }, new string[] { searchTerm }, foreignReturnFldId, true);
                if (queryResult != null)
                {
                    SOAPTransactionHelper.SetValueToField(record,
                        localFieldName, queryResult,
                        IntManFieldTypeEnum.eLongInt, 0);
                }
            }
        }

        /// <summary>
        /// Takes the transaction's id field, maps it with CRMFieldName, and returns the record
        /// field of that name from the record.
        /// </summary>
        private static recordfield GetParentIdValue(crmrecord parentRecord, Transaction parentTransaction)
        {
            string parentFieldName = SOAPTransactionHelper.CRMFieldName(
                SOAPTransactionHelper.GetIdField(parentTransaction, true));
            return SOAPTransactionHelper.FieldByName(parentRecord, parentFieldName);
        }

        /// <summary>
        /// Without a parent transaction no link row is written. Otherwise the parent id is
        /// converted to an int and passed on.
        /// </summary>
        private void InsertLinkRecord(bool isRecordInsert, crmrecord parent, Transaction parentTransaction, 
            crmrecord record, string entityId, string linkEntity, string referenceField)
        {
            // If inserting a linked record then perform the insert of the link
            if (parentTransaction == null)
                return;

            int parentTransactionId = Converter.ConvertTo<int>(GetParentIdValue(parent, parentTransaction).value);
            InsertLinkRecord(isRecordInsert, parent, parentTransactionId, record, entityId, linkEntity, referenceField);
        }

        private void InsertLinkRecord(bool isRecordInsert, crmrecord parent, int parentTransactionId,
            crmrecord record, string entityId, string linkEntity, string referenceField)
        {
            // Acts only when the version is exactly 7.1 and the record was inserted. It writes a
            // link row with entityid set to the parent's Custom_Tables id, recordid set to the
            // parent id, and the reference id and type copied from the record.
            if (SystemSettings.Instance.Version == SageCRMVersion.Version71 && isRecordInsert)
            {
                List<recordfield> fieldsToAdd = new List<recordfield>();
                fieldsToAdd.Add(SOAPTransactionHelper.CreateField("entityid", IntManFieldTypeEnum.eLongInt, 
                                GetTableId(parent), 0));
                fieldsToAdd.Add(SOAPTransactionHelper.CreateField("recordid", IntManFieldTypeEnum.eLongInt, 
                                parentTransactionId, 0));
                fieldsToAdd.Add(SOAPTransactionHelper.CreateField(referenceField, IntManFieldTypeEnum.eLongInt, 
                                SOAPTransactionHelper.FieldByName(record, referenceField).value, 0));
                fieldsToAdd.Add(SOAPTransactionHelper.CreateField(FIELD_PHONE_TYPE, IntManFieldTypeEnum.eString, 
                                SOAPTransactionHelper.FieldByName(record, FIELD_PHONE_TYPE).value, 0));
                 
                crmrecord linkEnt = SOAPTransactionHelper.CreateRecord(linkEntity, fieldsToAdd);
                addrecordResponse resp = SOAPTransactionHelper.InsertSageCRMRecord(_sessionHeader, _webservice,
                    linkEntity, linkEnt);
                // A response with no result records means the link row was not added, and the
                // import fails with the entity id in the message.
                if (resp.result.records == null)
                {
                    throw new SageCRMImportException(string.Format(SageCRMRsrc.SOAP_IMPORT_INSERT_RECORD_LINK_FAILURE, 
                        entityId), string.Empty);
                }
            }
        }

        /// <summary>
        /// Builds the same link row as InsertLinkRecord, only on 7.1 inserts. It takes the parent
        /// id straight from the parent's id field value and sends the insert through the session
        /// and service passed in, not the stored ones.
        /// </summary>
        private void UpdateAddressLinkRecord(bool isRecordInsert, crmrecord parent, Transaction parentTransaction,
            crmrecord record, Transaction transaction, string entityId, SessionHeader sessionHeader,
            WebServiceSoapPort webservice, string linkEntity, string referenceField)
        {
            if (SystemSettings.Instance.Version != SageCRMVersion.Version71 || !isRecordInsert)
            {
                return;
            }

            List<recordfield> fieldsToAdd = new List<recordfield>();
            fieldsToAdd.Add(SOAPTransactionHelper.CreateField("entityid", IntManFieldTypeEnum.eLongInt,
                            GetTableId(parent), 0));
            fieldsToAdd.Add(SOAPTransactionHelper.CreateField("recordid", IntManFieldTypeEnum.eLongInt,
                            GetParentIdValue(parent, parentTransaction).value, 0));
            fieldsToAdd.Add(SOAPTransactionHelper.CreateField(referenceField, IntManFieldTypeEnum.eLongInt,
                            SOAPTransactionHelper.FieldByName(record, referenceField).value, 0));
            fieldsToAdd.Add(SOAPTransactionHelper.CreateField(FIELD_PHONE_TYPE, IntManFieldTypeEnum.eString,
                            SOAPTransactionHelper.FieldByName(record, FIELD_PHONE_TYPE).value, 0));

            crmrecord linkEnt = SOAPTransactionHelper.CreateRecord(linkEntity, fieldsToAdd);
            addrecordResponse resp = SOAPTransactionHelper.InsertSageCRMRecord(sessionHeader, webservice,
                linkEntity, linkEnt);
            if (resp.result.records == null)
            {
                throw new SageCRMImportException(string.Format(SageCRMRsrc.SOAP_IMPORT_INSERT_RECORD_LINK_FAILURE,
                    entityId), string.Empty);
            }            
        }

        /// <summary>
        /// Looks up users where user_logon equals the user id given at construction and returns
        /// user_userid as an int.
        /// </summary>
        private int GetLoggedOnUserId()
        {
            SageCRMLookup lookup = new SageCRMLookup();
            string userTransactionId = lookup.Lookup(_system.SystemId, "users",
                new string[] { "user_logon" }, new string[] { _userId }, "user_userid", true);
            return Converter.ConvertTo<int>(userTransactionId);
        }

        #endregion
    }
}
