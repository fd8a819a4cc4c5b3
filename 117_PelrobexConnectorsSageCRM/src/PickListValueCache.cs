using System;
using System.Collections.Generic;
using Pelrobex.Connectors.SageCRM.SageCRMSOAPService72;
using Pelrobex.Resources;
using Pelrobex.Utils.DTO;

namespace Pelrobex.Connectors.SageCRM
{
    /// <summary>
    /// A static, process-wide cache keyed by lowercased entity id, then web-service field name,
    /// then code mapped to description. The language column, once found, applies to every entity.
    /// </summary>
    internal class PickListValueCache
    {
        /// <summary>
        /// Compared case-insensitively against the start of the web-service exception message.
        /// </summary>
        private const string GET_DD_ACCESS_EXCEPTION_MSG = "Access Violation";


        private static readonly Dictionary<string, Dictionary<string, SortedDictionary<string, string>>> _dropDownValues = new Dictionary<string, Dictionary<string, SortedDictionary<string, string>>>();
        /// <summary>
        /// Lowercased ids of entities whose drop-down request reported an access violation.
        /// </summary>
        private static readonly List<string> _invalidEntities = new List<string>();
        /// <summary>
        /// The language state is shared by all entities, and Initialise does not reset it.
        /// </summary>
        private static bool _languageCached;
        private static string _languageField = string.Empty;


        /// <summary>
        /// Resets the cache.
        /// </summary>
        public static void Initialise()
        {
            // Each entity is refetched on its next lookup. The detected language column is kept.
            _dropDownValues.Clear();
            _invalidEntities.Clear();
        }

        /// <summary>
        /// Populates the cache for a particular CRM entity.
        /// </summary>
        /// <param name="logon">A SOAP logon for connecting to the CRM.</param>
        /// <param name="entityPrefix">The CRM prefix for the entity to cache.</param>
        /// <param name="entityId">The identifier for the entity to cache.</param>
        public static void CacheEntity(SOAPLogon logon, string entityPrefix, string entityId)
        {
            // An empty hint means this path never determines the language.
            CacheEntity(logon, entityPrefix, entityId, string.Empty);
        }

        /// <summary>
        /// Validates the specified drop-down value.
        /// </summary>
        /// <remarks>
        /// <p>This method must be called after the cache has been populated for the entity to validate.</p>
        /// </remarks>
        /// <param name="entityId">A CRM entity identifier, such as "person".</param>
        /// <param name="fieldId">A CRM field identifier, such as "por_perc_jt_ttile".</param>
        /// <param name="value">A drop-down value to validate.</param>
        /// <param name="exceptionOnNonPickListFld">Whether or not to throw an exception if the specified
        /// CRM field is not a picklist.</param>
        /// <returns>True if the value is valid for the drop-down; false otherwise.</returns>
        public static bool ValidateDropDownValue(string entityId, string fieldId, string value,
                                                 bool exceptionOnNonPickListFld)
        {
            // convert CRM field name to that used by CRM web service
            string shortFieldName = SOAPTransactionHelper.CRMFieldName(fieldId).ToLower();

            // retrieve the fields for the specified entity
            Dictionary<string, SortedDictionary<string, string>> fields = _dropDownValues[entityId.ToLower()];
            // The entity lookup above throws KeyNotFoundException if the entity has not been
            // cached. Fields that had no captions are never cached, so they also end up here.
            if (!fields.ContainsKey(shortFieldName))
            {
                // hack for Sage bug - "address" drop-downs are not exposed in getdropdownvalues web service
                if (!exceptionOnNonPickListFld)
                {
                    return true;
                }

                throw new PickListException(string.Format(SageCRMRsrc.PICK_LIST_INVALID_FIELD, fieldId, entityId));
            }

            // validate the value
            SortedDictionary<string, string> values = fields[shortFieldName];
            // Matches against codes, not descriptions, after trimming the value. A null value
            // throws NullReferenceException.
            return values.ContainsKey(value.Trim());
        }

        /// <summary>
        /// Validates the specified drop-down value.
        /// </summary>
        /// <param name="systemId">The system identifier.</param>
        /// <param name="entityId">A CRM entity identifier, such as "person".</param>
        /// <param name="fieldId">A CRM field identifier, such as "por_perc_jt_ttile".</param>
        /// <param name="value">A drop-down value to validate.</param>
        /// <param name="mustMatch">Whether or not to throw an exception if the specified
        /// CRM field is not a picklist.</param>
        /// <returns>True if the value is valid for the drop-down; false otherwise.</returns>
        public static bool ValidateDropDownValue(string systemId, string entityId, string fieldId, string value,
                                                 bool mustMatch)
        {
            // this is a workaround as we cannot obtain the entity prefixes at present
            string entity = entityId.ToLower();
            // Known-invalid entities are checked first so they fail without calling the web
            // service again.
            if (!_dropDownValues.ContainsKey(entity))
            {
                // throw an exception if the entity is known to be invalid
                if (_invalidEntities.Contains(entity))
                {
                    throw new PickListException(string.Format(SageCRMRsrc.PICK_LIST_INVALID_ENTITY, entityId));
                }

                // determine the entity prefix from the fieldId
                string entityPrefix = SOAPTransactionHelper.CRMEntityPrefix(fieldId);

                // the following method call will throw an exception if the entity is not associated with
                // any drop-downs
                CacheEntity(systemId, entityPrefix, entityId, string.Empty);
            }

            // Once CacheEntity returns normally, the entity is in the cache.
            return ValidateDropDownValue(entity, fieldId, value, mustMatch);
        }

        /// <summary>
        /// Translates the supplied language-specific description into the entry that should
        /// be stored in the database.
        /// </summary>
        /// <remarks>
        /// <p>This method may discover the language being used by the current SageCRM installation
        /// if the language has not yet been determined.  A PickListException will be thrown if the
        /// language cannot be discovered.</p>
        /// </remarks>
        /// <param name="systemId">The system identifier.</param>
        /// <param name="entityId">A CRM entity identifier, such as "person".</param>
        /// <param name="fieldId">A CRM field identifier, such as "por_perc_jt_ttile".</param>
        /// <param name="value">A language-specific drop-down value e.g. "Sr".</param>
        /// <param name="mustMatch">Whether or not to throw an exception for 
        /// unmatching data.</param>
        /// <returns>A string containing the pick-list entry that should be stored 
        /// in the database.</returns>
        /// <exception cref="Pelrobex.Connectors.SageCRM.PickListException">Thrown when the
        /// pick list information could not be obtained or the value is invalid.</exception>
        public static string TranslateDropDownValue(string systemId, string entityId, string fieldId, string value,
                                                    bool mustMatch)
        {
            // populate the cache if required or if the language needs to be evaluated
            string entityIdLower = entityId.ToLower();
            // Also reloads while the language is unknown, since only a load with a hint can
            // determine it.
            if (!_languageCached || !_dropDownValues.ContainsKey(entityIdLower))
            {
                // throw an exception if the entity is known to be invalid
                if (_invalidEntities.Contains(entityIdLower))
                {
                    throw new PickListException(string.Format(SageCRMRsrc.PICK_LIST_INVALID_ENTITY, entityId));
                }

                // remove entity from cache (if present) to force reload in case
                // the language has not been determined yet
                if (!_languageCached)
                {
                    // CacheEntity skips entities already present, so removing the entry makes it
                    // refetch with value as the language hint. Until a hint matches, every call
                    // refetches the entity.
                    _dropDownValues.Remove(entityIdLower);
                }
                // determine the entity prefix from the fieldId
                string entityPrefix = SOAPTransactionHelper.CRMEntityPrefix(fieldId);

                // the following method call will throw an exception if the entity is not associated with
                // any drop-downs (this prevents repeated calls for entities that do not have drop-downs
                // associated with them, which is rather inefficient)
                CacheEntity(systemId, entityPrefix, entityId, value);
            }

            // throw an exception if the language still hasn't been determined
            if (!_languageCached)
            {
                // Reached when no language column in any of the entity's drop-down captions
                // matched value.
                throw new PickListException(
                    string.Format(SageCRMRsrc.PICK_LIST_COULD_NOT_DETERMINE_LANGUAGE, value));
            }

            // convert CRM field name to that used by CRM web service
            Dictionary<string, SortedDictionary<string, string>> entityFields = _dropDownValues[entityId.ToLower()];
            string shortFieldName = SOAPTransactionHelper.CRMFieldName(fieldId).ToLower();

            // throw an exception if the field is not in the cache
            if (!entityFields.ContainsKey(shortFieldName))
            {
                throw new PickListException(string.Format(SageCRMRsrc.PICK_LIST_INVALID_FIELD, fieldId, entityId));
            }

            // retrieve a list of distinct values for the entity
            SortedDictionary<string, string> values = entityFields[shortFieldName];

            // value is not found
            if (!values.ContainsValue(value))
            {
                // throw the exception if MustMatch is specified
                if (mustMatch)
                {
                    // Without mustMatch, an unmatched description falls through and an empty
                    // string is returned.
                    throw new PickListException(string.Format(SageCRMRsrc.PICK_LIST_INVALID_VALUE, value,
                                                              fieldId));
                }
            }

            // get the key name for the values
            else
            {
                // The reverse lookup from description to code is exact and case-sensitive. If two
                // codes share a description, the one first in sorted key order is returned.
                foreach (string dropDownCode in values.Keys)
                {
                    if (values[dropDownCode] == value)
                    {
                        return dropDownCode;
                    }
                }
            }

            // return blank
            return string.Empty;
        }

        /// <summary>
        /// Adds a CRM entity to the quick cache e.g. person.
        /// </summary>
        /// <param name="logon">A SOAP logon for connecting to the CRM.</param>
        /// <param name="entityPrefix">The CRM prefix for the entity to cache.</param>
        /// <param name="entityId">The identifier for the entity to cache.</param>
        /// <param name="languageHintValue">The value to use to map to the language column in the custom_captions table.</param>
        private static void CacheEntity(SOAPLogon logon, string entityPrefix, string entityId, string languageHintValue)
        {
            string entityIdLower = entityId.ToLower();
            if (!_dropDownValues.ContainsKey(entityIdLower))
            {
                // cache the values for all fields associated with this entity
                Dictionary<string, SortedDictionary<string, string>> fields =
                    new Dictionary<string, SortedDictionary<string, string>>();

                getdropdownvaluesResponse response = GetDropDownValues(logon, entityId);

                // Each record describes one drop-down field of the entity.
                for (int recordPtr = 0; recordPtr < response.result.Length; recordPtr++)
                {
                    dropdownvalues dropDownRecord = response.result[recordPtr];

                    // determine the fields that contain captions
                    SDataQueryGenerator queryGen = new SDataQueryGenerator(true, "custom_captions",
                                                                           string.Format("capt_family = '{0}_{1}'", EscapeQueryValue(entityPrefix), EscapeQueryValue(dropDownRecord.fieldname)));
                    // One iterator per field is shared by language detection and population. It
                    // connects to the logon's system.
                    SDataIterator iterator = new SDataIterator(queryGen, SystemConnectorLookup.Get(logon.SystemId));

                    // determine the language-specific field if required
                    if (!_languageCached && !string.IsNullOrEmpty(languageHintValue))
                    {
                        // Language detection must run before PopulatePickListValues, which reads
                        // _languageField. It rewinds the shared iterator so population still sees
                        // every row. Once one field's captions match the hint, later fields skip
                        // this step.
                        DetermineLanguageField(DetermineCaptionFields(iterator), iterator, languageHintValue);
                        if (_languageCached)
                        {
                            // entries read before the language was known hold blank descriptions
                            lock (_dropDownValues)
                            {
                                _dropDownValues.Clear();
                            }
                            if (recordPtr > 0)
                            {
                                fields.Clear();
                                recordPtr = -1;
                                continue;
                            }
                        }
                    }

                    // populate the picklist values for the CRM field
                    SortedDictionary<string, string> descPairs = PopulatePickListValues(iterator, entityId,
                                                           dropDownRecord.fieldname);
                    // Fields without captions are left out, so later calls treat them as not being
                    // picklists.
                    if (descPairs.Count > 0)
                    {
                        // A field name returned twice by the web service makes Add throw
                        // ArgumentException, which propagates unchanged.
                        fields.Add(dropDownRecord.fieldname, descPairs);
                    }
                }

                lock (_dropDownValues)
                {
                    // The existence check before fetching is outside the lock, so two callers may
                    // both fetch. Rechecking here keeps the first result and drops the later one.
                    if (!_dropDownValues.ContainsKey(entityIdLower))
                    {
                        // add to the cache
                        _dropDownValues.Add(entityIdLower, fields);
                    }
                }
            }
        }

        /// <summary>
        /// Escapes single quotes in a value placed inside a quoted query filter.
        /// </summary>
        /// <param name="value">The value to escape.</param>
        /// <returns>The escaped value.</returns>
        private static string EscapeQueryValue(string value)
        {
            // Doubles single quotes so the value stays inside the quoted filter, e.g. O'Neil
            // becomes O''Neil. Null passes through and string.Format renders it as nothing.
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// Extracts the language-specific pick-list descriptions from the current iterator position.
        /// </summary>
        /// <param name="iterator">The iterator.</param>
        /// <param name="entityId">The name of the entity that the pick-list relates to.</param>
        /// <param name="fieldName">The name of the destination field.</param>
        /// <returns>A sorted dictionary of description pairs (the key is the code).</returns>
        private static SortedDictionary<string, string> PopulatePickListValues(SDataIterator iterator, string entityId, string fieldName)
        {
            string code = string.Empty;
            string desc = string.Empty;
            try
            {
                SortedDictionary<string, string> dropDownSortValues = new SortedDictionary<string, string>();
                while (iterator.MoveNext())
                {
                    // The column order fixes the result: index 0 is the code and index 1 is the
                    // description in the detected language.
                    string[] rowValues = iterator.GetValues(new string[] { "capt_code", _languageField });
                    code = rowValues[0];
                    desc = rowValues[1];

                    // add the pair if it isn't already there
                    if (!dropDownSortValues.ContainsKey(code))
                    {
                        dropDownSortValues.Add(code, desc);
                    }
                }
                return dropDownSortValues;
            }
            catch (System.ArgumentException)
            {
                // Any ArgumentException while reading, including ArgumentNullException for a null
                // code, is reported as a duplicate entry naming the last code read. That is why
                // code is declared outside the try.
                throw new PickListException(
                    string.Format(SageCRMRsrc.PICK_LIST_DUPLICATE_ENTRY, entityId, fieldName, code));
            }
        }

        /// <summary>
        /// Determine the field in the custom captions table that contains the description
        /// in the customer's language.
        /// </summary>
        /// <param name="languageFields">The language fields to evaluate i.e. columns with name "capt_labelXX".</param>
        /// <param name="iterator">The iterator to query.</param>
        /// <param name="value">A known value in the language of the system.</param>
        private static void DetermineLanguageField(List<string> languageFields, SDataIterator iterator, string value)
        {
            // The finally rewinds the iterator on a match, on no match and on an exception alike.
            try
            {
                // The array keeps the list's order, so values[i] belongs to allFields[i].
                string[] allFields = languageFields.ToArray();
                while (iterator.MoveNext())
                {
                    string[] values = iterator.GetValues(allFields);
                    // The first language column whose value equals the hint exactly wins, scanning
                    // row by row. For a hint of "Sr", a row holding "Mr" and "Sr" in its first two
                    // language columns selects the second column. With no match the flag stays
                    // false and the next field's captions are tried.
                    for (int i = 0; i < allFields.Length; i++)
                    {
                        // check whether the discovered language value matches the hint value
                        if (values[i] == value)
                        {
                            _languageField = allFields[i];
                            _languageCached = true;
                            return;
                        }
                    }
                }
            }
            finally
            {
                // move to before the start of the records (so the iterator is
                // available for subsequent calls)
                iterator.MoveBeforeFirst();
            }
        }

        /// <summary>
        /// Populates a list with all field names for a language in the custom captions table.
        /// </summary>
        /// <param name="iterator">The iterator to resolve.</param>
        /// <returns>A list of fields e.g. "capt_label09".</returns>
        private static List<string> DetermineCaptionFields(SDataIterator iterator)
        {
            List<string> returnList = new List<string>();

            // iterate the column names in the query string
            foreach (string fieldName in iterator.FieldNames)
            {
                // convert the CRM field name to the corresponding custom captions column name
                string columnName = SOAPTransactionHelper.CRMFieldName(fieldName);

                // if the column name is two characters long then it is a language field
                if (columnName.Length == 2)
                {
                    // Keeps the unconverted name, since the iterator is queried by it. Only the
                    // converted name's length decides whether it is added.
                    returnList.Add(fieldName);
                }
            }

            return returnList;
        }

        /// <summary>
        /// Retrieves the picklist values for the specified CRM entity.
        /// </summary>
        /// <param name="logon">The logon details.</param>
        /// <param name="entityId">The CRM entity ID e.g. "person" or "orders".</param>
        /// <returns>The SOAP drop-down values.</returns>
        private static getdropdownvaluesResponse GetDropDownValues(SOAPLogon logon, string entityId)
        {
            try
            {
                return logon.WebService.getdropdownvalues(
                                    new getdropdownvaluesRequest(logon.SessionHeader, entityId));
            }
            catch (Exception exception)
            {
                // an access violation marks the entity as invalid
                if (exception.Message.StartsWith(GET_DD_ACCESS_EXCEPTION_MSG,
                                                 StringComparison.OrdinalIgnoreCase))
                {
                    // Entity ids recorded here are refused without another web-service call until
                    // Initialise clears the list.
                    _invalidEntities.Add(entityId.ToLower());
                    throw new PickListException(
                        string.Format(SageCRMRsrc.PICK_LIST_INVALID_ENTITY, entityId), exception);
                }

                // Other failures propagate unchanged with their original stack trace.
                throw;
            }
        }

        /// <summary>
        /// Populates the cache for a particular CRM entity.
        /// </summary>
        /// <param name="systemId">The system identifier.</param>
        /// <param name="entityPrefix">The CRM prefix for the entity to cache.</param>
        /// <param name="entityId">The identifier for the entity to cache.</param>
        /// <param name="lanuageValueHint">The value to use to determine the language.</param>
        private static void CacheEntity(string systemId, string entityPrefix, string entityId, string lanuageValueHint)
        {
            // Stays null if GetLogon throws, in which case there is nothing to log off.
            SOAPLogon logon = null;
            try
            {
                // resolve the connection details for the specified system
                logon = SOAPLogonFactory.GetLogon(SystemConnectorLookup.Get(systemId));

                // fill the cache
                CacheEntity(logon, entityPrefix, entityId, lanuageValueHint);
            }
            finally
            {
                // ensure the logon is closed
                if (logon != null)
                {
                    // Runs even when caching throws, so every logon obtained here is released.
                    SOAPLogonFactory.Logoff(logon);
                }
            }
        }
    }
}
