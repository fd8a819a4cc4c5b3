using System;
using System.Collections.Generic;
using System.Linq;
using Pelrobex.Connectors;
using Pelrobex.InternalServices.Client;
using Pelrobex.InternalServices.MetaData.Client;
using Pelrobex.Resources;
using Pelrobex.Utils.AsyncUtils;

namespace Pelrobex.JobDefinition.FieldMaps
{
    /// <summary>
    /// The parent <see cref="IFieldSource"/> for the Custom Reader
    /// connector. The offered parent-side fields are synthesised from the
    /// parent transform's top record (prefixed with the parent transform's
    /// id when the custom reader's record already uses those names) and
    /// from the fields of the record read through the
    /// <see cref="CustomReaderPresenter"/>.
    /// </summary>
    public class CustomReaderFieldSource : IFieldSource
    {
        /// <summary>
        /// Null when the source was built without a metadata client; UsesParentFields then returns
        /// false.
        /// </summary>
        private readonly CustomReaderPresenter _presenter;

        /// <summary>
        /// Creates the source over a metadata client.
        /// </summary>
        /// <param name="metaDataClient">The metadata client; may be null,
        /// in which case the source offers no parent fields.
        /// </param>
        public CustomReaderFieldSource(IMetaDataClient metaDataClient)
        {
            // With no client there is no presenter, and callers are expected to check
            // UsesParentFields first; ParentFields itself goes on to call LoadRecord.
            _presenter = metaDataClient != null
                    ? new CustomReaderPresenter(metaDataClient)
                    : null;
        }

        /// <summary>
        /// True when a presenter is available and the Custom Reader is
        /// configured on the transform.
        /// </summary>
        /// <param name="transformDefinition">The transform being edited.
        /// </param>
        /// <param name="recordId">The record being edited.</param>
        /// <returns>Whether parent fields are offered.</returns>
        public bool UsesParentFields(TransformDefinition transformDefinition,
                string recordId)
        {
            // The record id is not consulted; the answer depends only on the presenter and the
            // transform.
            return _presenter != null &&
                    CustomReaderPresenter.IsConfigured(transformDefinition);
        }

        /// <summary>
        /// The parent-side fields the Field Maps window offers as
        /// mappable sources: the parent transform's top-record fields
        /// followed by the fields of the record read through the
        /// presenter, all held on a synthesised record definition. If
        /// the metadata service fails, the record's own fields are
        /// returned instead.
        /// </summary>
        /// <param name="transformDefinition">The transform being
        /// edited.</param>
        /// <param name="sourceRecordId">The record being edited.
        /// </param>
        /// <returns>The parent-side fields.</returns>
        public IEnumerable<TransformRecordField> ParentFields(
                TransformDefinition transformDefinition,
                string sourceRecordId)
        {
            RecordAttributes sourceRecord;
            try
            {
                // Blocks on the asynchronous presenter call; a null result means no record with
                // that id was found.
                sourceRecord = LoadRecord(transformDefinition, sourceRecordId);
            }
            catch (ApiClientException)
            {
                // The metadata service failed: fall back to the record's
                // own fields.
                return transformDefinition.HasRecord(sourceRecordId)
                        ? transformDefinition[sourceRecordId].ToList()
                        : new List<TransformRecordField>();
            }

            // A detached record definition holding the offered fields, so generated names stay
            // unique across both the parent fields and the presenter fields.
            TransformRecordDefinition synthesised =
                    new TransformRecordDefinition(
                            transformDefinition.JobDefinition.XmlHelper,
                            transformDefinition);
            List<TransformRecordField> entries =
                    new List<TransformRecordField>();

            // The parent transform's top-record fields come first.
            AddParentTransformFields(transformDefinition, sourceRecordId,
                    sourceRecord, synthesised, entries);

            // Parent transform fields are still offered when the presenter has no matching record.
            if (sourceRecord == null)
            {
                return entries;
            }

            // Then every field of the record read through the presenter.
            foreach (FieldAttributes field in sourceRecord.Fields)
            {
                // Field ids already taken on the synthesised record, including by parent fields,
                // are made unique by GenerateUniqueFieldName.
                TransformRecordField fieldRef =
                        synthesised.CreateField(
                                synthesised.GenerateUniqueFieldName(field.Id));
                fieldRef.Type = field.FieldType;
                foreach (KeyValuePair<string, string> attribute in
                        field.Attributes ??
                        new Dictionary<string, string>())
                {
                    // Empty values and identity or type keys are left out, so the name, type and
                    // hash set above are never overwritten.
                    if (!string.IsNullOrEmpty(attribute.Value) &&
                            !ATTRIBUTES_NOT_TO_SET.Contains(attribute.Key))
                    {
                        fieldRef.SetAttribute(attribute.Key,
                                attribute.Value);
                    }
                }
                entries.Add(fieldRef);
            }
            return entries;
        }

        /// <summary>
        /// Append the parent transform's top-record fields. A field whose
        /// hash matches a field of the source record is offered as that
        /// existing field; any other is created on the synthesised record
        /// under its (possibly prefixed) name, with the import field name
        /// attribute set to that name.
        /// </summary>
        private static void AddParentTransformFields(
                TransformDefinition transformDefinition,
                string sourceRecordId,
                RecordAttributes record,
                TransformRecordDefinition synthesised,
                List<TransformRecordField> candidates)
        {
            // No parent transform or no top record means no parent fields are added.
            TransformRecordDefinition parentTopRecDef =
                    transformDefinition.ParentTransform?.TopRecordDefinition;
            if (parentTopRecDef == null)
            {
                return;
            }

            TransformRecordDefinition sourceRecordDefinition =
                    transformDefinition.HasRecord(sourceRecordId)
                            ? transformDefinition[sourceRecordId]
                            : null;

            string prefix = ParentFieldPrefix(transformDefinition,
                    parentTopRecDef, record);
            foreach (TransformRecordField parentField in
                    (IEnumerable<TransformRecordField>)parentTopRecDef)
            {
                // Fields are matched by hash, not name, so a parent field already present on the
                // record under another name is offered as that field.
                TransformRecordField existing =
                        sourceRecordDefinition?.FieldByHash(
                                parentField.HashCode);
                if (existing != null)
                {
                    candidates.Add(existing);
                    continue;
                }

                // For example, with a parent transform id of T1 and a parent field Amt clashing
                // with a reader field name, this gives T1_Amt.
                string importChainName = prefix + parentField.Name;
                TransformRecordField field =
                        synthesised.CreateField(
                                synthesised.GenerateUniqueFieldName(
                                        importChainName),
                                parentField.HashCode);
                field.Type = parentField.Type;
                // The import name keeps the prefixed chain name, even if GenerateUniqueFieldName
                // gave the field a different name.
                field.SetAttribute(GlobalResources.XML_ATTR_IMPORT_FLD_NAME,
                        importChainName);
                candidates.Add(field);
            }
        }

        /// <summary>
        /// Returns <c>"&lt;ParentTransformId&gt;_"</c> when any field of
        /// the parent's top record has the same name as a field of
        /// <paramref name="record"/>; otherwise an empty string (also when
        /// there is no record).
        /// </summary>
        private static string ParentFieldPrefix(
                TransformDefinition transformDefinition,
                TransformRecordDefinition parentTopRecDef,
                RecordAttributes record)
        {
            if (record == null)
            {
                return string.Empty;
            }
            // Any parent field name that the record also uses calls for
            // the prefix.
            foreach (TransformRecordField parentField in
                    (IEnumerable<TransformRecordField>)parentTopRecDef)
            {
                // A single clash puts the prefix on every parent field, not only on the clashing
                // one.
                if (record.Fields.Any(
                        (FieldAttributes fieldAttributes) =>
                                fieldAttributes.Id == parentField.Name))
                {
                    return transformDefinition.ParentTransform
                            .TransformId + "_";
                }
            }

            return string.Empty;
        }

        private RecordAttributes LoadRecord(
                TransformDefinition transformDefinition, string recordId)
        {
            // Only the first record with a matching id is used.
            return AsyncHelpers.RunSync(() => _presenter.Records(
                    transformDefinition)).FirstOrDefault(
                    (RecordAttributes record) => record.Id == recordId);
        }

        /// <summary>
        /// Attribute keys that are not copied onto the synthesised
        /// fields.
        /// </summary>
        private static readonly string[] ATTRIBUTES_NOT_TO_SET = new string[]
                {
                    "hashcode",
                    GlobalResources.XML_ATTR_FLD_NAME,
                    GlobalResources.XML_ATTR_FLD_TYPE,
                    GlobalResources.TRANSFORM_FIELD_MAP_IMPORT_FLAG_FLD
                };
    }
}
