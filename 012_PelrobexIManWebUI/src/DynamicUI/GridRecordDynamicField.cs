/*
 * Adapts one Syncfusion grid Record that holds several numbered field setups into a DynamicField
 * for one field number. The constructor reads the enabled flag, name, definition and type from
 * columns whose names GenerateFieldName builds from a resource template and the number. Null or
 * DBNull reads as false or empty. Save writes the same four columns back into the record.
 */
using System.Web;
using Pelrobex.Resources;
using Pelrobex.Utils;
using Pelrobex.Utils.OM;
using Syncfusion.Grouping;

namespace Pelrobex.IManWebUI.DynamicUI
{
    public class GridRecordDynamicField : DynamicField
    {
        private readonly Record _record;

        public GridRecordDynamicField(string tableId, Record record, int fieldId)
        {
            _record = record;

            TableId = tableId;
            FieldId = fieldId;
            InternalFieldId = GenerateFieldIdFld(fieldId);
            // The enabled flag lives in the column named by the field's internal id, not in a
            // template-built name.
            IsEnabled = Converter.ConvertNullDBNull<bool>(record.GetValue(InternalFieldId), false);
            FormattedName = Converter.ConvertNullDBNull<string>(record.GetValue(GenerateFieldName(GlobalResources.LKUP_TABLE_SETUP_FLD_FLD_X_NAME, fieldId)), string.Empty);
            FieldDefinition = Converter.ConvertNullDBNull<string>(record.GetValue(GenerateFieldName(GlobalResources.LKUP_TABLE_SETUP_FLD_FLD_X_DEFN, fieldId)), string.Empty);

            var fldType = Converter.ConvertNullDBNull<string>(record.GetValue(GenerateFieldName(GlobalResources.LKUP_TABLE_SETUP_FLD_FLD_X_TYPE, fieldId)), string.Empty);

            // An empty or "0" type string leaves FieldType as it was. Otherwise the text is
            // converted to the enum.
            if (!string.IsNullOrEmpty(fldType) && fldType != "0")
            {
                FieldType = Converter.ConvertTo<DynamicFieldType>(fldType);
            }
        }

        public override void Save()
        {
            _record.SetValue(InternalFieldId, IsEnabled);
            _record.SetValue(GenerateFieldName(GlobalResources.LKUP_TABLE_SETUP_FLD_FLD_X_NAME, FieldId), FormattedName);
            _record.SetValue(GenerateFieldName(GlobalResources.LKUP_TABLE_SETUP_FLD_FLD_X_DEFN, FieldId), FieldDefinition);
            // The type is stored as its int value, which the constructor later reads back as text.
            _record.SetValue(GenerateFieldName(GlobalResources.LKUP_TABLE_SETUP_FLD_FLD_X_TYPE, FieldId), (int)FieldType);
        }
    }
}
