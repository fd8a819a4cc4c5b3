/*
 * Validates the key fields of a keyed-hierarchy transform by walking the record tree down from the
 * top record. Key fields are found by their hierarchy key-id attribute (1, 2, 3, ...). Each child
 * must repeat its parent's keys with matching types and add at least one more. Problems are added
 * to the caller's error list rather than thrown. The one exception is a duplicated key id: that
 * error is recorded, and then the first error in the list is thrown.
 */
using System.Collections.Generic;
using Pelrobex.Resources;

namespace Pelrobex.JobDefinition
{
    /// <summary>
    /// Validates keyed-hierarchy (shredding) transforms.
    /// </summary>
    public class KeyedTransformValidator
    {
        /// <summary>
        /// The top record must have at least one key. Deeper levels raise the minimum to the
        /// previous level's key depth plus one.
        /// </summary>
        private const int MINIMUM_INITIAL_KEY_LENGTH = 1;

        /// <summary>
        /// Entry point for validating a keyed-hierarchy transform definition.
        /// Checks that every child record carries all parent key fields plus
        /// at least one additional key field.
        /// </summary>
        public static void CheckKeysOnRecords(
            List<JobDefinitionException> errorList, TransformDefinition transformDef)
        {
            CheckKeysOnRecordsRecursive(errorList, transformDef.TopRecordDefinition, MINIMUM_INITIAL_KEY_LENGTH);
        }

        /// <summary>
        /// Checks that a child record has all of the parent's key fields
        /// (and at least one extra) in the correct order and with matching types.
        /// </summary>
        public static void CheckParentChildKeyRelationship(
            List<JobDefinitionException> errorList,
            TransformRecordDefinition parent,
            TransformRecordDefinition child)
        {
            // The public overload uses the parent's KeyFields count as the minimum length and
            // discards the returned depth.
            CheckParentChildKeyRelationship(errorList, parent.KeyFields.Count, parent, child);
        }

        private static int CheckParentChildKeyRelationship(
            List<JobDefinitionException> errorList,
            int minKeyLength,
            TransformRecordDefinition parent,
            TransformRecordDefinition child)
        {
            // Walks key ids from 1 upward, comparing the parent's field and the child's field at
            // each id, and stops at the first id the parent lacks. Example: parent keys 1–2, child
            // keys 1–3. Ids 1 and 2 match; at id 3 the parent has no key, 2 is checked against
            // minKeyLength, the child has key 3 so the loop breaks, and 2 is returned.
            int keyId = 1;
            TransformRecordField parentFld;

            do
            {
                parentFld = GetKeyFieldFromRecord(errorList, parent, keyId);

                if (keyId == 1 && parentFld == null)
                    AddException(errorList, string.Format(
                        JobDefinitionRsrc.KEY_TFM_VALID_NO_PARENT_KEY, parent.RecordId));

                TransformRecordField childFld = GetKeyFieldFromRecord(errorList, child, keyId);

                if (parentFld != null)
                {
                    if (childFld == null)
                        AddException(errorList, string.Format(
                            JobDefinitionRsrc.KEY_TFM_VALID_CHILD_PARENT_MISMATCH,
                            keyId, child.RecordId, parent.RecordId));
                    else if (parentFld.Type != childFld.Type)
                        AddException(errorList, string.Format(
                            JobDefinitionRsrc.KEY_TFM_VALID_TYPE_MISMATCH,
                            keyId, parent.RecordId, child.RecordId));
                }
                else
                {
                    // keyId - 1 is the number of consecutive parent keys found before the gap.
                    if (keyId - 1 < minKeyLength)
                        AddException(errorList, string.Format(
                            JobDefinitionRsrc.KEY_TFM_VALID_KEY_LENGTH_TOO_SHORT,
                            keyId - 1, parent.RecordId, minKeyLength));

                    // A child with no key beyond the parent's last key is reported. Either way,
                    // the walk ends at the first missing parent key.
                    if (childFld == null)
                    {
                        AddException(errorList, string.Format(
                            JobDefinitionRsrc.KEY_TFM_VALID_CHILD_MUST_HAVE_MORE,
                            keyId, child.RecordId));
                        break;
                    }
                    else
                    {
                        break;
                    }
                }

                keyId++;
            } while (parentFld != null);

            // Returns the parent's key depth, which is the count of consecutive key ids found on
            // the parent.
            return keyId - 1;
        }

        private static void CheckKeysOnRecordsRecursive(
            List<JobDefinitionException> errorList,
            TransformRecordDefinition parentRecDef,
            int minKeyLength)
        {
            foreach (TransformRecordDefinition childRecDef in parentRecDef.ChildrenRecords)
            {
                int keyDepth = CheckParentChildKeyRelationship(
                    errorList, minKeyLength, parentRecDef, childRecDef);
                // Each level's minimum is its parent's depth plus one. For example, if the top
                // record has 1 key, each child must have at least 2 keys when its own children are
                // checked.
                CheckKeysOnRecordsRecursive(errorList, childRecDef, keyDepth + 1);
            }
        }

        private static TransformRecordField GetKeyFieldFromRecord(
            List<JobDefinitionException> errorList,
            TransformRecordDefinition record,
            int keyId)
        {
            var fldList = record.FieldsByAttributeValue(
                GlobalResources.XML_ATTR_HEIRARCHY_FLD_KEY_ID, keyId.ToString());

            // The error is recorded first. The exception then thrown is errorList[0], which may be
            // an earlier, unrelated error already in the list.
            if (fldList.Count > 1)
            {
                AddException(errorList, string.Format(
                    JobDefinitionRsrc.KEY_TFM_VALID_DUPLICATE_KEYS, record.RecordId, keyId));
                throw errorList[0];
            }

            if (fldList.Count == 0)
                return null;

            return fldList[0];
        }

        private static void AddException(
            List<JobDefinitionException> errorList, string exceptionMessage)
        {
            errorList.Add(new KeyedHierarchyDefinitionException(exceptionMessage));
        }
    }
}
