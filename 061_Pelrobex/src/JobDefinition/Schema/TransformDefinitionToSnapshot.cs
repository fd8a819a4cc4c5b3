using System;
using Pelrobex.Resources;

namespace Pelrobex.JobDefinition.Schema
{
    public static class TransformDefinitionToSnapshot
    {

        /// <summary>
        /// Convert an existing TransformDefinition into a SchemaSnapshot to establish an existing
        /// schema that can be compared to a new schema later.
        /// </summary>
        /// <param name="td"></param>
        /// <returns></returns>
        public static SchemaSnapshot ToSnapshot(TransformDefinition td)
        {
            // Record and field types are not kept. Every field becomes "string", and ordinals
            // restart at 0 for each record.
            if (td == null) throw new ArgumentNullException(nameof(td));

            SchemaSnapshot snapshot = new SchemaSnapshot()
            {
                HierarchyType = td.Options.GetProperty<eInputReaderHeirarchyType>(GlobalResources.XML_ATTR_CSV_READ_HEIRARCHICAL_DS)
            };

            // Determine OnChangeFieldPosition: CSV uses 1-based in the XML; convert to 0-based for SchemaSnapshot.
            // JSON transforms do not emit XML_ATTR_CSV_READ_TRANHDR_ONCHANGEPOS; fall back to 0.
            int onChangePos = 0;
            object onChangePosObj = td.Options.GetProperty(GlobalResources.XML_ATTR_CSV_READ_TRANHDR_ONCHANGEPOS);
            if (onChangePosObj != null && int.TryParse(onChangePosObj.ToString(), out int parsedPos))
            {
                // Converts from 1-based to 0-based, so a stored 3 becomes 2. A stored 0 would give
                // -1, since nothing here clamps the value.
                onChangePos = parsedPos - 1; // convert from 1-based CSV to 0-based
            }
            snapshot.OnChangeFieldPosition = onChangePos;

            // Iterate transform records.
            foreach (TransformRecordDefinition recDef in td)
            {
                SchemaRecord schemaRec = new SchemaRecord()
                {
                    RecordId = recDef.RecordId,
                    ParentRecordId = recDef.ParentRecordId ?? string.Empty,
                };

                int ordinal = 0;
                foreach (TransformRecordField recField in recDef)
                {
                    string onChangeValue = null;
                    if (recField.HasAttribute(GlobalResources.XML_ATTR_HEIRARCHY_FLD_ONCHANGE))
                    {
                        onChangeValue = recField.AttributeByName(GlobalResources.XML_ATTR_HEIRARCHY_FLD_ONCHANGE);
                    }

                    schemaRec.Fields.Add(new SchemaField()
                    {
                        Name = recField.Name,
                        Ordinal = ordinal++,
                        DataType = "string",
                        OnChangeValue = onChangeValue
                    });

                    // Propagate OnChangeFieldValue to the record when any field carries a change value.
                    if (onChangeValue != null && schemaRec.OnChangeFieldValue == null)
                    {
                        // Only the first field that carries a change value sets the record's
                        // value. Later ones do not overwrite it.
                        schemaRec.OnChangeFieldValue = onChangeValue;
                    }
                }

                snapshot.Records.Add(schemaRec);
            }

            return snapshot;
        }
    }
}
