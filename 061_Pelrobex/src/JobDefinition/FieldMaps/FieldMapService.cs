using System.Collections.Generic;
using Pelrobex.Log;
using Pelrobex.Resources;
using Pelrobex.JobDefinition.Model;
using Pelrobex.JobDefinition.Revisioning;
using System.Security.Cryptography;
using System.Text;

namespace Pelrobex.JobDefinition.FieldMaps
{
    public class FieldMapService
    {
        readonly FieldMapSchemaRegistry _registry;
        readonly TableAdapterFactory _tableAdapterFactory;

        public FieldMapService(FieldMapSchemaRegistry registry, TableAdapterFactory tableAdapterFactory)
        {
            _registry = registry;
            _tableAdapterFactory = tableAdapterFactory;
        }

        public FieldMapSchema SchemaFor(TransformDefinition transformDefinition)
        {
            return GetProfile(transformDefinition).Schema;
        }

        /// <summary>
        /// SHA-256 token over the transform's record definitions and their fields.
        /// </summary>
        public string ComputeDefinitionToken(TransformDefinition transformDefinition)
        {
            StringBuilder token = new StringBuilder();
            foreach (TransformRecordDefinition recordDefinition in transformDefinition)
            {
                // Each record contributes its hash and id, then every field's full XML, then a
                // newline. Any change to a field attribute, the field order or the record order
                // changes the token.
                token.Append(recordDefinition.HashCode).Append('|').Append(recordDefinition.RecordId).Append('|');
                foreach (TransformRecordField field in recordDefinition)
                {
                    token.Append(field.GetXmlNode().OuterXml);
                }
                token.Append('\n');
            }
            // SHA256 is disposable, so a new instance is created and released on every call.
            using (SHA256 sha = SHA256.Create())
            {
                return System.Convert.ToBase64String(sha.ComputeHash(Encoding.UTF8.GetBytes(token.ToString())));
            }
        }

        // ------------------------ Load

        /// <summary>
        /// Loads the canonical row data for one record.
        /// </summary>
        public FieldMapDocument Load(TransformDefinition transformDefinition, string recordHash)
        {
            return Load(transformDefinition, transformDefinition.RecordDefByHash(recordHash), recordHash);
        }

        /// <summary>
        /// Loads the canonical row data for the given record definition.
        /// </summary>
        public FieldMapDocument Load(TransformDefinition transformDefinition, TransformRecordDefinition recordDefinition, string recordHash)
        {
            FieldMapProfile profile = GetProfile(transformDefinition);
            FieldMapSchema schema = profile.Schema;
            IFieldSource fieldSource = profile.CreateFieldSource(transformDefinition);
            ParentFieldMatcher matcher = ParentFieldMatcher.Create(schema, transformDefinition, recordDefinition, fieldSource);

            IEnumerable<TransformRecordField> rows;
            // Flatten-sourced records list the parent-side fields as rows. Other records list
            // their own stored fields.
            if (!matcher.UsesParentFields)
            {
                rows = recordDefinition;
            }
            else
            {
                rows = fieldSource.ParentFields(transformDefinition, SourceRecordId(recordDefinition));
            }

            IReadOnlyList<string> dynamicAttributes = DynamicAttributeNames(schema, transformDefinition);

            FieldMapDocument document = new FieldMapDocument { RecordHash = recordHash, RecordId = recordDefinition.RecordId };
            foreach (TransformRecordField row in rows)
            {
                document.Entries.Add(CreateEntry(matcher, recordDefinition, row, dynamicAttributes));
            }
            return document;
        }

        // ------------------------ Save

        /// <summary>
        /// Saves a document back to the record definition.
        /// </summary>
        public FieldMapSaveResult Save(TransformDefinition transformDefinition, string recordHash, FieldMapDocument document, FieldMapSaveOptions options = null)
        {
            return Save(transformDefinition, transformDefinition.RecordDefByHash(recordHash), recordHash, document, options);
        }

        /// <summary>
        /// Saves a document back to the given record definition.
        /// </summary>
        public FieldMapSaveResult Save(TransformDefinition transformDefinition, TransformRecordDefinition recordDefinition, string recordHash, FieldMapDocument document, FieldMapSaveOptions options)
        {
            options = options ?? new FieldMapSaveOptions();

            FieldMapSchema schema = GetProfile(transformDefinition).Schema;

            // Deduplication runs before validation and revision generation, so a repeated field id
            // cannot produce two revisions or two created fields.
            List<FieldMapEntry> entries = DedupeByHash(document.Entries);
            ValidateFieldNames(entries);

            FieldMapCapabilities capabilities = schema.CapabilitiesForRecord(transformDefinition, recordDefinition.RecordId);
            List<TransformRecordField> fieldsToDelete = new List<TransformRecordField>();

            RevisionList revisions;
            // For a new record, the only revision is the caller's NewRecord revision. No per-field
            // diff is made, and no destructive check is applied.
            if (options.NewRecord != null)
            {
                if (options.NewRecord.RevisionType != RevisionType.NewRecord)
                {
                    throw new System.ArgumentException(string.Format(JobDefinitionRsrc.TABLE_ADAPTER_INVALID_REVISON_ARG, options.NewRecord.RevisionType), nameof(options));
                }
                revisions = new RevisionList();
                revisions.Add(options.NewRecord);

                // The record is about to be created, so every selected field gets an id up front.
                // The saved definition and its per-table copies then share the same field ids.
                MintNewEntryHashes(recordDefinition, entries);
            }
            else
            {
                revisions = GenerateRevisions(recordDefinition, capabilities, entries, fieldsToDelete);
                // Without Force, a save that deletes anything stops here with nothing written. The
                // caller gets the confirmation messages so it can resend the save with Force.
                if (!options.Force && revisions.HasDestructiveRevisions)
                {
                    return new FieldMapSaveResult { Saved = false, Revisions = revisions, PendingDestructiveMessages = DestructiveMessages(revisions) };
                }
            }

            // This check comes after the destructive check, so a dry run still reports any pending
            // confirmations first.
            if (!options.PropagateRevisions)
            {
                // Nothing else to write; the revisions describe what would have been done
                return new FieldMapSaveResult { Saved = false, Revisions = revisions };
            }

            IReadOnlyList<string> dynamicAttributes = DynamicAttributeNames(schema, transformDefinition);
            // The template is stamped before fields are written, so it already lists the dynamic
            // attributes the fields will carry.
            StampFieldAttributeTemplate(transformDefinition, schema, dynamicAttributes);

            ApplyRecordAttributes(recordDefinition, document);
            // The definition is changed before propagation, so the table adapters see the new
            // field layout when the revisions are applied.
            ApplyDocument(transformDefinition, recordDefinition, schema, entries, fieldsToDelete, dynamicAttributes);

            RevisionPropagator propagator = new RevisionPropagator(_tableAdapterFactory, transformDefinition);
            // Only field and new-record revisions are propagated here. A record rename is
            // propagated separately afterwards, inside its own rollback.
            propagator.PropagateRevision(revisions, false);

            // Stored fields are reordered to match the document order of the selected entries. For
            // a new record, those ids were minted earlier.
            recordDefinition.ReorderFields(SelectedHashes(entries));

            bool recordRenamed = RenameRecordIfRequested(transformDefinition, recordDefinition, document, capabilities);

            if (schema.PostSave != null)
            {
                schema.PostSave(transformDefinition, recordDefinition);
            }

            // The canonical reload uses the original recordHash and runs after any rename, so it
            // reflects the saved state.
            return new FieldMapSaveResult { Saved = true, Revisions = revisions, RecordRenamed = recordRenamed, Canonical = options.ReturnCanonical ? Load(transformDefinition, recordDefinition, recordHash) : null };
        }

        /// <summary>
        /// Renames the record through a RenameRecord revision where the schema allows it, keeping
        /// rename destructive-revision detection working for callers who send the record id.
        /// </summary>
        bool RenameRecordIfRequested(TransformDefinition transformDefinition, TransformRecordDefinition recordDefinition, FieldMapDocument document, FieldMapCapabilities capabilities)
        {
            // A rename happens only when the schema grants RecordRename for the record and the
            // document sends a non-empty id that differs from the current one.
            if ((capabilities & FieldMapCapabilities.RenamableRecords) == 0) return false;
            if (string.IsNullOrEmpty(document.RecordId) || document.RecordId == recordDefinition.RecordId) return false;

            string oldRecordId = recordDefinition.RecordId;
            RecordRevision renameRevision = new RecordRevision(RevisionType.RenameRecord) { RecordId = oldRecordId, NewRecordId = document.RecordId };

            // Re-parent child records before and undo it if the propagation throws, so the
            // earlier record-definition change is never left behind.
            List<TransformRecordDefinition> childrenRecords = recordDefinition.ChildrenRecords;
            // The rollback restores only the definition's ids. Any field changes already
            // propagated earlier in Save stay in place.
            try
            {
                foreach (TransformRecordDefinition childRecord in childrenRecords)
                {
                    childRecord.SetParentRecordId(document.RecordId);
                }
                recordDefinition.SetRecordId(document.RecordId);
                new RevisionPropagator(_tableAdapterFactory, transformDefinition).PropagateRevision(renameRevision, false);
            }
            catch (System.Exception)
            {
                // The record's own id is restored first, then the children are re-parented back to
                // the old id, before the exception is rethrown.
                recordDefinition.SetRecordId(oldRecordId);
                foreach (TransformRecordDefinition childRecord in childrenRecords)
                {
                    childRecord.SetParentRecordId(oldRecordId);
                }
                throw;
            }

            return true;
        }

        static void StampFieldAttributeTemplate(TransformDefinition transformDefinition, FieldMapSchema schema, IReadOnlyList<string> dynamicAttributes)
        {
            if (schema.TemplateAttributes == null) return;

            // Dynamic names are appended after the schema's own template attributes, skipping
            // names already present. The template order stays stable.
            List<string> template = new List<string>(schema.TemplateAttributes);
            if (dynamicAttributes != null)
            {
                foreach (string attribute in dynamicAttributes)
                {
                    if (!template.Contains(attribute)) template.Add(attribute);
                }
            }
            // The false argument is passed through unchanged to SetFieldAttributeTemplate.
            transformDefinition.SetFieldAttributeTemplate(template, false);
        }

        static void ApplyRecordAttributes(TransformRecordDefinition recordDefinition, FieldMapDocument document)
        {
            foreach (KeyValuePair<string, string> attribute in document.RecordAttributes)
            {
                recordDefinition.Attributes.SetAttribute(attribute.Key, attribute.Value);
            }
        }

        /// <summary>
        /// Builds the revision list for a canonical save, and records which stored fields should
        /// be removed if the user confirms a destructive revision.
        /// </summary>
        static RevisionList GenerateRevisions(TransformRecordDefinition recordDefinition, FieldMapCapabilities capabilities, List<FieldMapEntry> entries, List<TransformRecordField> fieldsToDelete)
        {
            RevisionList revisions = new RevisionList();
            string recordId = recordDefinition.RecordId;
            // With project association, stored fields created by import, which carry an
            // importFldName, are never deleted implicitly.
            bool projectAssociation = (capabilities & FieldMapCapabilities.ProjectAssociation) != 0;

            // Hashes the new arrangement will use, including ones minted for fields created here,
            // so minting keeps producing unique ids as fields are added.
            HashSet<string> usedHashes = BuildUsedHashes(recordDefinition, entries);
            HashSet<string> handledHashes = new HashSet<string>();

            foreach (FieldMapEntry entry in entries)
            {
                // An entry whose hash no longer matches a stored field counts as new when it is
                // selected.
                TransformRecordField existing = string.IsNullOrEmpty(entry.FieldHash) ? null : recordDefinition.FieldByHash(entry.FieldHash);

                if (existing == null && entry.Selected)
                {
                    // An id already supplied by the client is kept. Only empty ids get a freshly
                    // minted one.
                    if (string.IsNullOrEmpty(entry.FieldHash)) entry.FieldHash = MintFieldHash(recordDefinition, usedHashes);
                    revisions.Add(new RecordRevision(entry.FieldName, string.Empty, RevisionType.NewField) { RecordId = recordId, FieldHash = entry.FieldHash, FieldType = entry.FieldType });
                }
                else if (existing != null && entry.Selected)
                {
                    if (entry.FieldName != existing.Name)
                    {
                        revisions.Add(new RecordRevision(existing.Name, entry.FieldName, RevisionType.RenameField) { RecordId = recordId, FieldHash = existing.HashCode });
                    }
                    if (existing.Type != entry.FieldType)
                    {
                        revisions.Add(new RecordRevision(entry.FieldName, string.Empty, RevisionType.ChangeFldType) { RecordId = recordId, FieldHash = existing.HashCode, FieldType = entry.FieldType });
                    }
                }
                else if (existing != null) // Not selected
                {
                    // An explicit unselect becomes a destructive revision. ApplyDocument removes
                    // that field through the entry loop, not through fieldsToDelete.
                    revisions.Add(DeleteFieldRevision(recordId, existing));
                }
                // else: Not selected and not an existing field - nothing to do

                if (!string.IsNullOrEmpty(entry.FieldHash)) handledHashes.Add(entry.FieldHash);
            }

            // Any remaining stored fields were not part of the document's selected set and are
            // treated as deleted from the record.
            TransformRecordDefinition parentTopRecordDefinition = recordDefinition.TransformDefinition?.ParentTransform?.TopRecordDefinition;
            // Stored fields that no document entry mentions count as deletions. The exceptions are
            // import-created fields and fields inherited from the parent transform's top record.
            foreach (TransformRecordField field in recordDefinition)
            {
                if (handledHashes.Contains(field.HashCode)) continue;
                if (projectAssociation && !string.IsNullOrEmpty(field.AttributeByName(GlobalResources.XML_ATTR_IMPORT_FLD_NAME))) continue; // Created by the import process
                // Fields that share an id with the parent's top record come from flatten, so
                // deleting them here would break the inherited link.
                if (parentTopRecordDefinition != null && parentTopRecordDefinition.FieldByHash(field.HashCode) != null) continue; // Inherited via flatten

                revisions.Add(DeleteFieldRevision(recordId, field));
                fieldsToDelete.Add(field);
            }

            return revisions;
        }

        // ------------------------ Apply document to record definition

        static void ApplyDocument(TransformDefinition transformDefinition, TransformRecordDefinition recordDefinition, FieldMapSchema schema, List<FieldMapEntry> entries, List<TransformRecordField> fieldsToDelete, IReadOnlyList<string> dynamicAttributes)
        {
            // Remove fields being deleted outright
            foreach (FieldMapEntry entry in entries)
            {
                // Deletions run before updates and creates. This way a recreated field cannot
                // collide with one that is about to be removed.
                if (!entry.Selected && !string.IsNullOrEmpty(entry.FieldHash))
                {
                    recordDefinition.DeleteFieldByHashCode(entry.FieldHash);
                }
            }
            // Remove fields confirmed for destructive deletion
            foreach (TransformRecordField field in fieldsToDelete)
            {
                recordDefinition.DeleteFieldByHashCode(field.HashCode);
            }

            // Update existing selected fields
            foreach (FieldMapEntry entry in entries)
            {
                if (!entry.Selected) continue;
                // Fields deleted above, or never stored, return null here and are handled by the
                // create loop below.
                TransformRecordField existing = recordDefinition.FieldByHash(entry.FieldHash);
                if (existing == null) continue;

                if (existing.Name != entry.FieldName) existing.Name = entry.FieldName;
                ApplyEntryAttributes(transformDefinition, schema, existing, entry, false, dynamicAttributes);
            }

            // Create new selected fields
            foreach (FieldMapEntry entry in entries)
            {
                if (!entry.Selected) continue;
                // Any entry without a stored field is created with the entry's id. That id was
                // minted during revision generation or for the new record.
                if (recordDefinition.FieldByHash(entry.FieldHash) != null) continue;

                TransformRecordField created = recordDefinition.CreateField(entry.FieldName, entry.FieldHash);
                ApplyEntryAttributes(transformDefinition, schema, created, entry, true, dynamicAttributes);
            }
        }

        /// <summary>
        /// Writes a document entry's mapped columns onto a field. Value-when rules decide
        /// whether a value is stored; values that are not stored leave the attribute absent.
        /// </summary>
        static void ApplyEntryAttributes(TransformDefinition transformDefinition, FieldMapSchema schema, TransformRecordField field, FieldMapEntry entry, bool isNewField, IReadOnlyList<string> dynamicAttributes)
        {
            foreach (FieldMapColumn column in schema.Columns)
            {
                // hashCode identifies a field and is written by the framework, never stored as an attribute
                if (column.Attribute == "hashcode") continue;
                // fieldname is the field's own attribute, managed below
                if (column.Attribute == GlobalResources.XML_ATTR_FLD_NAME) continue;
                // importFldName is only written on new fields, preserving its original value on edits
                if (column.Attribute == GlobalResources.XML_ATTR_IMPORT_FLD_NAME && !isNewField) continue;

                string value = ColumnValueFromEntry(column, field, entry, isNewField);

                bool storeValue = true;
                // If either condition rejects the value, the attribute is removed instead of
                // written. A field can therefore lose a value it held before.
                if (column.WriteWhen != null && !column.WriteWhen(value)) storeValue = false;
                if (column.TransformWriteWhen != null && !column.TransformWriteWhen(transformDefinition, value)) storeValue = false;

                if (storeValue)
                {
                    field.SetAttribute(column.Attribute, value);
                }
                else
                {
                    field.DeleteAttribute(column.Attribute);
                }
            }

            // Dynamic attributes are applied last, so their cleanup also sees the column
            // attributes written above.
            if (dynamicAttributes != null) ApplyDynamicAttributes(schema, field, entry, dynamicAttributes);
        }

        /// <summary>
        /// A dynamic attribute set is a snapshot: the document carries the whole set, so attributes
        /// the document did not include are removed and the remainder are rewritten regardless of
        /// their definition defaults.
        /// </summary>
        static void ApplyDynamicAttributes(FieldMapSchema schema, TransformRecordField field, FieldMapEntry entry, IReadOnlyList<string> dynamicAttributes)
        {
            foreach (string attribute in dynamicAttributes)
            {
                entry.Values.TryGetValue(attribute, out string value);
                // A missing dynamic value is written as an empty string, not dropped, so every
                // dynamic attribute is present on the field.
                field.SetAttribute(attribute, value ?? string.Empty);
            }

            List<string> known = new List<string>(dynamicAttributes);
            foreach (FieldMapColumn column in schema.Columns) known.Add(column.Attribute);
            known.Add(GlobalResources.XML_ATTR_FLD_TYPE);

            // The attribute list is copied first because DeleteAttribute changes the collection
            // being enumerated. Anything that is not a dynamic name, a column or the field type is
            // removed.
            foreach (string attribute in new List<string>(field.Attributes))
            {
                if (!known.Contains(attribute)) field.DeleteAttribute(attribute);
            }
        }

        static string ColumnValueFromEntry(FieldMapColumn column, TransformRecordField field, FieldMapEntry entry, bool isNewField)
        {
            // fieldtype is the shared field-header's type, always canonical on the entry
            if (column.Kind == FieldMapColumnKind.FieldType) return ((int) entry.FieldType).ToString();

            // importFldName comes from the entry's current field name
            if (column.Attribute == GlobalResources.XML_ATTR_IMPORT_FLD_NAME) return entry.CurrentFieldName ?? string.Empty;

            if (entry.Values.TryGetValue(column.Attribute, out string value)) return value ?? string.Empty;

            // Absent from the document: new fields may take a provided default, otherwise
            // the column default is used.
            if (isNewField && column.DefaultValueProvider != null) return column.DefaultValueProvider(field) ?? string.Empty;
            // A non-text default is coerced, so an unparsable Int default becomes "0" and an
            // unparsable Check default becomes "False".
            return CoerceByKind(column.Kind, column.DefaultValue);
        }

        // ------------------------ Load/save helpers

        /// <summary>
        /// The same field name must not appear twice among the selected fields.
        /// </summary>
        static void ValidateFieldNames(List<FieldMapEntry> entries)
        {
            List<string> seenNames = new List<string>();
            List<string> duplicateNames = new List<string>();
            foreach (FieldMapEntry entry in entries)
            {
                if (!entry.Selected) continue;
                // Only selected entries are checked. Unselected rows may have empty or repeated
                // names.
                if (string.IsNullOrEmpty(entry.FieldName))
                {
                    throw new JobDefinitionException(JobDefinitionRsrc.RECORD_DEF_EMPTY_FLD_NAME);
                }
                // Each duplicate name is reported once, however many times it repeats. The
                // comparison is ordinal and case-sensitive.
                if (seenNames.Contains(entry.FieldName) && !duplicateNames.Contains(entry.FieldName)) duplicateNames.Add(entry.FieldName);
                seenNames.Add(entry.FieldName);
            }
            if (duplicateNames.Count > 0)
            {
                throw new JobDefinitionException(string.Format(JobDefinitionRsrc.RECORD_DEF_DUP_FLD_NAME, string.Join(", ", duplicateNames)));
            }
        }

        static RecordRevision DeleteFieldRevision(string recordId, TransformRecordField field)
        {
            return new RecordRevision(field.Name, string.Empty, RevisionType.DeleteField) { RecordId = recordId, FieldHash = field.HashCode, Message = string.Format(JobDefinitionRsrc.TFM_DEF_DELETE_FLD_CONFIRM, field.Name) };
        }

        /// <summary>
        /// Drops document entries that repeat a field id. A field id identifies exactly one field in a
        /// record definition, so a repeat can only be a malformed copy of a row already seen.
        /// </summary>
        static List<FieldMapEntry> DedupeByHash(List<FieldMapEntry> entries)
        {
            List<FieldMapEntry> uniqueEntries = new List<FieldMapEntry>();
            HashSet<string> seenHashes = new HashSet<string>();
            foreach (FieldMapEntry entry in entries)
            {
                // Entries without an id are always kept, because they are new fields that have not
                // yet received an id.
                if (string.IsNullOrEmpty(entry.FieldHash) || seenHashes.Add(entry.FieldHash)) uniqueEntries.Add(entry);
            }
            return uniqueEntries;
        }

        /// <summary>
        /// Gives every unsaved selected field a fresh id before a new record is written, so the
        /// saved definition and the per-table copies created from it carry identical ids.
        /// </summary>
        static void MintNewEntryHashes(TransformRecordDefinition recordDefinition, List<FieldMapEntry> entries)
        {
            HashSet<string> usedHashes = BuildUsedHashes(recordDefinition, entries);
            foreach (FieldMapEntry entry in entries)
            {
                if (entry.Selected && string.IsNullOrEmpty(entry.FieldHash)) entry.FieldHash = MintFieldHash(recordDefinition, usedHashes);
            }
        }

        static HashSet<string> BuildUsedHashes(TransformRecordDefinition recordDefinition, List<FieldMapEntry> entries)
        {
            HashSet<string> usedHashes = new HashSet<string>();
            // Stored ids and document ids are both reserved, so a minted id cannot clash with a
            // field that is about to be deleted or with an unsaved client id.
            foreach (TransformRecordField field in recordDefinition) usedHashes.Add(field.HashCode);
            foreach (FieldMapEntry entry in entries)
            {
                if (!string.IsNullOrEmpty(entry.FieldHash)) usedHashes.Add(entry.FieldHash);
            }
            return usedHashes;
        }

        static string MintFieldHash(TransformRecordDefinition recordDefinition, HashSet<string> usedHashes)
        {
            string fieldHash;
            // The loop keeps drawing until CreateFieldHashCode returns an unreserved id. The new
            // id is then reserved for later entries.
            do
            {
                fieldHash = recordDefinition.CreateFieldHashCode();
            }
            while (usedHashes.Contains(fieldHash));

            usedHashes.Add(fieldHash);
            return fieldHash;
        }

        static List<string> SelectedHashes(List<FieldMapEntry> entries)
        {
            List<string> selectedHashes = new List<string>();
            foreach (FieldMapEntry entry in entries)
            {
                if (entry.Selected) selectedHashes.Add(entry.FieldHash);
            }
            return selectedHashes;
        }

        static IReadOnlyList<string> DestructiveMessages(RevisionList revisions)
        {
            List<string> messages = new List<string>();
            foreach (RecordRevision revision in revisions.DestructiveRevisions)
            {
                messages.Add(revision.Message);
            }
            return messages;
        }

        static FieldMapEntry CreateEntry(ParentFieldMatcher matcher, TransformRecordDefinition recordDefinition, TransformRecordField candidate, IReadOnlyList<string> dynamicAttributes)
        {
            FieldMapSchema schema = matcher.Schema;
            TransformRecordField fieldData = candidate;
            bool usingActualField = false;

            if (matcher.UsesParentFields)
            {
                // A parent-side field (flatten) is selected when this record definition
                // already has a field with the same identity attributes; that field's own
                // attributes take precedence and such rows are treated as the actual field.
                List<TransformRecordField> sameNameFields = recordDefinition.FieldsByAttributeValue(matcher.IdentitySearch(candidate));
                // The stored field is used only when exactly one match exists. With zero or
                // several matches, the parent-side row's data is shown instead.
                if (sameNameFields.Count == 1)
                {
                    usingActualField = true;
                    TransformRecordField actualField = sameNameFields[0];
                    fieldData = actualField;
                }
            }

            // This reads TransformDefinition directly, without a null check, unlike
            // GenerateRevisions which uses ?. on it.
            TransformRecordDefinition parentTopRecordDefinition = recordDefinition.TransformDefinition.ParentTransform?.TopRecordDefinition;
            FieldMapEntry entry = new FieldMapEntry
            {
                Selected = matcher.ComputeSelected(recordDefinition, fieldData),
                FromParent = parentTopRecordDefinition != null && !string.IsNullOrEmpty(fieldData.HashCode) && parentTopRecordDefinition.FieldByHash(fieldData.HashCode) != null
            };
            foreach (FieldMapColumn column in schema.Columns)
            {
                string value = matcher.ReadColumnValue(column, fieldData, usingActualField);
                if (column.Kind == FieldMapColumnKind.FieldType)
                {
                    entry.FieldType = ParseFieldType(value);
                }
                else if (column.Attribute == "hashcode")
                {
                    entry.FieldHash = value;
                }
                else if (column.Attribute == GlobalResources.XML_ATTR_FLD_NAME)
                {
                    entry.FieldName = value;
                }
                else if (column.Attribute == GlobalResources.XML_ATTR_IMPORT_FLD_NAME)
                {
                    entry.CurrentFieldName = value;
                }
                else
                {
                    entry.Values[column.Attribute] = value;
                }
            }

            if (dynamicAttributes != null)
            {
                foreach (string attribute in dynamicAttributes)
                {
                    // Normalised to string.Empty, matching how attributes round-trip through XML
                    entry.Values[attribute] = NormaliseText(fieldData.AttributeByName(attribute));
                }
            }
            return entry;
        }

        /// <summary>
        /// Dynamic attribute names applicable to this definition, excluding repeats and names that
        /// would otherwise duplicate a schema column.
        /// </summary>
        IReadOnlyList<string> DynamicAttributeNames(FieldMapSchema schema, TransformDefinition transformDefinition)
        {
            if (schema.DynamicAttributes == null) return null;

            // Names from the schema callback are filtered so that a dynamic attribute never
            // shadows a schema column and is never written twice.
            IReadOnlyList<string> names = schema.DynamicAttributes(transformDefinition, _tableAdapterFactory.Get(transformDefinition));
            List<string> safeNames = new List<string>();
            foreach (string name in names)
            {
                if (safeNames.Contains(name)) continue;
                if (IsColumnAttribute(schema, name)) continue;
                safeNames.Add(name);
            }
            return safeNames;
        }

        static bool IsColumnAttribute(FieldMapSchema schema, string attribute)
        {
            foreach (FieldMapColumn column in schema.Columns)
            {
                if (column.Attribute == attribute) return true;
            }
            return false;
        }

        /// <summary>
        /// Normalises a raw attribute value per column kind so documents never carry the
        /// definition's exception-prone "no attribute" marker.
        /// </summary>
        static string CoerceByKind(FieldMapColumnKind kind, string raw)
        {
            switch (kind)
            {
                case FieldMapColumnKind.Boolean:
                    // A failed parse gives false or 0, so a missing attribute reads as "False" or
                    // "0" instead of null.
                    bool.TryParse(raw, out bool boolValue);
                    return boolValue.ToString();
                case FieldMapColumnKind.Integer:
                case FieldMapColumnKind.PositiveInteger:
                    int.TryParse(raw, out int intValue);
                    return intValue.ToString();
                default:
                    return NormaliseText(raw);
            }
        }

        static string NormaliseText(string raw)
        {
            return raw ?? string.Empty;
        }

        static IntManFieldTypeEnum ParseFieldType(string raw)
        {
            if (int.TryParse(raw, out int intValue)) return (IntManFieldTypeEnum) intValue;
            return IntManFieldTypeEnum.eString;
        }

        static string SourceRecordId(TransformRecordDefinition recordDefinition)
        {
            // The generic import id, when present, is preferred over the record's plain "id"
            // attribute as the source record key.
            if (recordDefinition.Attributes.HasAttribute(GlobalResources.XML_GENERIC_IMPORT_ID_ATTR)) return recordDefinition.Attributes.AttributeByName(GlobalResources.XML_GENERIC_IMPORT_ID_ATTR);
            return recordDefinition.Attributes.AttributeByName("id");
        }

        FieldMapProfile GetProfile(TransformDefinition transformDefinition)
        {
            if (!_registry.TryGet(transformDefinition, out FieldMapProfile profile))
            {
                throw new JobDefinitionException(string.Format(JobDefinitionRsrc.EXCEPTION_FIELD_MAP_SCHEMA_NOT_REGISTERED, transformDefinition.TransformType, transformDefinition.TransformSubType));
            }
            return profile;
        }

        sealed class ParentFieldMatcher
        {
            readonly FieldMapSchema _schema;
            readonly bool _usesParentFields;
            readonly string _nameAttribute;

            ParentFieldMatcher(FieldMapSchema schema, bool usesParentFields, string nameAttribute)
            {
                _schema = schema;
                _usesParentFields = usesParentFields;
                _nameAttribute = nameAttribute;
            }

            public FieldMapSchema Schema => _schema;

            public bool UsesParentFields => _usesParentFields;

            /// <summary>
            /// Resolves whether rows for a record come from the record definition or from a foreign
            /// source. Project association follows importFldName on flatten-source fields, so those
            /// records read/show field names through importFldName instead of fieldname.
            /// </summary>
            public static ParentFieldMatcher Create(FieldMapSchema schema, TransformDefinition transformDefinition, TransformRecordDefinition recordDefinition, IFieldSource fieldSource)
            {
                bool usesParentFields = fieldSource != null && fieldSource.UsesParentFields(transformDefinition, recordDefinition.RecordId);
                bool projectAssociation = (schema.CapabilitiesForRecord(transformDefinition, recordDefinition.RecordId) & FieldMapCapabilities.ProjectAssociation) != 0;
                // Only a flatten-sourced record with project association matches and names fields
                // by importFldName. All other records use fieldname.
                string nameAttribute = usesParentFields && projectAssociation ? GlobalResources.XML_ATTR_IMPORT_FLD_NAME : GlobalResources.XML_ATTR_FLD_NAME;
                return new ParentFieldMatcher(schema, usesParentFields, nameAttribute);
            }

            /// <summary>
            /// Reads one column value for a field, preferring the parent side when rows come from a
            /// foreign source (<see cref="UsesParentFields"/>). Actual record-definition fields
            /// still read their own attributes; a name column may fall back to the parent name seed.
            /// </summary>
            public string ReadColumnValue(FieldMapColumn column, TransformRecordField field, bool usingActualField)
            {
                if (_usesParentFields && !usingActualField)
                {
                    // With SeedNameFromParent, an unmatched parent row shows the parent's
                    // fieldname in the name column, even when the name attribute is importFldName.
                    if (column.Attribute == _nameAttribute && _schema.SeedNameFromParent)
                    {
                        return FieldMapService.NormaliseText(field.AttributeByName(GlobalResources.XML_ATTR_FLD_NAME));
                    }
                    if (column.ForeignDefault != null)
                    {
                        return column.ForeignDefault;
                    }
                }

                if (column.Read != null)
                {
                    return FieldMapService.NormaliseText(column.Read(field));
                }
                return FieldMapService.CoerceByKind(column.Kind, field.AttributeByName(column.Attribute));
            }

            /// <summary>
            /// Decides whether a parent-side row is selected on the target record definition: for a
            /// single identity attribute, is there already a field whose value matches? For multiple
            /// identity attributes, is there already a field whose identity set matches this field?
            /// </summary>
            public bool ComputeSelected(TransformRecordDefinition recordDefinition, TransformRecordField field)
            {
                // Rows read from the record itself are always selected. Only parent-side rows can
                // appear unselected.
                if (!_usesParentFields) return true;

                if (_schema.FieldIdentityAttributes.Count == 1)
                {
                    return recordDefinition.FieldsByAttributeValue(_nameAttribute, field.AttributeByName(_nameAttribute)).Count > 0;
                }

                return recordDefinition.FieldsByAttributeValue(IdentitySearch(field)).Count > 0;
            }

            /// <summary>
            /// Builds the (attribute, value) identity search representing this field's identity set.
            /// For a single identity attribute that is the name attribute, the value comes from the
            /// field's name.
            /// </summary>
            public List<KeyValuePair<string, string>> IdentitySearch(TransformRecordField candidate)
            {
                List<KeyValuePair<string, string>> searchArgs = new List<KeyValuePair<string, string>>();
                for (int i = 0; i < _schema.FieldIdentityAttributes.Count; i++)
                {
                    string attribute = _schema.FieldIdentityAttributes[i];
                    string value = candidate.AttributeByName(attribute);
                    // With a single name attribute as identity, the field's Name is used instead
                    // of the raw attribute value.
                    if (_schema.FieldIdentityAttributes.Count == 1 && attribute == _nameAttribute)
                    {
                        value = candidate.Name;
                    }
                    searchArgs.Add(new KeyValuePair<string, string>(attribute, value));
                }
                return searchArgs;
            }
        }
    }
}
