/*
 * Adapts a grid Record that holds a single field setup per row into a DynamicField, using fixed
 * column names instead of numbered ones. The constructor reads the four setup columns, with false
 * or empty for null or DBNull, and Save writes them back to the same record.
 */
using System;
using Pelrobex.Resources;
using Pelrobex.Utils;
using Pelrobex.Utils.OM;
using Syncfusion.Grouping;

namespace Pelrobex.IManWebUI.DynamicUI
{
    public class GridRowRecordDynamicField : DynamicField
    {
        private readonly Record _record;

        public GridRowRecordDynamicField(string tableId, Record record, int fieldId) 
        {
            _record = record;

            TableId = tableId;
            FieldId = fieldId;
            InternalFieldId = GenerateFieldIdFld(fieldId);
            // The field number is used only for InternalFieldId; every value comes from the fixed
            // columns named below.
            IsEnabled = Converter.ConvertNullDBNull<bool>(record.GetValue(GRID_ROW_DYN_FLD_IS_ENABLED), false);
            FormattedName = Converter.ConvertNullDBNull<string>(record.GetValue(GRID_ROW_DYN_FLD_FMT_NAME), string.Empty);
            FieldDefinition = Converter.ConvertNullDBNull<string>(record.GetValue(GRID_ROW_DYN_FLD_FLD_DEF), string.Empty);

            var fldType = Converter.ConvertNullDBNull<string>(record.GetValue(GRID_ROW_DYN_FLD_FLD_TYPE), string.Empty);

            // Empty or "0" skips conversion and keeps the current FieldType.
            if (!string.IsNullOrEmpty(fldType) && fldType != "0")
            {
                FieldType = Converter.ConvertTo<DynamicFieldType>(fldType);
            }
        }

        public override void Save()
        {
            _record.SetValue(GRID_ROW_DYN_FLD_IS_ENABLED, IsEnabled);
            _record.SetValue(GRID_ROW_DYN_FLD_FMT_NAME, FormattedName);
            _record.SetValue(GRID_ROW_DYN_FLD_FLD_DEF, FieldDefinition);
            // The type is written as its int value, which the constructor reads back as text and
            // converts.
            _record.SetValue(GRID_ROW_DYN_FLD_FLD_TYPE, (int)FieldType);
        }

        /// <summary>
        /// IsEnabled is read from and saved to the column this constant names.
        /// </summary>
        public const string GRID_ROW_DYN_FLD_IS_ENABLED = "IsReadOnly";
        public const string GRID_ROW_DYN_FLD_FMT_NAME = "FormattedName";
        public const string GRID_ROW_DYN_FLD_FLD_DEF = "FieldDefinition";
        public const string GRID_ROW_DYN_FLD_FLD_TYPE = "FieldType";
    }
}
