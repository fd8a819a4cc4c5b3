/*
 * Adds fields to company and person record metadata for the linked phone, email and address types
 * defined in the custom_captions table. For each type family, AddKnownLinkedTypes queries
 * custom_captions through SDataIterator and builds a map from keys such as "comp_phone-<code>" to
 * descriptions. AddKnownRecords then adds one string field per key for each name in the matching
 * SageCRMConstants array. Company records also get the person fields from the metadata document,
 * renamed from pers_ to comp_person-. The public Get*Types methods cache key arrays per parent ID,
 * while the private ones query on every call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Pelrobex.Resources;
using Pelrobex.Utils.DTO;

namespace Pelrobex.Connectors.SageCRM
{
    class SOAPImportMetaDataExtender
    {
        /// <summary>
        /// Only set by the two-argument constructor; without it ExtendCompanyRecord adds company
        /// types alone.
        /// </summary>
        private readonly MetaDataDocument _metaDataDocument;
        private readonly SystemConnectorDTO _system;

        private readonly Dictionary<string, string[]> _cachedAddressTypes = new Dictionary<string, string[]>();
        private readonly Dictionary<string, string[]> _cachedEmailTypes = new Dictionary<string, string[]>();
        private readonly Dictionary<string, string[]> _cachedPhoneTypes = new Dictionary<string, string[]>();

	    private readonly string[] returnFields = new string[] { "capt_code", "capt_UK" };


        public SOAPImportMetaDataExtender(SystemConnectorDTO system)
        {
            _system = system;
        }

        public SOAPImportMetaDataExtender(MetaDataDocument metaDataDocument, SystemConnectorDTO system)
        {
            _system = system;
            _metaDataDocument = metaDataDocument;
        }

        public void ExtendCompanyRecord(RecordAttributes record)
        {
            // company known types
            this.AddKnownRecords(record, this.GetPhoneTypesPrivate(record.Id), SageCRMConstants.PHONE_FIELDS);
            this.AddKnownRecords(record, this.GetEmailTypesPrivate(record.Id), SageCRMConstants.EMAIL_FIELDS);
            this.AddKnownRecords(record, this.GetAddressTypesPrivate(record.Id), SageCRMConstants.ADDRESS_FIELDS);

            // duplicate fields from extended contact onto the company record
            if (_metaDataDocument != null && _metaDataDocument.Contains("person"))
            {
                // An import with no records is filled first through UpdateImport, so the indexer
                // below can find the person record.
                var personImport = _metaDataDocument["person"];
                if (personImport.Records.Count == 0)
                    new SDataMetaRetriever(_system).UpdateImport(_metaDataDocument, true, "person");
                
                // Fields are cloned so that renaming them below leaves the person import's own
                // fields unchanged.
                personImport["person"].Fields.ForEach(f => record.Fields.Add((FieldAttributes)f.Clone()));

                // person known types
                this.AddKnownRecords(record, this.GetPhoneTypesPrivate("person"), SageCRMConstants.PHONE_FIELDS);
                this.AddKnownRecords(record, this.GetEmailTypesPrivate("person"), SageCRMConstants.EMAIL_FIELDS);
                this.AddKnownRecords(record, this.GetAddressTypesPrivate("person"), SageCRMConstants.ADDRESS_FIELDS);

                // only replace those fields prefaced with 'pers_'
                record.Fields.FindAll(i => i.Id.StartsWith("pers_")).ForEach(i =>
                                                                                {
                                                                                    i.Id = "comp_" + i.Id.Replace("pers_", "person-");
                                                                                    i.Description = string.Format(SageCRMRsrc.SOAP_IMPORT_DEF_CONTACT_DESC, i.Description);
                                                                                });
            }
        }

        public void ExtendPersonRecord(RecordAttributes record)
        {
            // contact specific
            this.AddKnownRecords(record, this.GetPhoneTypesPrivate(record.Id), SageCRMConstants.PHONE_FIELDS);
            this.AddKnownRecords(record, this.GetEmailTypesPrivate(record.Id), SageCRMConstants.EMAIL_FIELDS);
            this.AddKnownRecords(record, this.GetAddressTypesPrivate(record.Id), SageCRMConstants.ADDRESS_FIELDS);
        }

        /// <summary>
        /// This is to support multi-fields as defined in custom_captions called 'Link_Comp...' and 'Link_Pers...'
        /// </summary>
        public string[] GetPhoneTypes(string parentId)
        {
            // The first call for a parent ID runs the query; later calls return the same stored
            // array, so changes in custom_captions after that are not seen.
            if (!_cachedPhoneTypes.ContainsKey(parentId))
            {
                var keys = GetPhoneTypesPrivate(parentId).Keys;
                var result = new string[keys.Count];
                keys.CopyTo(result, 0);

                _cachedPhoneTypes.Add(parentId, result);
            }

            return _cachedPhoneTypes[parentId];
        }

        /// <summary>
        /// This is to support multi-fields as defined in custom_captions called 'Link_Comp...' and 'Link_Pers...'
        /// </summary>
        public string[] GetEmailTypes(string parentId)
        {
            if (!_cachedEmailTypes.ContainsKey(parentId))
            {
                var keys = GetEmailTypesPrivate(parentId).Keys;
                var result = new string[keys.Count];
                keys.CopyTo(result, 0);

                _cachedEmailTypes.Add(parentId, result);
            }

            return _cachedEmailTypes[parentId];
        }

        /// <summary>
        /// This is to support multi-fields as defined in custom_captions called 'Link_Comp...' and 'Link_Pers...'
        /// </summary>
        public string[] GetAddressTypes(string parentId)
        {
            if (!_cachedAddressTypes.ContainsKey(parentId))
            {
                var keys = GetAddressTypesPrivate(parentId).Keys;
                var result = new string[keys.Count];
                keys.CopyTo(result, 0);

                _cachedAddressTypes.Add(parentId, result);
            }

            return _cachedAddressTypes[parentId];
        }

        private Dictionary<string, string> GetPhoneTypesPrivate(string parentId)
        {
            return AddKnownLinkedTypes(parentId, "phone", "Phon");
        }

        private Dictionary<string, string> GetEmailTypesPrivate(string parentId)
        {
            return AddKnownLinkedTypes(parentId, "email", "Emai");
        }

        private Dictionary<string, string> GetAddressTypesPrivate(string parentId)
        {
            return AddKnownLinkedTypes(parentId, "address", "Addr");
        }

        private void AddKnownRecords(RecordAttributes record, Dictionary<string, string> types, string[] fieldArray)
        {
            // Example: key "comp_phone-Main" with description "phone Main" and field name "f"
            // gives the ID "comp_phone-Main-f" and, after title casing, the description "Phone
            // Main F".
            foreach (var key in types.Keys)
            {
                foreach (var field in fieldArray)
                {
                    string fieldId = string.Format("{0}{1}{2}", key, "-", field);
                    string description = string.Format("{0} {1}", types[key], field);
                    description = System.Globalization.CultureInfo.CurrentCulture.TextInfo.ToTitleCase(description);

                    record.Fields.Add(new FieldAttributes { Id = fieldId, Description = description, FieldType = IntManFieldTypeEnum.eString });
                }
            }
        }

        /// <summary>
        /// Builds the caption family name from the parent and type, then maps each matching caption
        /// row to a field key prefix and a description.
        /// </summary>
        private Dictionary<string, string> AddKnownLinkedTypes(string parentId, string linkedEntity, string shortenedLinkedEntity)
        {
            var familyFormat = "Link_{0}{1}";
            // Any parent ID other than "company" is treated as a person.
            var familyPrefix = (parentId == "company") ? "Comp" : "Pers";
            var idPrefix = (parentId == "company") ? "comp_" : "pers_";

            var format = string.Format(familyFormat, familyPrefix, shortenedLinkedEntity);
            var possibleTypes = new Dictionary<string, string>();

            // Example: parent "company" and "Phon" give the filter capt_family = 'Link_CompPhon'
            // and capt_familytype = 'Links'.
            var query = new SDataQueryGenerator(true, "custom_captions", "capt_family = '" + format + "' and capt_familytype = 'Links'");

            var iterator = new SDataIterator(query, _system);

            while (iterator.MoveNext())
            {
                // Rows are read by capt_code and capt_US, so a row with code "Main" gives the key
                // "comp_phone-Main" and the description "phone " plus its US caption.
                var values = iterator.GetValues(new string[] { "capt_code", "capt_US" });
                string linkType = string.Format("{0}{1}{2}", idPrefix + linkedEntity, "-", values[0]);
                string linkDesc = string.Format("{0} {1}", linkedEntity, values[1]);

                // Dictionary.Add throws on a repeated key, so two rows with the same capt_code in
                // one family make the whole call fail.
                possibleTypes.Add(linkType, linkDesc);
            }

            return possibleTypes;
        }
	}
}
