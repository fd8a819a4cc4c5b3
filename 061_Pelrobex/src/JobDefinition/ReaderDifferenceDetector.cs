/*
 * Compares a transform's record structure under its previous hierarchy type with what the reader
 * reports now, applies the record changes that follow, and returns revisions describing them. All
 * work runs inside a transaction on the owning job definition, which is committed on success and
 * rolled back before any exception is rethrown. New child records are collected in an add list and
 * pushed through a RevisionPropagator before the commit. Records to drop are only described in a
 * trim list, which is appended after the structural revisions for the caller to act on. The branch
 * taken depends on the old and new hierarchy types: flat to hierarchical, hierarchical to flat, or
 * unchanged.
 */
using System;
using System.Collections.Generic;
using Pelrobex.JobDefinition.Revisioning;
using Pelrobex.Resources;
using Pelrobex.Utils;

namespace Pelrobex.JobDefinition
{
    public class ReaderDifferenceDetector
    {
        /// <summary>
        /// The new hierarchy type is read from the transform's options inside the try, so a failing
        /// read or the natural-type check below still reaches the rollback in the catch.
        /// </summary>
        public static RevisionList StructuralDifferences(eInputReaderHeirarchyType oldHeirarchyType,
            TableAdapterFactory tableAdapterFactory,IReadInitiator readInitiator, TransformDefinition transformDef)
        {

            try
            {
                transformDef.JobDefinition.BeginTransaction();
                var newHeirarchyType = transformDef.Options.GetProperty<eInputReaderHeirarchyType>(GlobalResources.XML_ATTR_CSV_READ_HEIRARCHICAL_DS);

                // A natural hierarchy is rejected as the old type; because the throw happens after
                // BeginTransaction, the catch rolls the transaction back before rethrowing.
                if (oldHeirarchyType == eInputReaderHeirarchyType.eInputReaderHeirarchyNatural)
                {
                    throw new ArgumentOutOfRangeException("oldHeirarchyType",oldHeirarchyType,JobDefinitionRsrc.READ_DIFF_DETECT_INVALID_INPUT_TYPE);
                }

                var revisionList = new RevisionList();
                var trimList = new RevisionList();
                var addList = new RevisionList();

                // The three alternatives together reduce to TransformRecordCount() > 0, so this
                // path runs only when the transform has no record definitions; it builds records
                // from the reader and reports NoTransformRecordDefinition instead of comparing.
                if (!((transformDef.TransformRecordCount() > 1) || (transformDef.TransformRecordCount() > 0 && transformDef.ParentTransform == null) || (transformDef.TransformRecordCount() >= 1 && transformDef.ParentTransform != null)))
                {
                    readInitiator.InitialiseTransformRecords();
                    revisionList.Add(new RecordRevision(RevisionType.NoTransformRecordDefinition));
                    // Commits the transaction opened above before returning on this path.
                    transformDef.JobDefinition.CommitChanges();
                    return revisionList;
                }

                // Flat to hierarchical: the first record becomes the top record. Its on-change
                // field is tagged with the first detected value, and each further value becomes a
                // new record parented to it. For example, values ["HDR","A","B"] tag the top field
                // with "HDR" and add records "A" and "B", each with a NewRecord revision.
                if (oldHeirarchyType == eInputReaderHeirarchyType.eInputReaderHeirarchyFlat && newHeirarchyType != eInputReaderHeirarchyType.eInputReaderHeirarchyFlat) 
                {
                    revisionList.Add(new RecordRevision(RevisionType.StructureChange));
                    var fieldValues = readInitiator.OnChangeFieldValues();
                    // The stored on-change position is 1-based while FieldById takes a 0-based id,
                    // so position 3 selects field id 2.
                    var onChangeFieldPosition = Convert.ToInt32(transformDef.Options.GetProperty(GlobalResources.XML_ATTR_CSV_READ_TRANHDR_ONCHANGEPOS));
                    var recordDef = transformDef[0];
                    var topId = recordDef.RecordId;
                    recordDef.FieldById(onChangeFieldPosition - 1).SetAttribute(GlobalResources.XML_ATTR_HEIRARCHY_FLD_ONCHANGE, fieldValues[0]);
                    for (int fieldValueIndex = 1; fieldValueIndex < fieldValues.Count; fieldValueIndex++)
                    {
                        var newRecordDefName = fieldValues[fieldValueIndex];
                        readInitiator.GenerateRecordDefinition(newRecordDefName, string.Empty, false).ParentRecordId = topId;
                        var revision = new RecordRevision(RevisionType.NewRecord);
                        revision.RecordId = newRecordDefName;
                        revision.ParentId = topId;
                        addList.Add(revision);
                    }
                }
                else if (oldHeirarchyType != eInputReaderHeirarchyType.eInputReaderHeirarchyFlat && newHeirarchyType == eInputReaderHeirarchyType.eInputReaderHeirarchyFlat)
                {
                    revisionList.Add(new RecordRevision(RevisionType.StructureChange));
                    foreach (var lRecord in transformDef)
                    {
                        if (lRecord.ParentRecordId != string.Empty)
                        {
                            var recId = lRecord.RecordId;
                            var recordRevision = new RecordRevision(RevisionType.DeleteRecord);
                            recordRevision.RecordId = recId;
                            recordRevision.Message = string.Format(JobDefinitionRsrc.READ_DIFF_DETECT_HEIR_TO_FLAT_MSG,recId);
                            trimList.Add(recordRevision);
                        }
                    }
                }
                else
                {
                    if (oldHeirarchyType == eInputReaderHeirarchyType.eInputReaderHeirarchyFlat)
                    {   
                            // Both flat: the current top record is compared with a freshly
                            // generated definition, and the differences are written into
                            // revisionList.
                            readInitiator.RecordDifferenceList(transformDef.TopRecordDefinition, readInitiator.GenerateRecordDefinition(true), revisionList);
                    }
                    else
                    {
                        // Both hierarchical: each existing record is matched to a detected value
                        // through its on-change attribute. Remove consumes matched values, so the
                        // values left after the loop have no record yet and are added below as
                        // children of the first record.
                        var onChangeFieldValues = readInitiator.OnChangeFieldValues();
                        var onChangeFieldPosition = Convert.ToInt32(transformDef.Options.GetProperty(GlobalResources.XML_ATTR_CSV_READ_TRANHDR_ONCHANGEPOS))-1;
                        var adapter = tableAdapterFactory.Get(transformDef);

                        foreach (var recordDef in transformDef)
                        {
                            recordDef.Sort(adapter);
                            var recordName = recordDef.RecordId;
                            var onChangeValue = recordDef.FieldById(onChangeFieldPosition).AttributeByName(GlobalResources.XML_ATTR_HEIRARCHY_FLD_ONCHANGE);
                            
                            // A record whose on-change value the reader no longer produces is
                            // reported for deletion rather than compared.
                            if (!onChangeFieldValues.Remove(onChangeValue))
                            {
                                var recordRevision = new RecordRevision(RevisionType.DeleteRecord);
                                recordRevision.RecordId = recordName;
                                recordRevision.Message = string.Format(JobDefinitionRsrc.READ_DIFF_DETECT_FLD_TYPE_NOT_DETECTED_MSG, recordName, onChangeValue);
                                trimList.Add(recordRevision);
                            }
                            else
                            {
                                // An 8-character random string, made unique within the transform,
                                // is used as the hash of the temporary definition generated for
                                // the comparison.
                                var recordHash = transformDef.GenerateUniqueRecordId(RandomUtils.RandomString(8,true));
                                var childRecDef = readInitiator.GenerateRecordDefinition(onChangeValue, recordHash,true);
                                readInitiator.RecordDifferenceList(recordDef, childRecDef, revisionList);
                            }
                        }

                        //Add exteral record definitions
                        for (var valueIndex = 0; valueIndex < onChangeFieldValues.Count; valueIndex++)
                        {
                            var newRecordDefName = onChangeFieldValues[valueIndex];
                            readInitiator.GenerateRecordDefinition(newRecordDefName, string.Empty, false).ParentRecordId = transformDef[0].RecordId;
                            var revision = new RecordRevision(RevisionType.NewRecord);
                            revision.RecordId = newRecordDefName;
                            revision.ParentId = transformDef[0].RecordId;
                            addList.Add(revision);
                        }
                    }
                }

                // Propagation runs before the commit, so a failure there is rolled back with the
                // rest of the changes.
                PropagateAddRecords(tableAdapterFactory, addList, transformDef);

                transformDef.JobDefinition.CommitChanges();
                // Deletion revisions are placed after the structure and difference revisions.
                revisionList.AddRange(trimList);
                return revisionList;
            }
            catch(Exception )
            {
                transformDef.JobDefinition.RollBack();
                throw;
            }
        }

        /// <summary>
        /// Pushes the NewRecord revisions through a RevisionPropagator built for this transform. An
        /// empty list is still passed through when no records were added.
        /// </summary>
        private static void PropagateAddRecords(TableAdapterFactory tableAdapterFactory, RevisionList revisions, TransformDefinition tfmDef)
        {
            var revisionPropagator = new RevisionPropagator(tableAdapterFactory,tfmDef);
            revisionPropagator.PropagateRevision(revisions,false,null);
        }
    }
}
