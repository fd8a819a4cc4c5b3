/*
 * Edits the record tree of a hierarchy transform: adding records, deleting a record or a whole
 * subtree, reparenting, and keeping two options in Options (the hierarchy-from record and the
 * copy-children destination). Most structural changes are built as RecordRevision objects and
 * pushed through a new RevisionPropagator made from the table adapter factory and the transform,
 * rather than by editing records directly. Template-based adds go through FieldMapService instead:
 * the parent transform's hierarchy-from record is loaded as a field map, keys are seeded from the
 * new record's parent, and the map is saved with a NewRecord revision. The hierarchy-from id is
 * always resolved through HierarchyFieldSource.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Pelrobex.JobDefinition.Revisioning;
using Pelrobex.JobDefinition.Schema;
using Pelrobex.Resources;
using Pelrobex.Utils;

namespace Pelrobex.JobDefinition.FieldMaps
{
   public class HierarchyFieldMapOperations
   {
      /// <summary>
      /// Source of field-map documents and schemas; used to load templates, save new records and
      /// look up the schema preset.
      /// </summary>
      private readonly FieldMapService                _fieldMapService;
      /// <summary>
      /// Handed to every RevisionPropagator this class creates.
      /// </summary>
      private readonly TableAdapterFactory            _tableAdapterFactory;

      public HierarchyFieldMapOperations(FieldMapService        fieldMapService,
                                         TableAdapterFactory    tableAdapterFactory)
      {
         _fieldMapService                     = fieldMapService;
         _tableAdapterFactory                 = tableAdapterFactory;      
      }     
      
      /// <summary>
      /// Loads the field map of the parent transform's hierarchy-from record, using the job
      /// definition's hash, then sets every entry's hierarchy key id to "0". Any key id the source
      /// record had is not carried into the new record; SeedKeysFromParentRecord later restamps
      /// only the fields that match the new record's parent.
      /// </summary>
      public FieldMapDocument LoadNewRecordTemplate(TransformDefinition transformDefinition)
      {
         TransformRecordDefinition hierarchyFromRecord = ParentHierarchyFromRecord(transformDefinition);

         FieldMapDocument document            = _fieldMapService.Load(transformDefinition,
                                                                      hierarchyFromRecord,
                                                                      transformDefinition.JobDefinition.GenerateHash());

         foreach (FieldMapEntry entry in document.Entries)
         {
            entry.Values[GlobalResources.XML_ATTR_HEIRARCHY_FLD_KEY_ID] = "0";
         }

         return document;
      }

      public FieldMapSaveResult AddRecord(TransformDefinition  transformDefinition,
                                          string               recordId,
                                          string               parentRecordId)
      {
         // Runs first, so the schema preset's attribute template is already on the definition
         // before the template is loaded and the record is created.
         SetFieldTemplate(transformDefinition);

         FieldMapDocument  templateDocument            = LoadNewRecordTemplate(transformDefinition);

         // Replaces the "0" key ids with the parent record's positive key ids for fields of the
         // same name; does nothing when parentRecordId is empty or unknown.
         SeedKeysFromParentRecord(transformDefinition, parentRecordId, templateDocument);

         // The new record's HashCode is reused for the revision, the document and the Save call,
         // so all three carry the same hash.
         TransformRecordDefinition newTfmRecDef        = transformDefinition.CreateTransformRecord(recordId, parentRecordId);

         RecordRevision    newRecordRevision           = new RecordRevision(RevisionType.NewRecord)
                                                         { RecordId     = recordId,
                                                           ParentId     = parentRecordId,
                                                           RecordHash   = newTfmRecDef.HashCode };

         // The template came from the hierarchy-from record, so its hash and id are overwritten
         // with the new record's before saving.
         templateDocument.RecordHash                   = newTfmRecDef.HashCode;

         templateDocument.RecordId                     = recordId;

         // The NewRecord revision travels in the save options; whatever Save returns is passed
         // back as is.
         return _fieldMapService.Save(transformDefinition,
                                      newTfmRecDef,
                                      newTfmRecDef.HashCode,
                                      templateDocument,
                                      new FieldMapSaveOptions
                                       { NewRecord   = newRecordRevision });
      }

      /// <summary>
      /// Adds a record for a reader transform without any field-map document. The record is created
      /// directly on the transform. For hierarchical fixed-width readers it gets a record-type
      /// field. A NewRecord revision is then propagated with includeCurrent false, and a result is
      /// built by hand with Saved true and that single revision.
      /// </summary>
      public FieldMapSaveResult AddReaderRecord(TransformDefinition transformDefinition,
                                                string              recordId,
                                                string              parentRecordId)
      {
         // A null parent id becomes an empty string; the revision's ParentId is read back from the
         // created record, not from the argument.
         TransformRecordDefinition recDef             = transformDefinition.CreateTransformRecord(recordId, parentRecordId ?? string.Empty);
         // Does nothing unless the transform is a hierarchical fixed-width reader; otherwise it
         // throws JobDefinitionException when the configured record-type length is not positive.
         SeedFixedWidthRecordTypeField(transformDefinition, recDef);

         RecordRevision revision                      = new RecordRevision(RevisionType.NewRecord)
                                                        { RecordId  = recordId,
                                                          ParentId  = recDef.ParentRecordId,
                                                          RecordHash = recDef.HashCode };

         // The record already exists on this transform from CreateTransformRecord, and the
         // revision is propagated with includeCurrent false.
         new RevisionPropagator(_tableAdapterFactory, transformDefinition).PropagateRevision(revision, includeCurrent: false);

         RevisionList revisions                       = new RevisionList();
         revisions.Add(revision);

         // Saved is always true here; the result holds only this one revision.
         return new FieldMapSaveResult { Saved = true, Revisions = revisions };
      }

      // Hierarchical fixed-width reader: seeds a record-type field on each record add.
      // onchange           -> the record's id
      // pos                -> 1                         (leading position)
      // length             -> record-type-field-length  (fixed length)
      private static void SeedFixedWidthRecordTypeField(TransformDefinition transformDefinition,
                                                        TransformRecordDefinition recordDefinition)
      {
         // Other reader kinds get no record-type field.
         if (!IsHierarchicalFixedWidthReader(transformDefinition))            return;

         int recTypeFieldLength        = transformDefinition.Options
                                            .GetProperty<int>(GlobalResources.XML_ATTR_FIX_READ_HIER_REC_TYPE_LENGTH);
         // A length of zero or less stops the record add with a JobDefinitionException, whereas
         // the bulk SeedFixedWidthRecordTypeFields returns quietly in that case.
         ExceptionExtensions.Check<JobDefinitionException>(recTypeFieldLength > 0, JobDefinitionRsrc.FIX_WIDTH_RDR_REC_TYPE_FLD_TOO_SHORT);

         CreateRecordTypeField(recordDefinition, recTypeFieldLength);
      }

      /// <summary>For each existing record missing a record-type (onchange) field, seed one via CreateRecordTypeField.
      /// Gated on the configured record-type length being positive. The added fields are propagated when there are
      /// any. Idempotent.</summary>
      public void SeedFixedWidthRecordTypeFields(TransformDefinition transformDefinition)
      {
         if (!IsHierarchicalFixedWidthReader(transformDefinition))            return;

         int recTypeFieldLength       = transformDefinition.Options
                                           .GetProperty<int>(GlobalResources.XML_ATTR_FIX_READ_HIER_REC_TYPE_LENGTH);
         // Zero or negative length: no fields are created and nothing is propagated.
         if (recTypeFieldLength <= 0)                                         return;   // length not usable

         RevisionList revisions       = new RevisionList();

         // Walks every record of the transform, top-level and nested alike.
         foreach (TransformRecordDefinition recDef in transformDefinition)
         {
            // Already has a record-type field - nothing to do.
            if (recDef.Any(fld => fld.Attributes.HasAttribute(GlobalResources.XML_ATTR_HEIRARCHY_FLD_ONCHANGE)))
               continue;

            // The field is created on the record right away; the revision only carries it onward.
            TransformRecordField recTypeField  = CreateRecordTypeField(recDef, recTypeFieldLength);
            // Each new field becomes one NewField revision for its record, with the field's hash
            // and type.
            revisions.Add(new RecordRevision(recTypeField.Name, string.Empty, RevisionType.NewField)
                          { RecordId    = recDef.RecordId,
                            FieldHash   = recTypeField.HashCode,
                            FieldType   = recTypeField.Type });
         }

         // All added fields go through a single propagation; when every record already had a
         // record-type field no propagator is created.
         if (revisions.Count > 0)
         {
            // Propagate the added fields through the revision propagator.
            new RevisionPropagator(_tableAdapterFactory, transformDefinition)
               .PropagateRevision(revisions, includeCurrent: false);
         }
      }

      /// <summary>
      /// True only for a read transform of the fixed-length reader subtype whose hierarchical
      /// option is anything other than flat.
      /// </summary>
      private static bool IsHierarchicalFixedWidthReader(TransformDefinition transformDefinition)
      {
         if (transformDefinition.TransformType    != TransformTypes.eRead)                                return false;
         if (transformDefinition.TransformSubType != (int)eInputReaderType.eFixedLengthReader)                   return false;

         return transformDefinition.Options
                   .GetProperty<eInputReaderHeirarchyType>(GlobalResources.XML_ATTR_CSV_READ_HEIRARCHICAL_DS)
             != eInputReaderHeirarchyType.eInputReaderHeirarchyFlat;
      }

      /// <summary>
      /// Creates the field under a unique name based on the resource name, so an existing field
      /// with that name is not overwritten. The onchange attribute is set to the owning record's
      /// id, which is what SeedFixedWidthRecordTypeFields looks for to skip records already seeded.
      /// </summary>
      private static TransformRecordField CreateRecordTypeField(TransformRecordDefinition recordDefinition,
                                                                int                       recTypeFieldLength)
      {
         TransformRecordField recTypeField   = recordDefinition.CreateField(recordDefinition.GenerateUniqueFieldName(JobDefinitionRsrc.FIX_WIDTH_REC_TYPE_FLD_NAME));
         recTypeField.Type                   = IntManFieldTypeEnum.eString;
         recTypeField.SetAttribute(GlobalResources.XML_ATTR_FIX_READ_TRAN_POS, 1);
         recTypeField.SetAttribute(GlobalResources.XML_ATTR_FIX_READ_TRAN_LENGTH, recTypeFieldLength);
         recTypeField.SetAttribute(GlobalResources.XML_ATTR_HEIRARCHY_FLD_ONCHANGE, recordDefinition.RecordId);
         return recTypeField;
      }

      // Delete a hierarchy record and, in the same action, repoint any copied-children
      // destination that was keyed to it.
      public bool DeleteRecord(TransformDefinition  transformDefinition,
                               string               recordId)
      {
         // Unknown record: returns false and changes nothing.
         if (!transformDefinition.HasRecord(recordId))                       return false;

         // The parent id is captured before the delete is propagated, while the record is still
         // present.
         string repositionedParentId     = transformDefinition[recordId].ParentRecordId;

         RecordRevision recordRevision   = new RecordRevision(RevisionType.DeleteRecord)
                                            { RecordId = recordId };

         // The record is not removed here directly; the DeleteRecord revision is propagated with
         // includeCurrent true.
         new RevisionPropagator(_tableAdapterFactory, transformDefinition).PropagateRevision(recordRevision, includeCurrent: true);

         // Runs after the delete, so its HasRecord check sees the records that remain. Example:
         // deleting B, whose parent is A, while copy-children points at B moves the option to A;
         // if B had no parent the option is deleted.
         RepointCopyChildrenAfterDelete(transformDefinition, recordId, repositionedParentId);
         return true;
      }

      // Delete a record plus its whole descendant subtree, leaf-first, as one revision batch.
      public bool DeleteRecordSubtree(TransformDefinition  transformDefinition,
                                      string               recordId)
      {
         // Unknown record: returns false and changes nothing.
         if (!transformDefinition.HasRecord(recordId))                       return false;

         // Ids come depth-first, each child before its own subtree; recordId itself is not
         // included.
         List<string> revisionIds      = HierarchyFieldSource.DescendantRecordIds(transformDefinition, recordId);
         // Example: for R with children C1 (child G1) and C2, the walk gives [C1, G1, C2];
         // reversed it is [C2, G1, C1], so every child comes before its parent, and R is then
         // added last.
         revisionIds.Reverse();                                              // deepest first
         revisionIds.Add(recordId);                                          // root last

         RevisionList revisions        = new RevisionList();
         foreach (string deleteId in revisionIds)
         {
            revisions.Add(new RecordRevision(RevisionType.DeleteRecord) { RecordId = deleteId });
         }

         // The whole batch goes through one propagator in that leaf-first order.
         new RevisionPropagator(_tableAdapterFactory, transformDefinition)
             .PropagateRevision(revisions, includeCurrent: true);
         return true;
      }

      // Reposition a hierarchy record to a new parent by propagating a ParentIdChange revision.
      public void ReparentRecord(TransformDefinition transformDefinition,
                                 string              recordId,
                                 string              newParentRecordId)
      {
         // Resolved once and used for the root check, the copied-child test and the SetOptions
         // call.
         string hierarchyFromRecordId          = HierarchyFieldSource.HierarchyFromRecordId(transformDefinition);

         if (recordId == hierarchyFromRecordId)
         {
            // The hierarchy-from record is the root of the tree and cannot be given a new parent.
            throw new JobDefinitionException(JobDefinitionRsrc.HIERARCHY_ROOT_CANNOT_REPARENT);
         }

         // A copied child is repositioned by re-pointing the copy-children option. Fall through to
         // the revision propagation only if the re-point could not be applied.
         if (IsCopiedChild(transformDefinition, hierarchyFromRecordId, recordId)
         &&  SetOptions(transformDefinition, hierarchyFromRecordId, newParentRecordId))
         {
            // SetOptions has moved every child of the hierarchy-from record in the parent
            // transform, this one included, to the new parent. Reparenting one copied child
            // therefore moves all of them, and no separate revision is needed.
            return;
         }

         // Reached for ordinary records, and for a copied child when SetOptions returned false
         // (same destination as now, an empty destination, or a hierarchy-from record with no
         // children in the parent).
         RecordRevision reparentRevision       = new RecordRevision(RevisionType.ParentIdChange)
                                                 { RecordId    = recordId,
                                                   NewParentId = newParentRecordId };

         new RevisionPropagator(_tableAdapterFactory, transformDefinition).PropagateRevision(reparentRevision, includeCurrent: true);
      }

      // Set the two hierarchy record-positioning options on the transform.
      // Returns true when records were actually re-pointed.
      public bool SetOptions(TransformDefinition transformDefinition,
                             string              hierarchyFromRecordId,
                             string              copyChildrenToRecordId)
      {
         // Becomes true only when at least one child revision is propagated.
         bool repositioned = false;

         // The hierarchy-from option is always written, even when the value is unchanged.
         transformDefinition.Options.SetProperty(GlobalResources.XML_ATTR_TFM_HEIR_MAKE_HEIR_TO_OPT,
                                                 hierarchyFromRecordId,
                                                 isList: false);

         // MakeFromHasChildren reads the option just written, so the check uses
         // hierarchyFromRecordId and not the old value.
         if (MakeFromHasChildren(transformDefinition))
         {
            string currentCopyChildrenTo = transformDefinition.Options.GetProperty(GlobalResources.XML_ATTR_TFM_HEIR_COPY_CHILDREN_OPT);

            // Skipped when the destination is empty or already current, so a repeat call with the
            // same destination changes nothing and returns false.
            if (!string.IsNullOrEmpty(copyChildrenToRecordId) && currentCopyChildrenTo != copyChildrenToRecordId)
            {
               transformDefinition.Options.SetProperty(GlobalResources.XML_ATTR_TFM_HEIR_COPY_CHILDREN_OPT,
                                                       copyChildrenToRecordId,
                                                       isList: false);

               // Each child of the hierarchy-from record gets a parent change to the new destination.
               foreach (TransformRecordDefinition child in transformDefinition.ParentTransform.TransformRecordsByParent(hierarchyFromRecordId))
               {
                  // One revision and one new propagator per child. Example: three children of the
                  // hierarchy-from record in the parent transform give three ParentIdChange
                  // revisions, all to copyChildrenToRecordId.
                  RecordRevision childReposition = new RecordRevision(RevisionType.ParentIdChange)
                                                   { RecordId = child.RecordId, NewParentId = copyChildrenToRecordId };

                  new RevisionPropagator(_tableAdapterFactory, transformDefinition)
                     .PropagateRevision(childReposition, includeCurrent: true);
                  repositioned = true;
               }
            }
         }
         else
         {
            // With nothing to copy the option is removed, whatever copyChildrenToRecordId was
            // passed.
            transformDefinition.Options.DeleteProperty(GlobalResources.XML_ATTR_TFM_HEIR_COPY_CHILDREN_OPT);
         }
         return repositioned;
      }

      /// <summary>
      /// Reads the copy-children destination straight from the options, the same value SetOptions
      /// writes and DeleteRecord may re-point.
      /// </summary>
      public string CopyChildrenToRecordId(TransformDefinition transformDefinition)
      {
         return transformDefinition.Options.GetProperty(GlobalResources.XML_ATTR_TFM_HEIR_COPY_CHILDREN_OPT);
      }

      /// <summary>
      /// The checks run in order and the first one that fails returns false. Note that the record
      /// checks look at this transform's own records, whereas MakeFromHasChildren looks at the
      /// parent transform's.
      /// </summary>
      public bool CanChangeHierarchyFrom(TransformDefinition transformDefinition)
      {
         // Once transforms are defined against this one, the hierarchy root
         // cannot be repointed without breaking them.
         if (transformDefinition.ChildrenTransforms.Count > 0)      return false;

         // Once any record exists under the current hierarchy root,
         // repointing the root would require removing it.
         string hierarchyFromRecordId    = HierarchyFieldSource.HierarchyFromRecordId(transformDefinition);
         if (!string.IsNullOrEmpty(hierarchyFromRecordId)
         &&   transformDefinition.TransformRecordsByParent(hierarchyFromRecordId).Count > 0)
         {
            // Example: a root with one child record here blocks the change even when there are no
            // child transforms.
            return false;
         }

         // Only one apex record is permitted at a time: when more than one
         // record has no parent the root cannot be repointed.
         return transformDefinition.TransformRecordsByParent(string.Empty).Count <= 1;
      }

      /// <summary>
      /// Counts children of the hierarchy-from record in the parent transform, not in this one.
      /// </summary>
      public bool MakeFromHasChildren(TransformDefinition transformDefinition)
      {
         string hierarchyFromRecordId    = HierarchyFieldSource.HierarchyFromRecordId(transformDefinition);
         // No hierarchy-from record set: there is nothing to copy.
         if (string.IsNullOrEmpty(hierarchyFromRecordId))   return false;

         return transformDefinition.ParentTransform.TransformRecordsByParent(hierarchyFromRecordId).Count > 0;
      }

      // Records a new hierarchy root would re-point: the current root and each of its
      // descendants that the parent transform does not hold.
      public List<string> ReparentTargets(TransformDefinition transformDefinition)
      {
         // Stays empty when there is no usable root.
         List<string> targets          = new List<string>();

         string hierarchyFromRecordId  = HierarchyFieldSource.HierarchyFromRecordId(transformDefinition);

         // Also empty when the id is set but this transform has no record with it.
         if (string.IsNullOrEmpty(hierarchyFromRecordId)
         ||  !transformDefinition.HasRecord(hierarchyFromRecordId))          return targets;

         // The root comes first, then its descendants in depth-first order.
         targets.Add(hierarchyFromRecordId);

         // Descendants are walked in this transform but filtered against the parent transform.
         TransformDefinition parentTransform = transformDefinition.ParentTransform;
         foreach (string descendantId in HierarchyFieldSource.DescendantRecordIds(transformDefinition, hierarchyFromRecordId))
         {
            // Records held by the parent transform are not re-pointed.
            if (!parentTransform.HasRecord(descendantId))                    targets.Add(descendantId);
         }

         return targets;
      }

      /// <summary>
      /// Only direct children of the hierarchy-from record in the parent transform count;
      /// grandchildren and this transform's own children do not.
      /// </summary>
      private static bool IsCopiedChild(TransformDefinition transformDefinition, 
                                        string              hierarchyFromRecordId,
                                        string              recordId)
      {
         // No root configured means no copied children.
         if (string.IsNullOrEmpty(hierarchyFromRecordId))                    return false;

         foreach (TransformRecordDefinition child in transformDefinition.ParentTransform.TransformRecordsByParent(hierarchyFromRecordId))
         {
            if (child.RecordId == recordId)                                   return true;
         }
         return false;
      }

      // When the deleted record was the copy-children destination, the option
      // falls back to the record the deleted node was hanging off.
      private static void RepointCopyChildrenAfterDelete(TransformDefinition tfmDef,
                                                         string              deletedRecordId,
                                                         string              repositionedParentId)
      {
         // Nothing to do unless the option currently names the deleted record.
         if (tfmDef.Options.GetProperty(GlobalResources.XML_ATTR_TFM_HEIR_COPY_CHILDREN_OPT) != deletedRecordId)  return;

         // The fallback is used only if that record still exists here; an empty or missing parent
         // id leads to deleting the option.
         if (tfmDef.HasRecord(repositionedParentId))
         {
             tfmDef.Options.SetProperty(GlobalResources.XML_ATTR_TFM_HEIR_COPY_CHILDREN_OPT, repositionedParentId, isList: false);
         }
         else    // deleted node had no parent
         {
            tfmDef.Options.DeleteProperty(GlobalResources.XML_ATTR_TFM_HEIR_COPY_CHILDREN_OPT);
         }
      }

      // Seed each hierarchy-key field from the parent record, by carrying the parent
      // field's key id down to the new record's field by field name (where the two
      // fields match).
      private static void SeedKeysFromParentRecord(TransformDefinition  tfmDef,
                                                   string               parentRecordId,
                                                   FieldMapDocument     template)
      {
         // With no usable parent, every key id stays at the "0" set by LoadNewRecordTemplate.
         if (string.IsNullOrEmpty(parentRecordId) || !tfmDef.HasRecord(parentRecordId))      return;

         // Map each hierarchy-key field name to its key id, from the parent record's fields.
         Dictionary<string, string> keysByFieldName   = new Dictionary<string, string>();
         // Keys are taken from the field's import-name attribute, not from the field's own Name.
         foreach (TransformRecordField sourceField in tfmDef[parentRecordId])
         {
            string fieldName = sourceField.AttributeByName(GlobalResources.XML_ATTR_IMPORT_FLD_NAME);
            string keyId     = sourceField.AttributeByName(GlobalResources.XML_ATTR_HEIRARCHY_FLD_KEY_ID);

            int ignored;
            // Only key ids that parse as positive integers are kept, e.g. "5" is kept while "0",
            // "-1" and "abc" are dropped. If two parent fields share an import name, the later one
            // wins.
            if (!string.IsNullOrEmpty(fieldName) && !string.IsNullOrEmpty(keyId)
               && int.TryParse(keyId, out ignored) && ignored > 0)
               keysByFieldName[fieldName]             = keyId;
         }

         // Stamp the matching template fields with the same key id.
         foreach (FieldMapEntry entry in template.Entries)
         {
            string keyId;
            // Template entries are matched by their current field name against the parent's import
            // names; entries with no match keep "0".
            if (!string.IsNullOrEmpty(entry.CurrentFieldName) && keysByFieldName.TryGetValue(entry.CurrentFieldName, out keyId))
               entry.Values[GlobalResources.XML_ATTR_HEIRARCHY_FLD_KEY_ID]   = keyId;
         }
      }

      // Set the schema preset's field-attribute template on the definition.
      private void SetFieldTemplate(TransformDefinition transformDefinition)
      {
         // The schema preset is looked up by the field map service for this transform.
         FieldMapSchema schema       = _fieldMapService.SchemaFor(transformDefinition);
         // Without template attributes the definition's current template is left as it is.
         if (schema.TemplateAttributes is null)       return;

         // Passes a new list built from the schema's attributes, so the definition never holds the
         // schema's own list object.
         transformDefinition.SetFieldAttributeTemplate(new System.Collections.Generic.List<string>(schema.TemplateAttributes), false);
      }

      /// <summary>
      /// The template record is taken from the parent transform by the hierarchy-from id, not from
      /// this transform.
      /// </summary>
      private static TransformRecordDefinition ParentHierarchyFromRecord(TransformDefinition transformDefinition)
      {
         string hierarchyFromRecordId     = HierarchyFieldSource.HierarchyFromRecordId(transformDefinition);

         return transformDefinition.ParentTransform.RecordDefById(hierarchyFromRecordId);
      }
   }
}
