/*
 * Adjusts CRM records during a SOAP import and writes the extra records that a flat import row
 * implies. SetFieldsToRecord runs before a record is written: it fills defaults and foreign keys
 * according to the transaction id. OnInsertUpdate runs after a write, once parent ids exist. It
 * creates or updates the phone, email, address and person records carried as inline fields, then
 * ties each one to its parent through a typed link-table row. OnRecordGroupFinish runs after a
 * parent's child records are processed; it drops duplicate phones, renames the person collection
 * and records a primary address. All calls share two lazily filled per-instance caches, table ids
 * by entity name and field ids by prefix, and many paths do nothing when the configured version is
 * Version70.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Pelrobex.Resources;
using Pelrobex.Utils.DTO;
using Pelrobex.Utils;
using Pelrobex.Data.Transform;
using Pelrobex.Connectors.SageCRM.SageCRMSOAPService72;

namespace Pelrobex.Connectors.SageCRM
{
    class CompanyImportExtender : ISOAPImportExtender
    {
        /// <summary>
        /// Maps a field-id prefix to the transaction field ids that start with it. An entry is
        /// filled on the first request for that prefix and never cleared. A later transaction with
        /// a different definition therefore gets the list found for the first transaction that
        /// asked for the same prefix.
        /// </summary>
        readonly Dictionary<string, List<string>> _cachedLinkedFields = new Dictionary<string, List<string>>();

        /// <summary>
        /// The link type column name, used for phone, email, address and person links alike.
        /// DeleteDuplicatePhoneRecords groups nested phone records by this field.
        /// </summary>
        const string FIELD_PHONE_TYPE = "type";
        /// <summary>
        /// Supplies, per entity, the field-type prefixes for phones, emails and addresses that
        /// OnInsertUpdate iterates over.
        /// </summary>
        readonly SOAPImportMetaDataExtender _metaExtender;
        
        /// <summary>
        /// Passed to every SageCRMLookup through CreateLookup.
        /// </summary>
        readonly SystemConnectorDTO _system;
        /// <summary>
        /// Used with _webservice by the link helpers for their direct insert and update calls.
        /// SetPrimaryAddress and UpdateAddressLinkRecord use the header and service passed in as
        /// arguments instead.
        /// </summary>
        readonly SessionHeader _sessionHeader;
        readonly string _userId; //logged on userid - typically this would be integrationuser
        readonly WebServiceSoapPort _webservice;
        
        /// <summary>
        /// Maps an entity name to its custom table id. GetTableId creates it on first use and fills
        /// it one entity at a time.
        /// </summary>
        Dictionary<string, int> _tableIdCache;

        /// <summary>
        /// Only stores the connection state and builds the metadata extender; no remote call is
        /// made here.
        /// </summary>
        public CompanyImportExtender(SystemConnectorDTO system, WebServiceSoapPort webservice, SessionHeader sessionHeader, string userId)
        {
            _system = system;
            _webservice = webservice;
            _sessionHeader = sessionHeader;
            _userId = userId;
            _metaExtender = new SOAPImportMetaDataExtender(_system);
        }

        /// <summary>
        /// Dispatches on the transaction id before the record is sent. isRecordInsert is passed by
        /// ref because the phone path can change it: SetLinkedFields sets it to false when a
        /// matching link row already exists, which turns the insert into an update. It sets it back
        /// to true when no such row is found. Transaction ids not listed leave the record
        /// unchanged.
        /// </summary>
        public void SetFieldsToRecord(ref bool isRecordInsert, crmrecord parentRecord, Transaction parentTransaction, crmrecord record, Transaction transaction)
        {
            string entityId = transaction.TransactionId;
            switch (entityId)
            {
                case "company":
                    // Only on Version70 are the flat company phone and address fields turned into
                    // nested records here. On other versions the inline pass in OnInsertUpdate
                    // handles them after the company has been written.
                    if (SystemSettings.Instance.Version == SageCRMVersion.Version70)
                    {
                        CreatePhoneRecordsFromCompanyRecord(record, transaction);
                        CreateAddressRecordFromCompanyRecord(record, transaction);
                    }
                    break;
                case "quoteitems":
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
        /// Runs after the record has been inserted or updated, so parent ids can be read from the
        /// records. The entityId argument selects the branch; the transaction's own id is not
        /// consulted. Entity ids not listed do nothing.
        /// </summary>
        public void OnInsertUpdate(bool isRecordInsert, crmrecord parent, Transaction parentTransaction, crmrecord record, Transaction transaction, string entityId, SessionHeader sessionHeader, WebServiceSoapPort webservice)
        {
            switch (entityId)
            {
                case "company":
                    InsertInlineLinkRecord(isRecordInsert, parent, record, transaction, "comp_", _metaExtender.GetPhoneTypes("company"), "phone", "phonelink", "phoneid", "plink_");
                    InsertInlineLinkRecord(isRecordInsert, parent, record, transaction, "comp_", _metaExtender.GetEmailTypes("company"), "email", "emaillink", "emailid", "elink_");
                    InsertInlineAddressRecords(isRecordInsert, _metaExtender.GetAddressTypes("company"), record, transaction);
                    // Runs after the company's own phones, emails and addresses have been written.
                    // It can write PrimaryPersonId back onto the company record.
                    InsertInlinePersonRecord(isRecordInsert, parent, parentTransaction, record, transaction);
                    break;
                case "person":
                    InsertInlineLinkRecord(isRecordInsert, parent, record, transaction, "pers_", _metaExtender.GetPhoneTypes("person"), "phone", "phonelink", "phoneid", "plink_");
                    InsertInlineLinkRecord(isRecordInsert, parent, record, transaction, "pers_", _metaExtender.GetEmailTypes("person"), "email", "emaillink", "emailid", "elink_");
                    InsertInlineAddressRecords(isRecordInsert, _metaExtender.GetAddressTypes("person"), record, transaction);
                    break;
                case "phone":
                    // Phone and email children imported as separate records get only their link
                    // row here. The phone record itself was already matched or created via
                    // SetFieldsToRecord.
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
        /// Called once per parent after all of one entity's child records are processed.
        /// childRecords holds those children, which is how SetPrimaryAddress can see each address's
        /// isdefault flag and id.
        /// </summary>
        public void OnRecordGroupFinish(bool isRecordInsert, crmrecord parent, string entityId, List<crmrecord> childRecords, SessionHeader sessionHeader, WebServiceSoapPort webservice)
        {
            switch (entityId)
            {
                case "phone":
                    DeleteDuplicatePhoneRecords(parent, entityId);
                    break;
                case "person":
                    RenamePersonField(parent, entityId);
                    SetPrimaryAddress(parent, entityId, childRecords, sessionHeader, webservice);
                    break;
                case "address":
                    // For a company parent, the primary address is set only when isRecordInsert is
                    // false. For a person parent it is always set.
                    bool IsRecordDoesntExists = !isRecordInsert;                    
                    if (parent.entityname == "company" && IsRecordDoesntExists == true)
                    {
                        SetPrimaryAddress(parent, entityId, childRecords, sessionHeader, webservice);
                    }
                    else if (parent.entityname == "person")
                    {
                        SetPrimaryAddress(parent, entityId, childRecords, sessionHeader, webservice);
                    }
                    break;
            }
        }

        /// <summary>
        /// Keeps only the last nested phone record for each type value. Example: types Business,
        /// Fax, Business at indexes 0, 1 and 2 make the loop null index 0 when index 2 is reached,
        /// leaving [Fax, Business]. Records without a type field are always kept, and a null type
        /// value counts as the empty string. The array is rebuilt only when a duplicate was seen.
        /// </summary>
        private void DeleteDuplicatePhoneRecords(crmrecord parent, string entityId)
        {
            recordfield entity = SOAPTransactionHelper.FieldByName(parent, entityId);
            if (entity == null)
                return;

            Dictionary<string, int> phoneRecords = new Dictionary<string, int>();
            bool hasDuplicateRecord = false;
            crmrecord[] records = entity.records;
            for (int i = 0; i < records.Length; i++)
            {
                recordfield type = SOAPTransactionHelper.FieldByName(records[i], FIELD_PHONE_TYPE);
                if (type == null)
                    continue;

                string phoneType = (type.value != null) ? type.value : string.Empty;
                if(phoneRecords.ContainsKey(phoneType))
                {
                    hasDuplicateRecord = true;
                    // Blanks the earlier slot for this type. The next line then moves the
                    // dictionary to the current index, so a third duplicate blanks the second one
                    // rather than the first.
                    records[phoneRecords[phoneType]] = null;
                }
                phoneRecords[phoneType] = i;
            }

            if (hasDuplicateRecord)
            {
                List<crmrecord> newRecords = new List<crmrecord>();
                foreach (crmrecord record in records)
                {
                    if (record != null)
                        newRecords.Add(record);
                }
                entity.records = newRecords.ToArray();
            }
        }

        /// <summary>
        /// Parallel to phoneTypes, index by index: the phone prefix pairs with Business and the fax
        /// prefix with Fax. Both arrays must stay the same length.
        /// </summary>
        readonly string[] phoneTypePfx = { "phone", "fax" };
        readonly string[] phoneTypes = { "Business", "Fax" };

        /// <summary>
        /// For each prefix, builds one nested phone record from the company fields named comp_ plus
        /// the prefix plus each suffix in PHONE_FIELDS. For a suffix X these are comp_phoneX and
        /// comp_faxX. Fields that are absent or unset are skipped. The type field is added once,
        /// right after the first field that is copied, so a prefix with no set fields contributes
        /// no type. Records for which CreateRecord returns null are left out.
        /// </summary>
        private void CreatePhoneRecordsFromCompanyRecord(crmrecord record, Transaction transaction)
        {
            List<crmrecord> phoneRecords = new List<crmrecord>();
            for (int i = 0; i < phoneTypePfx.Length; i++)
            {
                List<recordfield> phoneFields = new List<recordfield>();
                foreach (string field in SageCRMConstants.PHONE_FIELDS)
                {
                    string fieldName = "comp_" + phoneTypePfx[i] + field;

                    if (!transaction.HasField(fieldName) || !transaction.IsFieldSet(fieldName))
                        continue;

                    recordfield phoneField = SOAPTransactionHelper.CreateField(field, IntManFieldTypeEnum.String, transaction.GetValue(fieldName), 0);
                    phoneFields.Add(phoneField);

                    // The count is exactly 1 only after the first copied field, so each phone
                    // record gets a single type entry.
                    if (phoneFields.Count == 1)
                        phoneFields.Add(SOAPTransactionHelper.CreateField(FIELD_PHONE_TYPE, IntManFieldTypeEnum.String, phoneTypes[i], 0));
                }
                crmrecord phoneRecord = SOAPTransactionHelper.CreateRecord("phone", phoneFields);
                if (phoneRecord != null)
                    phoneRecords.Add(phoneRecord);
            }
            SOAPTransactionHelper.AddNestedRecord(record, "phone", phoneRecords);
        }

        /// <summary>
        /// Collects every set comp_-prefixed field named in ADDRESS_FIELDS into a single address
        /// record. The record is nested under the company only when CreateRecord returns a record.
        /// </summary>
        private void CreateAddressRecordFromCompanyRecord(crmrecord record, Transaction transaction)
        {
            List<crmrecord> addressRecords = new List<crmrecord>();
            List<recordfield> addressFields = new List<recordfield>();

            foreach (string addressField in SageCRMConstants.ADDRESS_FIELDS)
            {
                string fieldName = "comp_" + addressField;

                if (!transaction.HasField(fieldName) || !transaction.IsFieldSet(fieldName))
                    continue;

                recordfield field = SOAPTransactionHelper.CreateField(addressField, IntManFieldTypeEnum.String, transaction.GetValue(fieldName), 0);
                addressFields.Add(field);
            }

            crmrecord addressRecord = SOAPTransactionHelper.CreateRecord("address", addressFields);
            if (addressRecord != null)
            {
                addressRecords.Add(addressRecord);
                SOAPTransactionHelper.AddNestedRecord(record, "address", addressRecords);
            }
        }

        /// <summary>
        /// Renames the child field found under entityId to people, in place on the parent. Its
        /// result is not checked for null before the rename.
        /// </summary>
        private void RenamePersonField(crmrecord parent, string entityId)
        {
            recordfield entity = SOAPTransactionHelper.FieldByName(parent, entityId);
            entity.name = "people";
        }

        /// <summary>
        /// Looks for the first child address whose isdefault field is Y. It copies that address's
        /// addressid into the parent's PrimaryAddressId and sends the whole parent as an update,
        /// then stops. It returns without changes when there are no children, when the first child
        /// is not an address, or when the parent has no nested records.
        /// </summary>
        private void SetPrimaryAddress(crmrecord parent, string entityId, List<crmrecord> childRecords, SessionHeader sessionHeader, WebServiceSoapPort webservice)
        {
            if (childRecords == null || childRecords.Count <= 0 || childRecords[0].entityname != "address")
                return;

            if (parent.records.Length == 0)
                return;

            foreach (crmrecord field in childRecords)
            {
                recordfield isDefault = SOAPTransactionHelper.FieldByName(field, SOAPTransactionHelper.CRMFieldName("addr_isdefault"));
                // Only the exact value Y counts here; any other value, or a missing field, skips
                // the address.
                if (isDefault == null || isDefault.value != "Y")
                    continue;

                int id = Converter.ConvertTo<int>(SOAPTransactionHelper.FieldByName(field, "addressid").value);
                SOAPTransactionHelper.SetValueToField(parent, "PrimaryAddressId", id, IntManFieldTypeEnum.Integer, 0);
                SOAPTransactionHelper.UpdateSageCRMRecord(sessionHeader, webservice, parent.entityname, parent);

                break;
            }
        }

        /// <summary>
        /// Works for both quote and order lines; entityPrefix is quit_ or orit_. The five discount
        /// and tax amounts are passed as zero defaults. For a new line, linetype gets default i,
        /// and is then set to the lowercased value of the record's unprefixed linetype field.
        /// </summary>
        private void SetOrdQuotDetailFields(crmrecord record, Transaction transaction, string entityPrefix)
        {
            SOAPTransactionHelper.SetDefaultValueToField(record, entityPrefix + "discount", decimal.Zero, IntManFieldTypeEnum.Double, 0);
            SOAPTransactionHelper.SetDefaultValueToField(record, entityPrefix + "discountsum", decimal.Zero, IntManFieldTypeEnum.Double, 0);
            SOAPTransactionHelper.SetDefaultValueToField(record, entityPrefix + "tax", decimal.Zero, IntManFieldTypeEnum.Double, 0);
            SOAPTransactionHelper.SetDefaultValueToField(record, entityPrefix + "taxrate", decimal.Zero, IntManFieldTypeEnum.Double, 0);
            SOAPTransactionHelper.SetDefaultValueToField(record, entityPrefix + "discountrate", decimal.Zero, IntManFieldTypeEnum.Double, 0);

            // A missing or invalid id in the transaction's id field marks the line as new. Only
            // new lines get the linetype handling.
            if (!SOAPTransactionHelper.IsIdValueValid(transaction.GetValueNullReturn(SOAPTransactionHelper.GetIdField(transaction, true))))
            {
                SOAPTransactionHelper.SetDefaultValueToField(record, entityPrefix + "linetype", "i", IntManFieldTypeEnum.String, 40);

                SOAPTransactionHelper.SetValueToField(record, entityPrefix + "linetype",
                                                              SOAPTransactionHelper.FieldByName(record, "linetype").value.ToLower(), IntManFieldTypeEnum.String, 40);
            }
        }

        /// <summary>
        /// Header rows for quotes or orders, with entityPrefix quot_ or orde_: discount percentage
        /// defaults to zero and discount type to PC.
        /// </summary>
        private void SetOrdQuotHeaderFields(crmrecord record, Transaction transaction, string entityPrefix)
        {
            SOAPTransactionHelper.SetDefaultValueToField(record, entityPrefix + "discountpc", decimal.Zero, IntManFieldTypeEnum.Double, 0);
            SOAPTransactionHelper.SetDefaultValueToField(record, entityPrefix + "discounttype", "PC", IntManFieldTypeEnum.String, 40);
        }

        /// <summary>
        /// Attaches a note to its parent. note_foreigntableid gets the parent's custom table id and
        /// note_foreignid gets the parent's id, each only when missing or invalid. With no parent
        /// record both are left as they are.
        /// </summary>
        private void SetNoteFields(crmrecord record, Transaction transaction, crmrecord parentRecord, Transaction parentTransaction)
        {
            recordfield noteForeignTableId = SOAPTransactionHelper.FieldByName(record, "note_foreigntableid");
            if (parentRecord != null && (noteForeignTableId == null || !SOAPTransactionHelper.IsIdValueValid(noteForeignTableId.value)))
            {
                int tableId = GetTableId(parentRecord);
                SOAPTransactionHelper.SetValueToField(record, "note_foreigntableid", tableId, IntManFieldTypeEnum.Integer, 0);
            }

            recordfield noteForeignId = SOAPTransactionHelper.FieldByName(record, "note_foreignid");
            if (parentRecord != null && (noteForeignId == null || !SOAPTransactionHelper.IsIdValueValid(noteForeignId.value)))
            {
                recordfield parentIdField = GetParentIdValue(parentRecord, parentTransaction);
                SOAPTransactionHelper.SetValueToField(record, "note_foreignid", parentIdField.value, IntManFieldTypeEnum.Integer, 0);
            }
        }

        /// <summary>
        /// Finds the Custom_Tables row whose bord_caption equals the entity name and caches its
        /// bord_tableid. Example: the first call for company runs the lookup, and later calls read
        /// the cached value. If the lookup returns null, Convert.ToInt32 yields 0 and 0 is cached.
        /// </summary>
        private int GetTableId(crmrecord record)
        {
            string entityName = record.entityname;

            if (_tableIdCache == null)
                _tableIdCache = new Dictionary<string, int>();

            if (!_tableIdCache.ContainsKey(entityName))
            {
                string tableId = CreateLookup().Lookup("Custom_Tables", new[] { "bord_caption" }, new[] { QuoteLiteral(entityName) }, "bord_tableid", true);
                _tableIdCache.Add(entityName, System.Convert.ToInt32(tableId));
            }

            return _tableIdCache[entityName];
        }

        /// <summary>
        /// For a parent of type quotes, orders or cases, sets comm_quoteid, comm_orderid or
        /// comm_caseid to the parent's id. For quotes and orders it also copies the parent's
        /// opportunityid when that is valid. Other parent types, or no parent, leave the record
        /// unchanged.
        /// </summary>
        private void SetCommunicationFields(crmrecord record, Transaction transaction, crmrecord parentRecord, Transaction parentTransaction)
        {
            if (parentRecord == null)
                return;

            string targetId = string.Empty;
            string opportunityId = string.Empty;
            switch (parentRecord.entityname)
            {
                case "quotes":
                    targetId = "quoteid";
                    opportunityId = "opportunityid";
                    break;
                case "orders":
                    targetId = "orderid";
                    opportunityId = "opportunityid";
                    break;
                case "cases":
                    targetId = "caseid";
                    break;
            }

            if (!string.IsNullOrEmpty(targetId))
            {
                // The parent id is read through the parent transaction's id field and converted
                // with Convert.ToInt32, so a null value becomes 0.
                int id = System.Convert.ToInt32(GetParentIdValue(parentRecord, parentTransaction).value);
                SOAPTransactionHelper.SetValueToField(record, "comm_" + targetId, id, IntManFieldTypeEnum.Integer, 0);
            }

            if (opportunityId != string.Empty)
            {
                recordfield oppId = SOAPTransactionHelper.FieldByName(parentRecord, opportunityId);
                if (oppId != null && SOAPTransactionHelper.IsIdValueValid(oppId.value))
                {   
                    SOAPTransactionHelper.SetValueToField(record, "comm_" + opportunityId,
                        oppId.value, IntManFieldTypeEnum.Integer, 0);
                }
            }
        }

        private void SetOpportunityFields(ref bool isRecordInsert, crmrecord record, Transaction transaction, crmrecord parentRecord, Transaction parentTransaction)
        {
            // We can't update the reference fields for an existing record. ({person,company}id) has no "set" value on Update.
            if (!isRecordInsert)
                return;

            // Fills oppo_primarypersonid from the company's comp_primarypersonid when it is not
            // already a valid id. The company is found through oppo_primarycompanyid.
            SetKeyForeignObject(record, "oppo_primarypersonid", "oppo_primarycompanyid", "company",
                "comp_companyid", "comp_primarypersonid");

            /* set Opportunity defaults */
            string baseCurrency = SystemSettings.Instance.BaseCurrency;
            // All currency-id fields take SystemSettings' base currency, passed as an Integer
            // field.
            SOAPTransactionHelper.SetDefaultValueToField(record, "oppo_Forecast_CID", baseCurrency, IntManFieldTypeEnum.Integer, 0);
            SOAPTransactionHelper.SetDefaultValueToField(record, "oppo_Total_CID", baseCurrency, IntManFieldTypeEnum.Integer, 0);
            SOAPTransactionHelper.SetDefaultValueToField(record, "oppo_Currency", baseCurrency, IntManFieldTypeEnum.Integer, 0);
            SOAPTransactionHelper.SetDefaultValueToField(record, "oppo_TotalOrders_CID", baseCurrency, IntManFieldTypeEnum.Integer, 0);
            SOAPTransactionHelper.SetDefaultValueToField(record, "oppo_totalQuotes_CID", baseCurrency, IntManFieldTypeEnum.Integer, 0);
            SOAPTransactionHelper.SetDefaultValueToField(record, "oppo_NoDiscAmtSum_CID", baseCurrency, IntManFieldTypeEnum.Integer, 0);

            // Forecast, certainty and every total or sum field are given 0 as their default.
            SOAPTransactionHelper.SetDefaultValueToField(record, "oppo_Forecast", 0, IntManFieldTypeEnum.Integer, 0);
            SOAPTransactionHelper.SetDefaultValueToField(record, "oppo_Certainty", 0, IntManFieldTypeEnum.Integer, 0);
            SOAPTransactionHelper.SetDefaultValueToField(record, "oppo_Total", 0, IntManFieldTypeEnum.Integer, 0);
            SOAPTransactionHelper.SetDefaultValueToField(record, "oppo_TotalOrders", 0, IntManFieldTypeEnum.Integer, 0);
            SOAPTransactionHelper.SetDefaultValueToField(record, "oppo_TotalShipments", 0, IntManFieldTypeEnum.Integer, 0);
            SOAPTransactionHelper.SetDefaultValueToField(record, "oppo_QuotePending", 0, IntManFieldTypeEnum.Integer, 0);
            SOAPTransactionHelper.SetDefaultValueToField(record, "oppo_TotalInvoices", 0, IntManFieldTypeEnum.Integer, 0);
            SOAPTransactionHelper.SetDefaultValueToField(record, "oppo_TotalQuotes", 0, IntManFieldTypeEnum.Integer, 0);
            SOAPTransactionHelper.SetDefaultValueToField(record, "oppo_NoDiscAmtSum", 0, IntManFieldTypeEnum.Integer, 0);
        }

        /// <summary>
        /// Without a parent transaction the parent id cannot be found, so isInserting is left
        /// exactly as the caller set it.
        /// </summary>
        private void SetPhoneFields(ref bool isInserting, crmrecord record, Transaction transaction, crmrecord parentRecord, Transaction parentTransaction)
        {
            if (parentTransaction == null)
                return;

            // Looks for an existing phonelink row with this phone's type on the same parent. If
            // one is found, its plink_phoneid is copied onto the record and the write becomes an
            // update.
            SetLinkedFields(ref isInserting, record, parentRecord, parentTransaction, "phonelink", 
                "plink_", "phoneid");
        }

        private void SetCaseFields(ref bool isInserting, crmrecord record, Transaction transaction, crmrecord parentRecord, Transaction parentTransaction)
        {
            //set required fields that are difficult to retrieve from transaction
            if (isInserting && String.IsNullOrEmpty(transaction.GetValueNullReturn("case_assigneduserid") as string))
            {
                // The assignee is the user whose logon matches _userId, looked up on every call.
                int userId = GetLoggedOnUserId();
                SOAPTransactionHelper.SetValueToField(record, "assigneduserid", userId, IntManFieldTypeEnum.Integer, 0);
            }
        }

        /// <summary>
        /// A solution inserted under a case copies the case's reference id. It uses the parent
        /// transaction's case_referenceid when set. Otherwise it looks the case up by caseid.
        /// Updates and solutions with other parents are left unchanged.
        /// </summary>
        private void SetSolutionFields(ref bool isInserting, crmrecord record, Transaction transaction, crmrecord parentRecord, Transaction parentTransaction)
        {
            if (isInserting && parentTransaction != null && parentTransaction.TransactionId == "cases")
            {
                string referenceId = parentTransaction.GetValueNullReturn("case_referenceid") as string;
                string[] lookupReturn = null;
                if (String.IsNullOrEmpty(referenceId))
                {
                    lookupReturn = CreateLookup().SageCRMLookupReturnMultipleValues("cases", new[] { "case_caseid" },
                        new[] { SOAPTransactionHelper.FieldByName(parentRecord, "caseid").value }, new[] { "case_referenceid", "case_assigneduserid" }, true);
                    // lookupReturn[0] is case_referenceid because it is the first of the two
                    // requested return columns.
                    referenceId = string.IsNullOrEmpty(referenceId) ? lookupReturn[0] : referenceId;
                }
                SOAPTransactionHelper.SetValueToField(record, "referenceid", referenceId, IntManFieldTypeEnum.String, 0);
            }
        }

        /// <summary>
        /// A parent id of 0 is not a valid id, so the other overload reads the parent id from the
        /// record through the transaction's id field.
        /// </summary>
        private void InsertInlineAddressRecords(bool isRecordInsert, string[] addressTypes, crmrecord record, Transaction transaction)
        {
            InsertInlineAddressRecords(isRecordInsert, addressTypes, record, transaction, 0);
        }

        /// <summary>
        /// Handles each address type prefix in turn. The transaction's set fields under the prefix
        /// become address fields, named by the text after their last dash. An isdefault field is
        /// not copied; instead it marks the address as the correspondence address when its value
        /// parses as true or equals Y. Examples: True and Y mark it, N does not. The address is
        /// then found or created with its address_link row and type, and a marked address becomes
        /// the record's PrimaryAddressId.
        /// </summary>
        private void InsertInlineAddressRecords(bool isRecordInsert, string[] addressTypes, crmrecord record, Transaction transaction, int parentEntityRecordId)
        {
            // On Version70 addresses are built as nested records in SetFieldsToRecord instead.
            if (SystemSettings.Instance.Version == SageCRMVersion.Version70)
                return;

            foreach (string type in addressTypes)
            {
                List<string> fieldsTypeList = GetLinkedFields(transaction, type);

                if (fieldsTypeList.Count <= 0)
                    continue;

                List<recordfield> fieldsToAdd = new List<recordfield>();
                bool isCorrespondence = false;
                // The link type is the text after the last dash of the prefix; for example, a
                // prefix ending in -Billing gives Billing.
                string linkTypeAsString = LinkTypeFromTypeString(type);

                foreach (string field in fieldsTypeList)
                {
                    string fieldName = FieldNameFromField(field);
                    if (!transaction.IsFieldSet(field)) 
                        continue;

                    var fieldValue = transaction.GetValue(field);
                    if(field.EndsWith("isdefault"))
                    {
                        bool isValidBool = false;
                        bool.TryParse(fieldValue.ToString(), out isValidBool);
                        if (isValidBool || fieldValue.ToString() == "Y")
                            isCorrespondence = true;
                    }
                    else
                        fieldsToAdd.Add(SOAPTransactionHelper.CreateField(fieldName, IntManFieldTypeEnum.String, fieldValue, 0));
                }

                if (fieldsToAdd.Count > 0)
                {
                    // Decides which addr_ and adli_ reference column carries the parent id:
                    // companyid for a company, personid for anything else.
                    string parentReferenceField = (record.entityname == "company") ? "companyid" : "personid";
                    int createdEntityId;

                    // A valid explicit id is used when addresses belong to the inline person,
                    // whose id is not in the transaction's id field. Otherwise the id is resolved
                    // from the record.
                    if(SOAPTransactionHelper.IsIdValueValid(parentEntityRecordId))
                    {
                        InsertUnderscoreLinkingRecordWithEntityRecord(fieldsToAdd, record, transaction, parentReferenceField, parentEntityRecordId,
                            linkTypeAsString, "address", "addr_", "addressid",
                            "address_link", "adli_", "addresslinkid", out createdEntityId);
                    }
                    else
                    {
                        InsertUnderscoreLinkingRecordWithEntityRecord(fieldsToAdd, record, transaction, parentReferenceField,
                            linkTypeAsString, "address", "addr_", "addressid",
                            "address_link", "adli_", "addresslinkid", out createdEntityId);
                    }

                    // Writes the new or matched address id into PrimaryAddressId and sends the
                    // whole record as an update, once per marked address type.
                    if (isCorrespondence)
                        UpdatePrimaryReferencedEntityField(record, createdEntityId, "PrimaryAddressId");
                }
            }
        }

        /// <summary>
        /// Resolves the parent's id from the record through the transaction's id field. An invalid
        /// value becomes 0, which makes SetLinkedFields treat every linked record as an insert.
        /// </summary>
        private void InsertInlineLinkRecord(bool isRecordInsert, crmrecord parent, crmrecord record, Transaction transaction,
           string parentEntityPfx, string[] linkedFieldTypes, string linkedEntityId, string linkTableEntityId, string linkTableFieldId, string linkTableEntityPfx)
        {
            recordfield field = GetParentIdValue(record, transaction);
            int id = SOAPTransactionHelper.IsIdValueValid(field.value) ? Converter.ConvertTo<int>(field.value) : 0;

            InsertInlineLinkRecord(isRecordInsert, parent, record, transaction, parentEntityPfx, id, 
                linkedFieldTypes, linkedEntityId, linkTableEntityId, linkTableFieldId, linkTableEntityPfx);
        }

        /// <summary>
        /// For each type prefix that has fields in the transaction, builds a phone or email record
        /// from the set fields and adds the type. SetLinkedFields then decides between insert and
        /// update by finding an existing link row of that type on the parent. An insert stores the
        /// returned crmid in the link-prefixed id field. InsertLinkRecord then writes a new link
        /// row, but only for inserts on Version71. Prefixes with no set fields are skipped.
        /// </summary>
        private void InsertInlineLinkRecord(bool isRecordInsert, crmrecord parent, crmrecord record, Transaction transaction,
            string parentEntityPfx, int parentEntityRecordId, string[] linkedFieldTypes, string linkedEntityId, string linkTableEntityId, string linkTableFieldId, string linkTableEntityPfx)
        {
            if (SystemSettings.Instance.Version == SageCRMVersion.Version70)
                return;

            foreach (string type in linkedFieldTypes)
            {
                List<string> fieldsTypeList = GetLinkedFields(transaction, type);

                if (fieldsTypeList.Count <= 0)
                    continue;

                string linkTypeAsString = LinkTypeFromTypeString(type);
                List<recordfield> fieldsToAdd = SetTransactionFieldToFieldList(transaction, fieldsTypeList);

                if (fieldsToAdd.Count > 0)
                {
                    fieldsToAdd.Add(SOAPTransactionHelper.CreateField(FIELD_PHONE_TYPE, IntManFieldTypeEnum.String, linkTypeAsString, 0));

                    // Copied so that each type starts from the caller's flag; a match found for
                    // one type does not turn the next type into an update.
                    bool recordInsert = isRecordInsert;

                    crmrecord linkableRecord = SOAPTransactionHelper.CreateRecord(linkedEntityId, fieldsToAdd);
                    SetLinkedFields(ref recordInsert, linkableRecord, record, parentEntityRecordId, linkTableEntityId, linkTableEntityPfx, linkTableFieldId);

                    if (recordInsert)
                    {
                        // The first returned record is cast to crmid and its crmid1 holds the id
                        // of the new row. For a phone, the value is stored as plink_phoneid.
                        crmid id = (crmid)SOAPTransactionHelper.InsertSageCRMRecord(_sessionHeader, _webservice, linkedEntityId, linkableRecord).result.records[0];
                        SOAPTransactionHelper.SetValueToField(linkableRecord, linkTableEntityPfx + linkTableFieldId, id.crmid1, IntManFieldTypeEnum.Integer, 0);
                    }
                    else
                        SOAPTransactionHelper.UpdateSageCRMRecord(_sessionHeader, _webservice, linkedEntityId, linkableRecord);

                    InsertLinkRecord(recordInsert, record, parentEntityRecordId, linkableRecord, linkedEntityId, linkTableEntityId, linkTableFieldId);
                }
            }
        }

        /// <summary>
        /// Example: a prefix ending -Business returns Business. With no dash, LastIndexOf gives -1
        /// and the whole string is returned.
        /// </summary>
        private string LinkTypeFromTypeString(string type)
        {
            return type.Substring(type.LastIndexOf("-") + 1);
        }

        /// <summary>
        /// Returns the segment before the last dash, bounded by the previous dash or, failing that,
        /// by an underscore. Example: a_b-phone-Home gives phone, and a_phone-Home gives phone too.
        /// An exception is thrown when neither bound exists.
        /// </summary>
        private string EntityTypeFromField(string fieldId)
        {
            int lastDashIndex = fieldId.LastIndexOf("-");
            int indexTarget = fieldId.LastIndexOf("-", lastDashIndex-1);

            if(indexTarget == -1)
            {
                indexTarget = fieldId.LastIndexOf('_', lastDashIndex);
            }

            if(indexTarget == -1)
            {
                throw new Exception("fieldname not formatted.");
            }

            return fieldId.Substring(indexTarget + 1, lastDashIndex - indexTarget - 1);
        }

        /// <summary>
        /// Keeps the text after the last dash, so a-pers_firstname yields pers_firstname. An id
        /// with no dash is returned unchanged.
        /// </summary>
        private string FieldNameFromField(string fieldId)
        {
            return fieldId.Substring(fieldId.LastIndexOf("-") + 1);
        }

        /// <summary>
        /// Creates or updates the company's inline person from fields starting with comp_person-.
        /// The person's own fields are taken from every field id with exactly one dash, so ids with
        /// more dashes are left to the nested phone, email and address passes. On an update with a
        /// valid comp_primarypersonid, that person is updated. Otherwise a new person is inserted
        /// and becomes the company's PrimaryPersonId. The person's phones, emails and addresses
        /// then use its id as their parent.
        /// </summary>
        private void InsertInlinePersonRecord(bool isRecordInsert, crmrecord parent, Transaction parentTransaction, crmrecord record, Transaction transaction)
        {
            if (SystemSettings.Instance.Version == SageCRMVersion.Version70)
                return;
            
            if (GetLinkedFields(transaction, "comp_person-").Count <= 0)
                return;

            string pfx = "comp_person-";
            List<string> fieldsTypeList = transaction.Definition.FieldIds().FindAll((i)=> i.Count(f=> f=='-') == 1);

            List<recordfield> fieldsToAdd = SetTransactionFieldToFieldList(transaction, fieldsTypeList);
            recordfield phoneTypeField = fieldsToAdd.FirstOrDefault(i => i.name == FIELD_PHONE_TYPE);
            // A copied field named type becomes the person_link type. When it is absent the type
            // is null, and UpdateUnderscoreLinkTableType then leaves the link row untouched.
            string phoneType = phoneTypeField != null ? phoneTypeField.value : null;
            bool isRecordDoesntExists = false;
            int entityId = 0;
            crmrecord personRecord = null;
            string parentCompanyId = string.Empty;
          
            if (!isRecordInsert)
            {
                parentCompanyId = GetParentIdValue(record, transaction).value;
                // Finds the company's current primary person by its company id. Only a valid id
                // makes the person path update instead of insert.
                string primaryPersonId = CreateLookup().Lookup("company", new[] { "comp_companyid" }, new[] { parentCompanyId }, "comp_primarypersonid", true);
                
                if (SOAPTransactionHelper.IsIdValueValid(primaryPersonId))
                {
                    entityId = Converter.ConvertTo<int>(primaryPersonId);
                    isRecordDoesntExists = true;
                }
            }
            if (isRecordDoesntExists)
            {
                // Uses the company id read above as the parent id, so the person_link lookup is
                // skipped and the known person is updated.
                int parentIndex = Converter.ConvertTo<int>(parentCompanyId);
                personRecord = InsertUnderscoreLinkingRecordWithEntityRecord(fieldsToAdd, record, transaction, "companyid", parentIndex, phoneType, "person", "pers_", "personid",
                    entityId, "person_link", "peli_", "personlinkid", out entityId);
            }
            else
            {
                personRecord = InsertUnderscoreLinkingRecordWithEntityRecord(fieldsToAdd, record, transaction, "companyid", phoneType, "person", "pers_", "personid",
                   "person_link", "peli_", "personlinkid", out entityId);
                UpdatePrimaryReferencedEntityField(record, entityId, "PrimaryPersonId");
            }
           

            string[] sageCrmPhoneTypes = _metaExtender.GetPhoneTypes("person");
            // Rewrites each person type prefix from pers_ to comp_person-. The prefixes then match
            // the inline field ids in the company transaction rather than those of a person
            // transaction.
            sageCrmPhoneTypes = Enumerable.ToArray<string>(Array.ConvertAll(sageCrmPhoneTypes, s => s.Replace("pers_", pfx)));
            InsertInlineLinkRecord(isRecordInsert, parent, personRecord, transaction, "pers_", entityId, 
                sageCrmPhoneTypes, "phone", "phonelink", "phoneid", "plink_");
                
            string[] sageCrmEmailTypes = _metaExtender.GetEmailTypes("person");
            sageCrmEmailTypes = Enumerable.ToArray<string>(Array.ConvertAll(sageCrmEmailTypes, s => s.Replace("pers_", pfx)));
            InsertInlineLinkRecord(isRecordInsert, parent, personRecord, transaction, "pers_", entityId, 
                sageCrmEmailTypes, "email", "emaillink", "emailid", "elink_");

            string[] sageCrmAddressTypes = _metaExtender.GetAddressTypes("person");
            sageCrmAddressTypes = Enumerable.ToArray<string>(Array.ConvertAll(sageCrmAddressTypes, s => s.Replace("pers_", pfx)));
            InsertInlineAddressRecords(isRecordInsert, sageCrmAddressTypes, personRecord, transaction, entityId);
        }

        /// <summary>
        /// Resolves the parent id from the parent record through the transaction's id field. An
        /// invalid value becomes 0 before the next overload runs.
        /// </summary>
        private crmrecord InsertUnderscoreLinkingRecordWithEntityRecord(List<recordfield> fieldsToAdd, crmrecord parentRecord, Transaction parentTransaction,
            string parentReferenceField, string entityRecordTypeId, string entityTableId, string entityTablePrefix, string entityReferenceField, 
            string linkTableEntity, string linkTableEntityPrefix, string linkReferenceIdField, out int createdEntityId)
        {
            recordfield field = GetParentIdValue(parentRecord, parentTransaction);
            int id = SOAPTransactionHelper.IsIdValueValid(field.value) ? Converter.ConvertTo<int>(field.value) : 0;

            return InsertUnderscoreLinkingRecordWithEntityRecord(fieldsToAdd, parentRecord, parentTransaction, parentReferenceField, id, entityRecordTypeId, 
                entityTableId, entityTablePrefix, entityReferenceField, linkTableEntity, linkTableEntityPrefix, linkReferenceIdField, out createdEntityId);
        }

        /// <summary>
        /// Searches the link table for a row of this type on this parent and returns its entity id
        /// column. Example: address_link with adli_type 'Billing' and adli_companyid 42 returns
        /// adli_addressid. Lookup failures are rethrown with the transaction id. An empty or
        /// invalid result becomes 0, which forces an insert.
        /// </summary>
        private crmrecord InsertUnderscoreLinkingRecordWithEntityRecord(List<recordfield> fieldsToAdd, crmrecord parentRecord, Transaction parentTransaction,
            string parentReferenceField, int parentEntityRecordId, string entityRecordTypeId, string entityTableId, string entityTablePrefix, string entityReferenceField,
            string linkTableEntity, string linkTableEntityPrefix, string linkReferenceIdField, out int createdEntityId)
        {
            string entityId = string.Empty;
            try
            {
                entityId = CreateLookup().Lookup(linkTableEntity, new[] { linkTableEntityPrefix + FIELD_PHONE_TYPE, linkTableEntityPrefix + parentReferenceField }, 
                    new[] { QuoteLiteral(entityRecordTypeId), parentEntityRecordId.ToString() }, linkTableEntityPrefix + entityReferenceField, false);
            }
            catch (SageCRMImportException ex)
            {
                throw new SageCRMImportException(String.Format(SageCRMRsrc.SOAP_IMPORT_REFERENCE_LOOKUP_ERR, parentTransaction.TransactionId, Environment.NewLine, ex.Message), string.Empty);
            }

            int id = SOAPTransactionHelper.IsIdValueValid(entityId) ? Converter.ConvertTo<int>(entityId) : 0;
            return InsertUnderscoreLinkingRecordWithEntityRecord(fieldsToAdd, parentRecord, parentTransaction, parentReferenceField, parentEntityRecordId,
                entityRecordTypeId, entityTableId, entityTablePrefix, entityReferenceField, id, linkTableEntity,
                linkTableEntityPrefix, linkReferenceIdField, out createdEntityId);
        }

        /// <summary>
        /// Adds the parent reference column, for example addr_companyid, to the caller's field
        /// list, so that list is changed. A valid entityId updates that entity. Otherwise a new
        /// entity is inserted and its returned id is written into the reference field. In both
        /// cases the link row's type is then set, and the record and id are handed back.
        /// </summary>
        private crmrecord InsertUnderscoreLinkingRecordWithEntityRecord(List<recordfield> fieldsToAdd, crmrecord parentRecord, Transaction parentTransaction,
            string parentReferenceField, int parentRecordEntityId, string entityRecordTypeId, string entityTableId, string entityTablePrefix, string entityReferenceField, 
            int entityId, string linkTableEntity, string linkTableEntityPrefix, string linkReferenceIdField, out int createdEntityId)
        {
            bool sageCRMInsert = false;
            fieldsToAdd.Add(SOAPTransactionHelper.CreateField(entityTablePrefix + parentReferenceField, 
                IntManFieldTypeEnum.Integer, parentRecordEntityId.ToString(), 0));

            /* Create New Entity - Address record when created isnt bound to companyid */
            crmrecord entityRecord = SOAPTransactionHelper.CreateRecord(entityTableId, fieldsToAdd);

            if(SOAPTransactionHelper.IsIdValueValid(entityId))
            {
                SOAPTransactionHelper.SetValueToField(entityRecord, entityTablePrefix + entityReferenceField, entityId.ToString(), IntManFieldTypeEnum.Integer, 0);
                entityId = Converter.ConvertTo<int>(entityId.ToString());
                sageCRMInsert = false;
            }
            else
            {
                sageCRMInsert = true;
            }

            // The insert result's first record is a crmid, whose crmid1 becomes both the out value
            // and the record's reference id.
            if (sageCRMInsert)
            {
                entityId = ((crmid)(SOAPTransactionHelper.InsertSageCRMRecord(_sessionHeader, _webservice, entityTableId, entityRecord).result.records[0])).crmid1;
                SOAPTransactionHelper.SetValueToField(entityRecord, entityTablePrefix + entityReferenceField, entityId, IntManFieldTypeEnum.Integer, 0);
            }
            else
                SOAPTransactionHelper.UpdateSageCRMRecord(_sessionHeader, _webservice, entityTableId, entityRecord);
            

            // Runs after the entity exists, because the link row is found by the entity's id.
            UpdateUnderscoreLinkTableType(entityRecordTypeId, entityReferenceField, linkTableEntity, linkTableEntityPrefix, linkReferenceIdField, entityId);

            createdEntityId = entityId;
            return entityRecord;
        }

        /// <summary>
        /// Finds the link row whose entity reference column equals recordId and reads its link id,
        /// such as adli_addresslinkid. It then updates only that row's type. A null type returns
        /// before any lookup.
        /// </summary>
        private void UpdateUnderscoreLinkTableType(string entityRecordTypeId, string entityReferenceField, string linkTableEntity, string linkTableEntityPrefix,
            string linkReferenceIdField, int recordId)
        {
            if (entityRecordTypeId == null)
                return;

            int addressLinkId = Converter.ConvertTo<int>(CreateLookup().Lookup(linkTableEntity, new[] { linkTableEntityPrefix + entityReferenceField },
                new[] { recordId.ToString() }, linkTableEntityPrefix + linkReferenceIdField, true));

            List<recordfield> fields = new List<recordfield>();
            fields.Add(SOAPTransactionHelper.CreateField(linkReferenceIdField, IntManFieldTypeEnum.Integer, addressLinkId, 0));
            fields.Add(SOAPTransactionHelper.CreateField(FIELD_PHONE_TYPE, IntManFieldTypeEnum.String, entityRecordTypeId, 0));

            crmrecord typedLinkedRecord = SOAPTransactionHelper.CreateRecord(linkTableEntity, fields);
            SOAPTransactionHelper.UpdateSageCRMRecord(_sessionHeader, _webservice, linkTableEntity, typedLinkedRecord);
        }

        /// <summary>
        /// Copies every set field among fieldIds, keeping the transaction's field type and naming
        /// each field by the text after its last dash. Unset fields are skipped, so the list may be
        /// empty.
        /// </summary>
        private List<recordfield> SetTransactionFieldToFieldList(Transaction transaction, List<string> fieldIds)
        {
            List<recordfield> fieldsList = new List<recordfield>();
            foreach (string fieldId in fieldIds)
            {
                string fieldName = FieldNameFromField(fieldId);
                if (transaction.IsFieldSet(fieldId))
                    fieldsList.Add(SOAPTransactionHelper.CreateField(fieldName, transaction.GetType(fieldId), transaction.GetValue(fieldId), 0));
            }

            return fieldsList;
        }

        /// <summary>
        /// Writes the id into the named field and sends the entire record as an update, not just
        /// that one field.
        /// </summary>
        private void UpdatePrimaryReferencedEntityField(crmrecord record, int primaryEntityId, string primaryFieldId)
        {
            SOAPTransactionHelper.SetValueToField(record, primaryFieldId, primaryEntityId, IntManFieldTypeEnum.Integer, 0);
            SOAPTransactionHelper.UpdateSageCRMRecord(_sessionHeader, _webservice, record.entityname, record);
        }

        /// <summary>
        /// After a solution is inserted under a case, adds a solutionlink row joining the case id
        /// and the solution id. Updates, and solutions without a case parent, add nothing.
        /// </summary>
        private void InsertLinkedRecordForCase(bool isRecordInsert, crmrecord parent, Transaction parentTransaction, crmrecord record, Transaction transaction)
        {
            if (isRecordInsert && parentTransaction != null && parentTransaction.TransactionId == "cases")
            {
                int caseId = Converter.ConvertTo<int>(GetParentIdValue(parent, parentTransaction).value);
                int solutionId = Converter.ConvertTo<int>(SOAPTransactionHelper.FieldByName(record, "solutionid").value);

                List<recordfield> fields = new List<recordfield>();
                fields.Add(SOAPTransactionHelper.CreateField("slnk_case_caseid", IntManFieldTypeEnum.Integer, caseId, 0));
                fields.Add(SOAPTransactionHelper.CreateField("slnk_soln_solutionid", IntManFieldTypeEnum.Integer, solutionId, 0));

                crmrecord result = SOAPTransactionHelper.CreateRecord("solutionlink", fields);
                SOAPTransactionHelper.InsertSageCRMRecord(_sessionHeader, _webservice, "solutionlink", result);
            }
        }

        /// <summary>
        /// Resolves the parent id through the transaction's id field; an invalid value becomes 0,
        /// which the next overload treats as an insert.
        /// </summary>
        private void SetLinkedFields(ref bool isInserting, crmrecord record, crmrecord parentRecord, Transaction parentTransaction,
            string foreignEntityId, string foreignEntityPfx, string fieldName)
        {
            recordfield field = GetParentIdValue(parentRecord, parentTransaction);
            int id = SOAPTransactionHelper.IsIdValueValid(field.value) ? Converter.ConvertTo<int>(field.value) : 0;

            SetLinkedFields(ref isInserting, record, parentRecord, id, foreignEntityId, foreignEntityPfx, fieldName);
        }

        /// <summary>
        /// Searches the link entity for a row with the record's type, the parent's table id and the
        /// parent id. Example: phonelink with plink_type 'Business', plink_entityid 5 and
        /// plink_recordid 42. A match copies its id into the record, such as plink_phoneid, and
        /// sets isInserting false. An empty type, an invalid parent id or no match sets it true.
        /// Version70 returns with the flag unchanged.
        /// </summary>
        private void SetLinkedFields(ref bool isInserting, crmrecord record, crmrecord parentRecord, int parentRecordId, 
            string foreignEntityId, string foreignEntityPfx, string fieldName)
        {
            if (SystemSettings.Instance.Version == SageCRMVersion.Version70)
                return;

            recordfield type = SOAPTransactionHelper.FieldByName(record, FIELD_PHONE_TYPE);
            if (!string.IsNullOrEmpty(type.value) && SOAPTransactionHelper.IsIdValueValid(parentRecordId))
            {
                string field = foreignEntityPfx + fieldName;
                string fieldValue = string.Empty;

                try
                {
                    fieldValue = CreateLookup().Lookup(foreignEntityId, new[] { foreignEntityPfx + FIELD_PHONE_TYPE, foreignEntityPfx + "entityid", foreignEntityPfx + "recordid" },
                     new[] { QuoteLiteral(type.value), GetTableId(parentRecord).ToString(), parentRecordId.ToString() },
                     field, false);
                }
                catch (SageCRMImportException ex)
                {
                    // The lookup error is rethrown with the parent entity's name added to the
                    // message.
                    throw new SageCRMImportException(String.Format(SageCRMRsrc.SOAP_IMPORT_REFERENCE_LOOKUP_ERR, parentRecord.entityname, Environment.NewLine, ex.Message), string.Empty);
                }

                if (!string.IsNullOrEmpty(fieldValue))
                {
                    SOAPTransactionHelper.SetValueToField(record, field, fieldValue, IntManFieldTypeEnum.Integer, 0);
                    isInserting = false;
                    return;
                }
            }

            isInserting = true;
        }

        /// <summary>
        /// Returns the transaction field ids starting with the prefix. The list is cached per
        /// prefix, so later calls return the same list object regardless of the transaction passed.
        /// </summary>
        private List<string> GetLinkedFields(Transaction transaction, string linkedFieldType)
        {
            if (!_cachedLinkedFields.ContainsKey(linkedFieldType))
            {
                List<string> fieldsTypeList = transaction.Definition.FieldIds().FindAll((o) => o.StartsWith(linkedFieldType));
                _cachedLinkedFields.Add(linkedFieldType, fieldsTypeList);
            }

            return _cachedLinkedFields[linkedFieldType];
        }

        /// <summary>
        /// Fills a missing or invalid local id from a foreign row. It reads the local query field's
        /// value, for example a company id of 42. It then looks up foreignEntity where
        /// foreignQueryFldId equals that value and writes the returned column, for example that
        /// company's comp_primarypersonid. A null lookup result leaves the field unset.
        /// </summary>
        private void SetKeyForeignObject(crmrecord record, string localFieldId, string localQueryFieldId, string foreignEntity, string foreignQueryFldId, string foreignReturnFldId)
        {
            string localField = SOAPTransactionHelper.CRMFieldName(localFieldId);
            string localQueryField = SOAPTransactionHelper.CRMFieldName(localQueryFieldId);
            
            recordfield opportunityCompanyField = SOAPTransactionHelper.FieldByName(record, localField);

            if (opportunityCompanyField == null || !SOAPTransactionHelper.IsIdValueValid(opportunityCompanyField.value))
            {
                string value = SOAPTransactionHelper.FieldByName(record, localQueryField).value;
                string id = CreateLookup().Lookup(foreignEntity, new string[] { foreignQueryFldId }, new string[] { value }, foreignReturnFldId, true);

                if (id != null)
                    SOAPTransactionHelper.SetValueToField(record, localField, id, IntManFieldTypeEnum.Integer, 0);
            }
        }

        /// <summary>
        /// Finds the parent's id field by taking the transaction's id field name and mapping it
        /// with CRMFieldName. The matching field is returned, or whatever FieldByName yields when
        /// it is absent.
        /// </summary>
        private static recordfield GetParentIdValue(crmrecord parentRecord, Transaction parentTransaction)
        {
            string parentEntityField = SOAPTransactionHelper.CRMFieldName(SOAPTransactionHelper.GetIdField(parentTransaction, true));
            return SOAPTransactionHelper.FieldByName(parentRecord, parentEntityField);
        }

        /// <summary>
        /// Without a parent transaction no parent id can be read, so no link row is written.
        /// </summary>
        private void InsertLinkRecord(bool isRecordInsert, crmrecord parent, Transaction parentTransaction, crmrecord record, string entityId,
            string linkEntity, string referenceField)
        {
            if (parentTransaction == null)
                return;

            InsertLinkRecord(isRecordInsert, parent, Converter.ConvertTo<int>(GetParentIdValue(parent, parentTransaction).value), record, entityId, linkEntity, referenceField);
        }

        /// <summary>
        /// Only inserts on Version71 write a link row. The row holds the parent's table id, the
        /// parent id, the linked record's reference id and its type. A null records array in the
        /// insert result throws an import exception naming entityId.
        /// </summary>
        private void InsertLinkRecord(bool isRecordInsert, crmrecord parent, int parentTransactionId, crmrecord record, 
            string entityId, string linkEntity, string referenceField)
        {
            if (SystemSettings.Instance.Version == SageCRMVersion.Version71 && isRecordInsert)
            {
                List<recordfield> fieldsToAdd = new List<recordfield>();
                fieldsToAdd.Add(SOAPTransactionHelper.CreateField("entityid", IntManFieldTypeEnum.Integer, GetTableId(parent), 0));
                fieldsToAdd.Add(SOAPTransactionHelper.CreateField("recordid", IntManFieldTypeEnum.Integer, parentTransactionId, 0));
                fieldsToAdd.Add(SOAPTransactionHelper.CreateField(referenceField, IntManFieldTypeEnum.Integer,
                    SOAPTransactionHelper.FieldByName(record, referenceField).value, 0));
                fieldsToAdd.Add(SOAPTransactionHelper.CreateField(FIELD_PHONE_TYPE, IntManFieldTypeEnum.String,
                    SOAPTransactionHelper.FieldByName(record, FIELD_PHONE_TYPE).value, 0));

                crmrecord entityLink = SOAPTransactionHelper.CreateRecord(linkEntity, fieldsToAdd);
                if (SOAPTransactionHelper.InsertSageCRMRecord(_sessionHeader, _webservice, linkEntity, entityLink).result.records == null)
                {
                    throw new SageCRMImportException(String.Format(SageCRMRsrc.SOAP_IMPORT_INSERT_RECORD_LINK_FAILURE, entityId), string.Empty);
                }
            }
        }

        /// <summary>
        /// Builds the same link row as InsertLinkRecord. It uses the session header and web service
        /// passed in, and reads the parent id through the parent transaction each time.
        /// </summary>
        private void UpdateAddressLinkRecord(bool isRecordInsert, crmrecord parent, Transaction parentTransaction, crmrecord record, Transaction transaction, string entityId,
                                            SessionHeader sessionHeader, WebServiceSoapPort webservice, string linkEntity, string referenceField)
        {
            if (SystemSettings.Instance.Version == SageCRMVersion.Version71 && isRecordInsert)
            {
                List<recordfield> fieldsToAdd = new List<recordfield>();
                fieldsToAdd.Add(SOAPTransactionHelper.CreateField("entityid", IntManFieldTypeEnum.Integer, GetTableId(parent), 0));
                fieldsToAdd.Add(SOAPTransactionHelper.CreateField("recordid", IntManFieldTypeEnum.Integer,
                    GetParentIdValue(parent, parentTransaction).value, 0));
                fieldsToAdd.Add(SOAPTransactionHelper.CreateField(referenceField, IntManFieldTypeEnum.Integer,
                    SOAPTransactionHelper.FieldByName(record, referenceField).value, 0));
                fieldsToAdd.Add(SOAPTransactionHelper.CreateField(FIELD_PHONE_TYPE, IntManFieldTypeEnum.String,
                    SOAPTransactionHelper.FieldByName(record, FIELD_PHONE_TYPE).value, 0));

                crmrecord entityLink = SOAPTransactionHelper.CreateRecord(linkEntity, fieldsToAdd);
                if (SOAPTransactionHelper.InsertSageCRMRecord(sessionHeader, webservice, linkEntity, entityLink).result.records == null)
                {
                    throw new SageCRMImportException(String.Format(SageCRMRsrc.SOAP_IMPORT_INSERT_RECORD_LINK_FAILURE, entityId), string.Empty);
                }
            }
        }

        private int GetLoggedOnUserId()
        {
            //Find the user
            string result = CreateLookup().Lookup("users", new string[1] { "user_logon" },
                new string[1] { _userId }, "user_userid", true);

            // The lookup result is converted to an int user id.
            return Converter.ConvertTo<int>(result);
        }

        /// <summary>
        /// A new lookup is created and initialised with _system on every call; none is reused
        /// across calls.
        /// </summary>
        private SageCRMLookup CreateLookup()
        {
            SageCRMLookup lookupService = new SageCRMLookup();
            lookupService.Initialise(_system);

            return lookupService;
        }

        /// <summary>
        /// Wraps the value in single quotes and doubles any quotes inside it, and a null value
        /// becomes an empty quoted string. Example: O'Neil becomes 'O''Neil'.
        /// </summary>
        private static string QuoteLiteral(string value)
        {
            return "'" + (value ?? string.Empty).Replace("'", "''") + "'";
        }
    }
}
