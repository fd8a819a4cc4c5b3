/*
 * Turns Salesforce object descriptions into import metadata: SystemImport entries holding
 * RecordAttributes views, whose FieldAttributes carry XPath attributes for reading records.
 * GenerateMetaForImports lists each retrievable object from the client as an import with no views.
 * GenerateMetaForImport has the OldMetaDescriber describe one object, picks its update operation,
 * and builds a view for the object plus one per usable child relationship. When reading, reference
 * fields are replaced by the referenced object's fields under the relationship name. When writing,
 * fields and relationships that cannot be written are dropped.
 */
using Pelrobex.Connectors.Salesforce.Model;
using Pelrobex.Resources;
using System;
using System.Collections.Generic;
using System.Linq;
using static Pelrobex.Resources.GlobalResources;
using static Pelrobex.Connectors.Salesforce.SFContants;
using static Pelrobex.Connectors.Salesforce.SalesforceRsrc;

namespace Pelrobex.Connectors.Salesforce
{
    /// <summary>
    /// Retrieve meta data from an  REST connection to a salesforce instance
    /// </summary>
    public class RestMetaDataRetriever
    {
        /// <summary>
        /// Describes single objects for GenerateMetaForImport and the view builders; the client is
        /// used only to list all objects.
        /// </summary>
        private OldMetaDescriber _describer;
        private ForceClient _client;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="client"></param>
        public RestMetaDataRetriever(ForceClient client)
        {
            _describer = new OldMetaDescriber();
            _describer.Initialise(client);
            _client = client;
        }

        /// <summary>
        /// Generate an to report upon all the importable tables
        /// </summary>
        public List<SystemImport> GenerateMetaForImports(bool isWrite) {
            List<SystemImport> results = new List<SystemImport>();

            // Each import here gets the default update operation and no views; the details come
            // from GenerateMetaForImport.
            IList<DescribeSObjectResultSmall> objects = _client.GetObjects<DescribeSObjectResultSmall>();
            IEnumerable<DescribeSObjectResultSmall> retrievables = objects.Where(sob => sob.retrieveable);
            foreach (var sObject in retrievables)
            {
                SystemImport import = CreateImport(sObject, default(eERPUpdateOperation));
                results.Add(import);
            }

            return results;
        }

        /// <summary>
        /// Generate an display the meta data report for a specific key value
        /// </summary>
        public SystemImport GenerateMetaForImport(string importId, bool isWrite, string lastQueried)
        {
            SystemImport import = null;
            // Descriptions are generated before Describe is called on this object or, later, on
            // its child and referenced objects.
            _describer.GenerateDescriptions(importId, isWrite, lastQueried);
            DescribeSObjectResultSmall objectResult = _describer.Describe(importId);
                     
            // An object the describer cannot find yields null instead of an import.
            if (objectResult == null) {
                return null;
            }

            eERPUpdateOperation updateType = DetermineUpdateOperation(objectResult);

            // In write mode, an object that is neither createable nor updateable gets the default
            // operation and so yields no import.
            if (isWrite && updateType == default(eERPUpdateOperation)) { return null; }

            import = CreateImport(objectResult, updateType);
            import.Name = import.Id;

            // Each view is stored in the import under its own Id: the object name for the parent
            // and the relationship name for children.
            IList<RecordAttributes> views = CreateViewsForObject(objectResult, isWrite);
            foreach (RecordAttributes view in views)
            {
                import[view.Id] = view;
            }

            import.Options.Add(new KeyValuePair<string, string>("lastmetaquery", DateTime.Now.ToString("dd MMM yyyy HH:mm:ss z")));

            return import;
        }

        private eERPUpdateOperation DetermineUpdateOperation(DescribeSObjectResultSmall sObjectDescribe)
        {
            // Example: createable and updateable gives eUpdateInsert, updateable only gives
            // eUpdate, createable only gives eInsert, and neither falls through to the default
            // value.
            if (sObjectDescribe.createable && sObjectDescribe.updateable) {
                return eERPUpdateOperation.eUpdateInsert;
            }

            if (!sObjectDescribe.createable && sObjectDescribe.updateable) {
                return eERPUpdateOperation.eUpdate;
            }

            if (sObjectDescribe.createable && !sObjectDescribe.updateable) {
                return eERPUpdateOperation.eInsert;
            }

            return default(eERPUpdateOperation);
        }

        private IList<RecordAttributes> CreateViewsForObject(DescribeSObjectResultSmall sObject, bool isWrite)
        {
            List<string> skippedViews = new List<string>();
            // This is becasue of Naming Conflicts
            // If one of these certain record types are set as a relationship we should skip as theres other
            // out-of-the-box tags.
            skippedViews.Add("Events");
            skippedViews.Add("FeedSubscriptionsForEntity");
            skippedViews.Add("Histories");
            skippedViews.Add("Tasks");
            skippedViews.Add("Notes");
            skippedViews.Add("Emails");
            skippedViews.Add("Feeds");
            List<RecordAttributes> result = new List<RecordAttributes>();
            // The parent view is named after the object itself and always marks its direct fields
            // as importable.
            RecordAttributes parentView = CreateViewForObject(sObject, null, isWrite, sObject.name, true);
            // An object with no usable fields produces no views at all, not even child views.
            if (parentView.Fields.Count > 0)
            {
                result.Add(parentView);
                sObject.childRelationships.ForEach(relationship => {
                    if (!skippedViews.Contains(relationship.relationshipName)) {
                        // Relationships without a name are skipped, and in write mode so are those
                        // that do not cascade delete.
                        if ( ((string.IsNullOrEmpty(relationship.relationshipName)) || (isWrite && !relationship.cascadeDelete))) {
                            return;
                        }
                        DescribeSObjectResultSmall childObject = _describer.Describe(relationship.childSObject);
                        // Child objects that cannot be retrieved are left out.
                        if (childObject.retrieveable) {
                            // The relationship's cascadeDelete flag becomes the import flag on the
                            // child's direct fields; in write mode only cascading relationships
                            // get this far, so the flag is then always true.
                            RecordAttributes childView = CreateViewForObject(childObject, parentView, isWrite, relationship.relationshipName, relationship.cascadeDelete);
                            // A child view needs more than one field to be kept, whereas the
                            // parent view needs only one.
                            if (childView.Fields.Count > 1) {
                                result.Add(childView);
                            }
                        }
                    }
                });
            }
            return result;
        }

        private RecordAttributes CreateViewForObject(DescribeSObjectResultSmall sObject, RecordAttributes parent, bool isWrite, string name, bool cascadable = true)
        {
            RecordAttributes result = new RecordAttributes();
            bool hasParent = parent != null;

            result.Id = name;
            result.Description = name;

            result.Attributes.Add("name", name);
            // Records are read from the view name plus /records, for example Contacts/records for
            // a child view named Contacts.
            string xPath = name + "/records";
            result.Attributes.Add(XML_ATTR_XML_READ_XPATH, xPath);
            result.Attributes.Add(XML_ATTR_XML_READ_REL_PATH, Boolean.TrueString);

            if (hasParent) {
                result.ParentId = parent.Id;           
            }

            List<FieldAttributes> unsortedFields = new List<FieldAttributes>();

            foreach (var fieldObject in sObject.fields)
            {
                // Id and ParentId count as identifiers: they survive the write filter and are
                // marked as write-back fields.
                bool isId = (fieldObject.name == "Id" || fieldObject.name == "ParentId");
                FieldType fieldType = fieldObject.type;
                // Address and base64 fields are left out of every view.
                if (fieldType == FieldType.address)
                {
                      continue;
                }
                else if (fieldType == FieldType.base64)
                {
                    continue;
                }
                else {
                    FieldAttributes fieldAttribute = new FieldAttributes();
                    bool isReference = !string.IsNullOrWhiteSpace(fieldObject.referenceTo);
                    if (isWrite)
                    {
                        // In write mode, a field that can be neither created nor updated is
                        // dropped unless it is an identifier.
                        if (!fieldObject.createable && !fieldObject.updateable) {
                            if (!isId) { continue; }
                        }
                        if (fieldObject.externalId) fieldAttribute.Attributes.Add("externalid", Boolean.TrueString);
                        if (fieldObject.updateable) fieldAttribute.Attributes.Add("updateable", Boolean.TrueString);
                    }
                    
                    string fieldPath = string.Empty;
                    fieldPath = fieldObject.name;
                    


                    // If is a reference we will recurse down and get the original object's fields. We needs a new node object.

                    if (isReference && !isWrite) {
                        // When reading, the reference field itself is not listed; only the fields
                        // of the object it points to are added.
                        unsortedFields.AddRange(GetFieldAttrributesFromReference(fieldObject, isWrite));
                    } else {

                        fieldAttribute.Id = fieldObject.name;
                        fieldAttribute.Attributes.Add("name", fieldObject.label);
                        fieldAttribute.IsWriteBack = isId;

                        fieldAttribute.FieldType = ConvertSchemaType(fieldType);

                        fieldAttribute.Attributes.Add(IS_REFERENCE_FIELD, Boolean.FalseString);
                        // Fields of a child view whose relationship does not cascade delete are
                        // flagged as not importable.
                        fieldAttribute.Attributes.Add(TRANSFORM_FIELD_MAP_IMPORT_FLAG_FLD, cascadable ? Boolean.TrueString : Boolean.FalseString);
                        AddXPathToField(fieldAttribute, fieldPath);

                        unsortedFields.Add(fieldAttribute);
                    }
                }
            }

            // Direct fields, flagged False, sort before flattened reference fields, flagged True,
            // and each group is ordered by Id.
            var sorted = unsortedFields.OrderBy(f => f.Attributes[IS_REFERENCE_FIELD]).ThenBy(f => f.Id);

            result.Fields.AddRange(sorted);

            return result;
        }

        private void AddXPathToField(FieldAttributes field, string path) {
            field.Attributes.Add(XML_ATTR_XML_READ_XPATH, path);
            field.Attributes.Add(XML_ATTR_XML_READ_REL_PATH, Boolean.TrueString);
        }

        private IList<FieldAttributes> GetFieldAttrributesFromReference(FieldSmall fieldObject, bool isWrite)
        {
            List<FieldAttributes> results = new List<FieldAttributes>();

            string referenceType = fieldObject.referenceTo;
            string relationshipName = fieldObject.relationshipName;
            // A field with no relationship name yields nothing, and references through these
            // relationship names are not expanded.
            string[] skipped = { "CreatedBy", "LastModifiedBy", "Parent", "InsertedBy", "Owner", "Relation" };
            if (!string.IsNullOrEmpty(relationshipName))
            {
                if (!skipped.Contains(relationshipName))
                {
                    DescribeSObjectResultSmall relationshipSObject = _describer.Describe(referenceType);
                    foreach (var relation in relationshipSObject.fields)
                    {
                        FieldType fieldType = relation.type;
                        // Base64 and address fields are skipped here as well.
                        if (fieldType == FieldType.base64) { continue; }
                        if (isWrite)
                        {
                            // In write mode a referenced field must be both createable and
                            // updateable, which is stricter than the rule for direct fields.
                            if (!relation.createable || !relation.updateable) { continue; }
                        }
                        if (fieldType == FieldType.address)
                        {
                            continue;
                        }
                        else
                        {
                            bool isId = (relation.name == "Id");

                            FieldAttributes fieldAttribute = new FieldAttributes();

                            // Example: field Name reached through relationship Account gets the Id
                            // and name Account.Name and the XPath Account/Name.
                            string relationName = relationshipName + "." + relation.name;

                            string actualPath = relationshipName + "/" + relation.name;

                            fieldAttribute.Id = relationshipName + "." + relation.name;
                            fieldAttribute.Attributes.Add("name", relationName);
                            // Only the referenced object's Id is marked as write-back.
                            fieldAttribute.IsWriteBack = isId;
                            fieldAttribute.FieldType = ConvertSchemaType(fieldType);
                            fieldAttribute.Attributes.Add(IS_REFERENCE_FIELD, Boolean.TrueString);
                            // Flattened fields are marked as reference fields and are never
                            // flagged as importable.
                            fieldAttribute.Attributes.Add(TRANSFORM_FIELD_MAP_IMPORT_FLAG_FLD, Boolean.FalseString);
                            AddXPathToField(fieldAttribute, actualPath);
                            results.Add(fieldAttribute);
                        }
                    }
                }
            }
            return results;
        }

        #region support methods

        private SystemImport CreateImport(DescribeSObjectResultSmall sObject, eERPUpdateOperation importType) {


            // Every import gets /records as its initial read path option.
            SystemImport import = new SystemImport(sObject.name, sObject.label, importType);
            import.Options.Add(new KeyValuePair<string, string>(XML_ATTR_XML_READ_INIT_PATH_OPT, "/records"));

            return import;
        }

        private IntManFieldTypeEnum ConvertSchemaType(FieldType type) {
            // Text-like, identifier and location types map to eString, boolean to eBoolean, int to
            // eLongInt, currency, double and percent to eDecimal, and date, datetime and time all
            // to eDate; anyType and any other type fall back to eString.
            switch (type) {
                case FieldType.id:
                case FieldType.reference:
                case FieldType.@string:
                case FieldType.picklist:
                case FieldType.multipicklist:
                case FieldType.combobox:
                case FieldType.base64:
                case FieldType.textarea:
                case FieldType.phone:
                case FieldType.url:
                case FieldType.email:
                case FieldType.encryptedstring:
                case FieldType.datacategorygroupreference:
                case FieldType.location:
                    return IntManFieldTypeEnum.eString;
                case FieldType.boolean:
                    return IntManFieldTypeEnum.eBoolean;
                case FieldType.@int:
                    return IntManFieldTypeEnum.eLongInt;
                case FieldType.currency:
                case FieldType.@double:
                case FieldType.percent:
                    return IntManFieldTypeEnum.eDecimal;
                case FieldType.date:
                case FieldType.datetime:
                case FieldType.time:
                    return IntManFieldTypeEnum.eDate;
                case FieldType.anyType:
                default:
                    return IntManFieldTypeEnum.eString;
            }
        }
        #endregion

        #region Dispose
        /// <summary>
        /// Releases resources
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
        }

        /// <summary>
        /// Releases resources
        /// </summary>
        /// <param name="disposing"></param>

        protected void Dispose(bool disposing)
        {
            if (disposing)
            { }
        }

        /// <summary>
        /// Finaliser
        /// </summary>
        ~RestMetaDataRetriever()
        {
            Dispose(false);
        }
        #endregion
    }
}
