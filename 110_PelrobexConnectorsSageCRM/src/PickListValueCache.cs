namespace Pelrobex.Connectors.SageCRM
{
   using System;
   using System.Collections.Generic;
   using Pelrobex.Connectors.SageCRM.SageCRMSOAPService72;
   using Pelrobex.Log;
   using Pelrobex.Utils;
   using Pelrobex.Utils.Collections;
   using Pelrobex.Utils.DTO;

   /// <summary>
   /// This cache is being introduced because of the number of roundtrips being made to SageCRM which resulted in performance been unacceptable
   /// </summary>
   class PickListValueCache
   {
      private class PickListEntityModel
      {
         public Dictionary<string, FieldPickListModel> EntityValues { get; set; } = new Dictionary<string, FieldPickListModel>();
      }

      private class FieldPickListModel
      {
         public string Entity { get; set; }
         public string EntityPrefix { get; set; }
         public string FieldName { get; set; }
         public bool  HasCached { get; set; }
         public SortedDictionary<string, string> PickListCache { get; set; } = new SortedDictionary<string, string>();
      }

      private const string                                      GET_DD_ACCESS_EXCEPTION_MSG = "Access Violation";                       // Sometimes we get a bad exception e.g. Exception: <soap:Fault><faultcode>soap:Server</faultcode><faultstring>Access Violation</faultstring></soap:Fault>
      private static ThreadSafeDictionary<string, PickListEntityModel> _dropDownValueCache    =  new ThreadSafeDictionary<string, PickListEntityModel>();   // PickList for entities and fields
      private static List<string>                                     _invalidEntities        = new List<string>();
      private static bool                                             _languageCached;
      private static string                                           _languageField          = string.Empty;  // Language field in CRM. Cached. Needed to determine the English field for the requested language

      /// <summary>
      /// Clear the cache pick lists. At start of each a run.
      /// </summary>
      public static void Initialise()
      {
         // The pick lists and the refused entities are reset for each run, but the detected
         // language column is kept.
         _dropDownValueCache.Clear();
         _invalidEntities.Clear();
      }

      /// <summary>
      /// This is called at start of a run to cache the entity fields pick lists. Doesn't need the field prefix since that is provided by CRM per field. 
      /// </summary>
      /// <param name="logon">logon with session header</param>
      /// <param name="entityPrefix">the prefix e.g. only it</param>
      /// <param name="entityId">the entity name</param>
      public static void CacheEntity(SOAPLogon logon, string entityPrefix, string entityId)
      {
         // The empty hint means this path never tries to detect the language.
         CacheEntity(logon, entityPrefix, entityId, string.Empty);
      }

      /// <summary>
      /// Validate the given pick list value
      /// </summary>
      /// <param name="systemId">the system id of the system</param>
      /// <param name="entityId">The entity id e.g. Person</param>
      /// <param name="fieldId">The field id e.g. per_title</param>
      /// <param name="value">The value to validate</param>
      /// <param name="selectType">sage CRM might use a common type for many fields of an entity, have to specify explicitly</param>
      /// <param name="mustMatch">When true throw exception when the field is unknown, otherwise return true</param>
      /// <returns></returns>
      public static bool ValidateDropDownValue(string systemId, string entityId, string fieldId, string value, string selectType, bool mustMatch)
      {
         // Entity keys are lowercased, so entity names match regardless of case.
         string entityIdLower = entityId.ToLower();
         if(!_dropDownValueCache.TryGetValue(entityIdLower, out PickListEntityModel pickListEntityModel))
         {
            // An entity that was refused earlier in this run fails here, before any new request.
            if (_invalidEntities.Contains(entityIdLower))
            {
               throw                 new PickListException(string.Format(SageCRMRsrc.PICK_LIST_INVALID_ENTITY, entityId));
            }
            // The prefix is taken from the field id, because the caller supplies only the entity
            // name.
            string   entityPrefix = SOAPTransactionHelper.CRMEntityPrefix(fieldId);
            pickListEntityModel = CacheEntity(systemId, entityPrefix, entityId, value);
         }
         // Field lookup uses the lowercased field name as returned by CRMFieldName. CacheEntity
         // stores field keys exactly as the service returns them.
         string capFieldName = SOAPTransactionHelper.CRMFieldName(fieldId).ToLower();
         if(!pickListEntityModel.EntityValues.TryGetValue(capFieldName, out FieldPickListModel fieldPickListModel))
         {
            // With mustMatch false, an unknown field counts as valid.
            if(!mustMatch)
            {
               return true;
            }
            else
            {
               throw                 new PickListException(string.Format(SageCRMRsrc.PICK_LIST_INVALID_FIELD, fieldId, entityId));
            }
         }
         if (!fieldPickListModel.HasCached)
         {
            // Territory fields are accepted without any check, and their pick list is not cached
            // on this path.
            if(IsTerritory(fieldPickListModel))
            {
               return true;
            }
            CachePickList(systemId, fieldPickListModel, selectType, value);
         }
         // Only the value is trimmed, and it is matched against the capt_code keys. Key comparison
         // uses the dictionary's default ordinal string comparer.
         return                       fieldPickListModel.PickListCache.ContainsKey(value.Trim());
      }

      /// <summary>
      /// Translate the given value. Return the English value
      /// </summary>
      /// <param name="systemId">The system id</param>
      /// <param name="entityId">The SageCRM entityId e.g. Only</param>
      /// <param name="fieldId">The field name</param>
      /// <param name="value">The language specific value</param>
      /// <param name="mustMatch">When true throw exception when its no a valid value otherwise return empty string</param>
      /// <returns></returns>
      public static string TranslateDropDownValue(string systemId, string entityId, string fieldId, string value, bool mustMatch)
      {
         string entityIdLower = entityId.ToLower();
         // Translation needs the language column. If the entity is cached but the language is
         // still unknown, the entity is dropped and fetched again. That gives fresh field models
         // with HasCached false, so CachePickList runs again with this value as the language hint.
         if(!_dropDownValueCache.TryGetValue(entityIdLower, out PickListEntityModel pickListEntityModel) || !_languageCached)
         {
            if (_invalidEntities.Contains(entityIdLower))
            {
               throw                 new PickListException(string.Format(SageCRMRsrc.PICK_LIST_INVALID_ENTITY, entityId));
            }
            if (!_languageCached)
            {
               _dropDownValueCache.Remove(entityIdLower);
            }
            string             entityPrefix = SOAPTransactionHelper.CRMEntityPrefix(fieldId);
            pickListEntityModel           = CacheEntity(systemId, entityPrefix, entityId, value);
         }
         string capFieldName = SOAPTransactionHelper.CRMFieldName(fieldId).ToLower();
         if(!pickListEntityModel.EntityValues.TryGetValue(capFieldName, out FieldPickListModel fieldPickListModel))
         {
            throw              new PickListException(string.Format(SageCRMRsrc.PICK_LIST_INVALID_FIELD, fieldId, entityId));
         }
         if (!fieldPickListModel.HasCached)
         {
            CachePickList(systemId, fieldPickListModel, string.Empty, value);
            // CachePickList marks the field as cached even when no language column matched the
            // hint. The check at the top then removes the entity on the next call, so that call
            // retries the language lookup.
            if(!_languageCached)
            {
               throw new PickListException(string.Format(SageCRMRsrc.PICK_LIST_COULD_NOT_DETERMINE_LANGUAGE, value));
            }
         }
         SortedDictionary<string, string> pickListCache = fieldPickListModel.PickListCache;
         // The caption is compared untrimmed and exactly. With mustMatch false, an unknown caption
         // returns an empty string.
         if(!pickListCache.ContainsValue(value))
         {
            if(mustMatch)
            {
               throw                 new PickListException(string.Format(SageCRMRsrc.PICK_LIST_INVALID_VALUE, value, fieldId));
            }
         }
         else
         {      // SortedList has no way to get a key from a value so we need to iterate
            // If several codes share the caption, the one that comes first in key order is
            // returned.
            foreach (string englishKey in pickListCache.Keys)
            {
               if (pickListCache[englishKey] == value)
               {
                  return                 englishKey;
               }
            }
         }
         return               string.Empty;
      }

      /// <summary>
      /// Cache the entity and all its fields. The fields are read from the drop down values returned by the web service; their pick lists are cached later on demand.
      /// This will return an existing cached or be cached already. I know this not thread/value safe. 
      /// </summary>
      /// <param name="logon">web service logon and session header</param>
      /// <param name="entityPrefix">the prefix of the entity e.g. the prefix on the fields that belong to the entity</param>
      /// <param name="entityId">the entity id e.g. Opportunity</param>
      /// <param name="languageHintValue">a value expected to be in the language of the datasets</param>
      /// <returns></returns>
      private static PickListEntityModel CacheEntity(SOAPLogon logon, string entityPrefix, string entityId, string languageHintValue)
      {
         string entityIdLower = entityId.ToLower();
         // A cached entity is returned as it is, and the language hint is not used on this path.
         if (_dropDownValueCache.TryGetValue(entityIdLower, out PickListEntityModel pickListEntityModel))
         {
            return pickListEntityModel;
         }
         pickListEntityModel = new PickListEntityModel();
         getdropdownvaluesResponse updatedValuesResult = GetDropDownValues(logon, entityId);
         // Only field names are stored here. Each field's values are loaded later by CachePickList
         // when first asked for.
         for (int i = 0; i < updatedValuesResult.result.Length; i++)
         {
            dropdownvalues dropdownvalues = updatedValuesResult.result[i];
            FieldPickListModel fieldPickListModel = new FieldPickListModel { Entity = entityId, EntityPrefix = entityPrefix, FieldName = dropdownvalues.fieldname }; // Missing a lot of the data we need to query the pick list table
            // Add throws if the service returns the same field name twice.
            pickListEntityModel.EntityValues.Add(dropdownvalues.fieldname, fieldPickListModel);
         }
         _dropDownValueCache.MergeSafe(entityIdLower, pickListEntityModel);
         return pickListEntityModel;
      }

      /// <summary>
      /// Determine the language field by looking for the value the user selected in UI  
      /// Going to linear search. That said if we have come this far it means that a lot of other stuff has failed as well
      /// </summary>
      /// <param name="languageFields">the language fields we need to inspect</param>
      /// <param name="iterator">the data to iterate though. This needs to include the primary key value</param>
      /// <param name="value">the value the user selected e.g. what should be a sector value from the caption in the primary keys field</param>
      private static void DetermineLanguageField(List<string> languageFields, SDataIterator iterator, string value)
      {
         try
         {
            string[] languageFieldsArray = languageFields.ToArray();
            object[] values              = new object[languageFieldsArray.Length];
            while (iterator.MoveNext())
            {
               iterator.GetValues(languageFieldsArray, values);
               for (int i = 0; i < languageFieldsArray.Length; i++)
               {
                  // Only an exact, case-sensitive match of the caption text counts. The first
                  // column that matches in the first matching row wins.
                  if (values[i]?.ToString() == value)
                  {
                     _languageField  = languageFieldsArray[i];
                     // A field is chosen and the flag is set only when a match is found. With no
                     // match both stay as they were.
                     _languageCached = true;
                     return;
                  }
               }
            }
         }
         finally
         {                           // Needed to get CropDownValues validation work. It has an iterator that stays in position
            iterator.MoveBeforeFirst();
         }
      }

      /// <summary>
      /// Determine which of the returned fields are caption fields which have different language values. Short names (2 chars) are the language fields e.g. eg, eng
      /// </summary>
      /// <param name="iterator">the iterator to use</param>
      /// <returns>list of caption language fields</returns>
      private static List<string> DetermineCaptionFields(SDataIterator iterator)
      {
         List<string> captionFields = new List<string>();
         foreach (string fieldName in iterator.FieldNames)
         {
            // Only fields whose name part, as returned by CRMFieldName, is two characters long
            // count as caption language columns.
            if(SOAPTransactionHelper.CRMFieldName(fieldName).Length == 2)            // eg, eng
            {
               captionFields.Add(fieldName);
            }
         }
         return captionFields;
      }
      
      /// <summary>
      /// Cache the territory captions as the pick list of the given field via an SData query.
      /// </summary>
      /// <param name="systemId">the source system id</param>
      /// <param name="fieldPickListModel">the pick list model for the logon & entity</param>
      private static void CacheTerritories(string systemId, FieldPickListModel fieldPickListModel)
      {
         SDataQueryGenerator sDataQueryGenerator = new SDataQueryGenerator(    true, "Territories", string.Empty);
         SDataIterator iterator = new SDataIterator(                   sDataQueryGenerator, new SystemConnectorDTO(systemId));
         SortedDictionary<string, string  > values = new SortedDictionary<string, string>();
         while(iterator.MoveNext())
         {
            object[]     objArr = new object[1];
            iterator.GetValues(new string [] { "terr_caption" }, objArr);
            string caption = objArr[0]?.ToString();
            // The caption is used as both key and value, and repeated captions are stored once.
            if(!values.ContainsKey(caption))
            {
               values.Add(caption, caption);
            }
         }
         // HasCached is set only when at least one caption came back, so an empty result leaves
         // the field uncached.
         if(values.Count > 0)
         {
            fieldPickListModel.PickListCache = values;
            fieldPickListModel.HasCached       = true;
         }
      }

      /// <summary>
      /// Territories pick lists have a different data pattern to the capt_family ones. fieldPickListModel.HasCached is set to true when pick list has been cached
      /// </summary>
      /// <param name="fieldPickListModel"></param>
      /// <returns></returns>
      private static bool IsTerritory(FieldPickListModel fieldPickListModel)
      {
         // A field counts as a territory when its lowercased name ends in "secterr".
         return fieldPickListModel.FieldName.ToLowerInvariant().EndsWith("secterr");
      }

      /// <summary>
      /// Cache the given source system <paramref name="systemId"/> 
      /// Creates temporary logon and releases it
      /// </summary>
      /// <param name="systemId">the source system id</param>
      /// <param name="entityPrefix">the prefix of fields belonging to the entity e.g. abc_</param>
      /// <param name="entityId">The entity id e.g. Opportunity</param>
      /// <param name="lanuageValueHint">a caption used to the language of the data. If known</param>
      /// <returns>the entity and field w.r.t. this entity for cache purposes</returns>
      private static PickListEntityModel CacheEntity(string systemId, string entityPrefix, string entityId, string lanuageValueHint)
      {
         // logon stays null if GetLogon throws, so Logoff is called only for a logon that was
         // actually obtained.
         SOAPLogon logon = null;
         try
         {
            logon = SOAPLogonFactory.GetLogon(new SystemConnectorDTO(systemId));
            // The temporary logon is released even when caching fails.
            return CacheEntity(logon, entityPrefix, entityId, lanuageValueHint);
         }
         finally
         {
            if (logon != null)
            {
               SOAPLogonFactory.Logoff(logon);
            }
         }
      }

      /// <summary>
      /// SOAP is a b*ch 
      /// Sometimes it erros fro no reason e.g. Exception: <soap:Fault><faultcode>soap:Server</faultcode><faultstring>Access Violation</faultstring></soap:Fault>
      /// This(a role error or not) has been seen it in the address entity
      /// </summary>
      /// <param name="logon">logon to SOAP</param>
      /// <param name="entityId">entity id</param>
      private static getdropdownvaluesResponse   GetDropDownValues(SOAPLogon logon, string entityId)
      {
         try
         {
            return logon.WebService.getdropdownvalues(new getdropdownvaluesRequest(logon.SessionHeader, entityId));
         }
         catch (Exception exc) when (exc.Message.StartsWith(GET_DD_ACCESS_EXCEPTION_MSG, StringComparison.OrdinalIgnoreCase))
         {
            // The entity is remembered for the rest of the run, so later calls throw at once
            // without a roundtrip. Initialise clears this list.
            _invalidEntities.Add(entityId.ToLower());
            throw new PickListException(string.Format(SageCRMRsrc.PICK_LIST_INVALID_ENTITY, entityId), exc);
         }
      }

      /// <summary>
      /// Get all the language specific pick list for the given data set. To be used sparingly. 
      /// We only do this because it is just call and the pick list lists are all in the language we want them to be in.
      /// In the queries the language field is aliased to make it easier to use generically
      /// </summary>
      /// <param name="systemId">system id to use</param>
      /// <param name="fieldPickListModel">the pick list model for the logon & entity</param>
      /// <param name="selectType">sage CRM might use a common type for many fields of an entity, have to specify explicitly</param>
      /// <param name="languageHint">a a value in the language of the target data set</param>
      private static void CachePickList(string systemId, FieldPickListModel fieldPickListModel, string selectType, string languageHint)
      {
         // With no explicit select type, the family is the entity prefix, an underscore and the
         // field name. For example, prefix "comp" and field "type" give "comp_type".
         string selectFamily = string.IsNullOrEmpty(selectType) ? fieldPickListModel.EntityPrefix + "_" + fieldPickListModel.FieldName : selectType;
         // Single quotes are doubled so the family fits inside the quoted filter. For example,
         // O'Brien becomes O''Brien.
         SDataQueryGenerator sDataQueryGenerator = new SDataQueryGenerator(true, "custom_captions", "capt_family = '" + selectFamily.Replace("'", "''") + "'");
         SystemConnectorDTO systemConnectorDTO = new SystemConnectorDTO(systemId);
         SDataIterator iterator = new SDataIterator(sDataQueryGenerator, systemConnectorDTO);
         // Language detection reads rows from the same iterator that PopulatePickListValues uses.
         // DetermineLanguageField moves it back before the first row, so the pick list still sees
         // every row.
         if (!_languageCached && !string.IsNullOrEmpty(languageHint))
         {       // Needed to find language field on original query because the dropdown values were possibly English and work both works on English
            // The language column is held in static fields that Initialise does not clear. The
            // first match decides the column for every entity and field from then on.
            DetermineLanguageField(DetermineCaptionFields(iterator), iterator, languageHint);
            // pick lists read before the language was known hold blank captions
            if (_languageCached)
            {
               _dropDownValueCache.Clear();
            }
         }
         SortedDictionary<string, string> pickListCache = PopulatePickListValues(iterator, fieldPickListModel.Entity, fieldPickListModel.FieldName);
         fieldPickListModel.PickListCache = pickListCache;
         fieldPickListModel.HasCached     = true;
      }

      /// <summary>
      /// Populate the pick lists for the given iterator
      /// </summary>
      /// <param name="iterator">the iterator to use</param>
      /// <param name="entityId">be the entity id</param>
      /// <param name="fieldName">the field name this is for</param>
      /// <returns>the pick list values</returns>
      private static SortedDictionary<string, string> PopulatePickListValues(SDataIterator iterator, string entityId, string fieldName)
      {
         string capCode = String.Empty;                                      // for logging
         string capText = String.Empty;                                      // for logging
         // The first column is the stored code and the second is the caption in the detected
         // language. Keys are codes and values are captions.
         string[] fieldNames = { "capt_code", _languageField };
         object[] values = new object[fieldNames.Length];
         try
         {
            SortedDictionary<string, string> pickListCache = new SortedDictionary<string, string>();
            while(iterator.MoveNext())
            {
               iterator.GetValues(fieldNames, values);
               capCode = values[0]?.ToString();
               capText = values[1]?.ToString();
               // A repeated capt_code keeps the caption from the first row read, and later rows
               // are ignored.
               if(!pickListCache.ContainsKey(capCode))
               {
                  pickListCache.Add(capCode, capText);
               }
            }
            return pickListCache;
         }
         catch(ArgumentException)
         {
            throw new PickListException(string.Format(SageCRMRsrc.PICK_LIST_DUPLICATE_ENTRY, entityId, fieldName, capCode));
         }
      }
   }
}
