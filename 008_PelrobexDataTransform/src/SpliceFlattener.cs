/*
 * Turns the rows of a reader for one view record into a single flat dictionary of numbered slot
 * fields. The record's "group", "idformat" and "cardinality" attributes decide how many slots
 * there are and how each slot field id is formatted, and error and warning system fields are left
 * out. In Flatten, each row that passes every filter fills the next free slot in order. Flatten
 * first creates every slot key with a null value, then reads until all slots are full or the
 * reader ends. SlotIds produces the same ids in the same slot-by-slot order without reading any
 * data.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Pelrobex.Connectors;
using Pelrobex.JobDefinition;
using Pelrobex.Resources;
using Pelrobex.Utils;

namespace Pelrobex.Data.Transform
{
    public static class SpliceFlattener
    {
        public static Dictionary<string, object> Flatten(IBaseReader reader, TransformRecordDefinition viewRecDef, IList<SpliceRowFilter> filters)
        {
            string group;
            string idFormat;
            int cardinality;
            ReadFlattenSettings(viewRecDef, out group, out idFormat, out cardinality);
            var fieldIds = ReadableFieldIds(viewRecDef);

            var flattened = new Dictionary<string, object>();
            // slots[k] holds the formatted ids for slot k+1, one per readable field in field
            // order, so a row's values can be copied across by position.
            var slots = new string[cardinality][];
            for (int index = 1; index <= cardinality; index++)
            {
                slots[index - 1] = new string[fieldIds.Length];
                for (int i = 0; i < fieldIds.Length; i++)
                {
                    string slotId = SpliceDefinition.FormatFieldId(idFormat, group, index, cardinality, fieldIds[i]);
                    slots[index - 1][i] = slotId;
                    // Seeding nulls keeps every key present even when fewer rows pass than there
                    // are slots: with cardinality 3 and two passing rows, slot 3's keys stay null.
                    flattened[slotId] = null;
                }
            }

            // Resolved once before any row is read, so a filter naming a field outside the
            // readable ids is reported through the InvalidTransformSetupException check up front.
            var filterIndexes = FilterFieldIndexes(filters, fieldIds, viewRecDef.RecordId);
            // One buffer is reused for every read; its values are copied into the dictionary
            // before the next GetValues call overwrites them.
            var row = new object[fieldIds.Length];
            int filled = 0;

            // filled < cardinality is tested first, so once all slots are full no further row is
            // taken from the reader.
            while (filled < cardinality && reader.Read())
            {
                reader.GetValues(viewRecDef, fieldIds, row);
                if (!RowPasses(filters, filterIndexes, row))
                {
                    // A rejected row takes no slot, so the next passing row fills the same slot.
                    continue;
                }

                var slot = slots[filled];
                for (int i = 0; i < fieldIds.Length; i++)
                {
                    flattened[slot[i]] = row[i];
                }
                filled++;
            }

            return flattened;
        }

        public static string[] SlotIds(TransformRecordDefinition viewRecDef)
        {
            string group;
            string idFormat;
            int cardinality;
            ReadFlattenSettings(viewRecDef, out group, out idFormat, out cardinality);
            var fieldIds = ReadableFieldIds(viewRecDef);

            // Position (index - 1) * fieldCount + i lays the ids out slot by slot: with fields A
            // and B and cardinality 2, the order is slot 1 A, slot 1 B, slot 2 A, slot 2 B.
            var slotIds = new string[cardinality * fieldIds.Length];
            for (int index = 1; index <= cardinality; index++)
            {
                for (int i = 0; i < fieldIds.Length; i++)
                {
                    slotIds[(index - 1) * fieldIds.Length + i] =
                        SpliceDefinition.FormatFieldId(idFormat, group, index, cardinality, fieldIds[i]);
                }
            }
            return slotIds;
        }

        private static void ReadFlattenSettings(TransformRecordDefinition viewRecDef, out string group, out string idFormat, out int cardinality)
        {
            group = viewRecDef.RecordAttributeByName("group");
            if (string.IsNullOrEmpty(group))
            {
                group = viewRecDef.RecordId;
            }

            idFormat = viewRecDef.RecordAttributeByName("idformat");
            if (string.IsNullOrEmpty(idFormat))
            {
                // Used when the attribute is missing or empty, just as the group falls back to the
                // record id.
                idFormat = "{group}{index}_{field}";
            }

            // A missing or non-numeric cardinality gives a single slot.
            if (!int.TryParse(viewRecDef.RecordAttributeByName("cardinality"), out cardinality))
            {
                cardinality = 1;
            }
        }

        private static string[] ReadableFieldIds(TransformRecordDefinition recDef)
        {
            var fieldIds = new List<string>();
            foreach (var fieldId in recDef.FieldIds())
            {
                // Skipping these means they get no slots, and a filter on either of them fails the
                // check in FilterFieldIndexes.
                if (fieldId == GlobalResources.TFM_SYSTEM_FLD_ERROR_MSG || fieldId == GlobalResources.TFM_SYSTEM_FLD_WARNING_MSG)
                {
                    continue;
                }
                fieldIds.Add(fieldId);
            }
            return fieldIds.ToArray();
        }

        private static int[] FilterFieldIndexes(IList<SpliceRowFilter> filters, string[] fieldIds, string recordId)
        {
            var indexes = new int[filters.Count];
            for (int i = 0; i < filters.Count; i++)
            {
                // IndexOf returns -1 when the field is absent, which the check below turns into a
                // setup error.
                int index = Array.IndexOf(fieldIds, filters[i].FieldId);
                ExceptionExtensions.Check<InvalidTransformSetupException>(index >= 0,
                    string.Format(TransformRsrc.SPLICE_FILTER_FIELD_NOT_DEFINED, filters[i].FieldId, recordId));
                indexes[i] = index;
            }
            return indexes;
        }

        private static bool RowPasses(IList<SpliceRowFilter> filters, int[] filterIndexes, object[] row)
        {
            // Every filter must accept the row; with no filters every row passes.
            for (int i = 0; i < filters.Count; i++)
            {
                if (!filters[i].Accepts(row[filterIndexes[i]]))
                {
                    return false;
                }
            }
            return true;
        }
    }
}
