/*
 * Turns a transform-fields DTO into a list of MergeFieldRecord objects. Each record keeps its id,
 * and each field keeps its name, while its numeric data type is turned into display text through
 * FieldTypeDisplay. BuildFieldTypeDisplay makes an int-to-text lookup from the resource-backed
 * values of IntManFieldTypeEnum.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Pelrobex.JobDefinition.Model;
using Pelrobex.Resources;

namespace Pelrobex.IManWebUI.Blazor.Components
{
    public static partial class MergeFieldRecordMapper
    {
        private static Dictionary<int, string> _fieldTypeDisplay;

        public static List<MergeFieldRecord> Map(TransformFieldsDto fields)
        {
            var records = new List<MergeFieldRecord>();
            // A null DTO or a null record list yields an empty list, never null.
            if (fields?.Records == null)
            {
                return records;
            }

            foreach (var recordDto in fields.Records)
            {
                // Fields starts empty, so a record whose field list is null still appears, with
                // zero fields.
                var record = new MergeFieldRecord { RecordId = recordDto.RecordId, Fields = new List<MergeField>() };
                if (recordDto.Fields != null)
                {
                    foreach (var fieldDto in recordDto.Fields)
                    {
                        record.Fields.Add(new MergeField
                        {
                            Name = fieldDto.Name,
                            DataType = FieldTypeDisplay(fieldDto.DataType)
                        });
                    }
                }
                records.Add(record);
            }

            return records;
        }

        private static Dictionary<int, string> BuildFieldTypeDisplay()
        {
            try
            {
                // Keys are converted to int so the lookup can be indexed by the raw numeric type;
                // two keys converting to the same int would make ToDictionary throw.
                return ResourceEnumConverter.GetValues(typeof(IntManFieldTypeEnum))
                    .ToDictionary(kvp => Convert.ToInt32(kvp.Key), kvp => kvp.Value);
            }
            catch (Exception)
            {
                // Any failure while reading the values gives an empty lookup instead of an
                // exception.
                return new Dictionary<int, string>();
            }
        }
    }
}
