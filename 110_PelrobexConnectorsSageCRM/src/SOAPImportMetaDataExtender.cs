/*
 * Adds synthetic fields for phone, email and address link types to Sage CRM import metadata. For a
 * company or person record it queries custom_captions for the link types configured for that
 * entity and adds one field per type and known field suffix. For a company it also copies in the
 * person fields and renames them under a company prefix. The public Get*Types methods return the
 * same type ids, cached per parent id.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Pelrobex.Resources;
using Pelrobex.Utils.DTO;

namespace Pelrobex.Connectors.SageCRM
{
    class SOAPImportMetaDataExtender
    {
        #region private
        readonly MetaDataDocument _metaDataDocument;
        readonly SystemConnectorDTO _system;
        /// <summary>
        /// Caches keyed by parent id; each is filled on the first request for that parent and never
        /// refreshed afterwards.
        /// </summary>
        readonly Dictionary<string, string[]> _cachedAddressTypes = new Dictionary<string, string[]>();
        readonly Dictionary<string, string[]> _cachedEmailTypes = new Dictionary<string, string[]>();
        readonly Dictionary<string, string[]> _cachedPhoneTypes = new Dictionary<string, string[]>();
        readonly string[] returnFields = new string[] {"capt_code", "capt_UK"};
        #endregion
        public SOAPImportMetaDataExtender(SystemConnectorDTO system)
		{
			_system = system;
		}

		public SOAPImportMetaDataExtender(MetaDataDocument metaDataDocument, SystemConnectorDTO system)
		{
			_system = system;
			_metaDataDocument = metaDataDocument;
		}

		/// <summary>
		/// Person fields and person link fields are added after the company's own link fields.
		/// Every field starting with pers_ is then renamed, so pers_firstname becomes
		/// comp_person-firstname.
		/// </summary>
		public void ExtendCompanyRecord(RecordAttributes record)
		{
			AddKnownRecords(record, GetPhoneTypesPrivate(record.Id), SageCRMConstants.PHONE_FIELDS);
			AddKnownRecords(record, GetEmailTypesPrivate(record.Id), SageCRMConstants.EMAIL_FIELDS);
			AddKnownRecords(record, GetAddressTypesPrivate(record.Id), SageCRMConstants.ADDRESS_FIELDS);

			if (_metaDataDocument != null) // try to append the person record to the existing record
			{
				if (_metaDataDocument.Contains("person"))
				{

					SystemImport file = _metaDataDocument["person"];
					// An empty person import is first filled from the server so that its fields
					// can be copied.
					if (file.Records.Count == 0)
						new SDataMetaRetriever(_system).UpdateImport(_metaDataDocument, true, "person");

				    // Clones the fields so that the renaming below does not change the person
				    // import's own definitions.
				    file["person"].Fields.ForEach(f => record.Fields.Add((FieldAttributes)f.Clone()));

					AddKnownRecords(record, GetPhoneTypesPrivate("person"), SageCRMConstants.PHONE_FIELDS);
					AddKnownRecords(record, GetEmailTypesPrivate("person"), SageCRMConstants.EMAIL_FIELDS);
					AddKnownRecords(record, GetAddressTypesPrivate("person"), SageCRMConstants.ADDRESS_FIELDS);

                    record.Fields.FindAll(i => i.Id.StartsWith("pers_")).ForEach(delegate(FieldAttributes i)
					{
						i.Id = "comp_" + i.Id.Replace("pers_", "person-");
						i.Description = string.Format(SageCRMRsrc.SOAP_IMPORT_DEF_CONTACT_DESC, i.Description);
					});
				}
			}
		}

		public void ExtendPersonRecord(RecordAttributes record)
		{
			AddKnownRecords(record, GetPhoneTypesPrivate(record.Id), SageCRMConstants.PHONE_FIELDS);
			AddKnownRecords(record, GetEmailTypesPrivate(record.Id), SageCRMConstants.EMAIL_FIELDS);
			AddKnownRecords(record, GetAddressTypesPrivate(record.Id), SageCRMConstants.ADDRESS_FIELDS);
		}

		/// <summary>
		/// The first call for a parent id queries the server; later calls return the cached array
		/// of type ids.
		/// </summary>
		public string[] GetPhoneTypes(string parentId)
		{
			if (!_cachedPhoneTypes.ContainsKey(parentId))
			{
				Dictionary<string, string>.KeyCollection keyCollection = GetPhoneTypesPrivate(parentId).Keys;
				string[] keyArray = new string[keyCollection.Count];
				keyCollection.CopyTo(keyArray, 0);
				_cachedPhoneTypes.Add(parentId, keyArray);
			}
			return _cachedPhoneTypes[parentId];
		}

		public string[] GetEmailTypes(string parentId)
		{
			if (!_cachedEmailTypes.ContainsKey(parentId))
			{
				Dictionary<string, string>.KeyCollection keyCollection = GetEmailTypesPrivate(parentId).Keys;
				string[] keyArray = new string[keyCollection.Count];
				keyCollection.CopyTo(keyArray, 0);
				_cachedEmailTypes.Add(parentId, keyArray);
			}
			return _cachedEmailTypes[parentId];
		}

		public string[] GetAddressTypes(string parentId)
		{
			if (!_cachedAddressTypes.ContainsKey(parentId))
			{
				Dictionary<string, string>.KeyCollection keyCollection = GetAddressTypesPrivate(parentId).Keys;
				string[] keyArray = new string[keyCollection.Count];
				keyCollection.CopyTo(keyArray, 0);
				_cachedAddressTypes.Add(parentId, keyArray);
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

		/// <summary>
		/// Adds one string field per link type and per suffix. A type key K with suffix S gives the
		/// id K-S and a description of "(K-S) " followed by the title-cased type name and S.
		/// </summary>
		private void AddKnownRecords(RecordAttributes record, Dictionary<string, string> types, string[] fieldArray)
		{
			foreach (string prefix in types.Keys)
			{
				foreach (string s in fieldArray)
				{
					string fldId = string.Format("{0}{1}{2}", prefix, "-", s);
					string fldDesc = string.Format("{0} {1}", types[prefix], s);
					fldDesc = "(" + fldId + ") " + CultureInfo.CurrentCulture.TextInfo.ToTitleCase(fldDesc);
					record.Fields.Add(new FieldAttributes()
					{
						Id = fldId,
						Description = fldDesc,
						FieldType = IntManFieldTypeEnum.VariableLengthString
					});
				}
			}
		}

		/// <summary>
		/// Any parentId other than "company" is treated as a person. For example, company with Phon
		/// gives the family Link_CompPhon, and each caption row with code c and US caption t
		/// becomes the entry comp_phone-c mapped to "phone t". A repeated code makes Dictionary.Add
		/// throw.
		/// </summary>
		private Dictionary<string, string> AddKnownLinkedTypes(string parentId, string linkedEntity, string shortenedLinkedEntity)
		{
			string filterFormat = "Link_{0}{1}";
			string family = parentId == "company" ? "Comp" : "Pers";
			string prefix = parentId == "company" ? "comp_" : "pers_";

			family = string.Format(filterFormat, family, shortenedLinkedEntity);

			Dictionary<string, string> linkedTypeMap = new Dictionary<string, string>();
			SDataIterator iter = new SDataIterator(new SDataQueryGenerator(true, "custom_captions", "capt_family = '" + family + "' and capt_familytype = 'Links'"), _system);
			string[] captionFields = new string[] {"capt_code", "capt_US"};
			object[] values = new object[captionFields.Length];
			while (iter.MoveNext())
			{
				iter.GetValues(captionFields, values);

                string id = string.Format("{0}{1}{2}", prefix+linkedEntity, "-", values[0]);                // using getValues as calling get value twice seems to fail
				string name = string.Format("{0} {1}", linkedEntity, values[1]);
				linkedTypeMap.Add(id, name);
			}
			return linkedTypeMap;
		}
    }
}
