/*
 * Models the user-definable fields of a lookup table, which are read from and written back to one
 * row of a setup table. LookupTable loads the setup row for one id in its constructor and keeps
 * it. Each read of DefinableFields builds one LookupTableField per numbered slot. Each field
 * builds its column names by putting its two-digit number into template names, then reads its
 * values from the shared row. Save writes them back with a single update statement keyed by the
 * table id.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Pelrobex.Resources;

namespace Pelrobex.Utils.OM
{
    public abstract class DynamicField
    {
        /// <summary>
        /// Marker inside a column-name template that GenerateFieldName swaps for the two-digit
        /// field number.
        /// </summary>
        protected const string FIELD_ID_PLACEHOLDER = "__";

        protected string TableId { get; set; }

        public virtual int FieldId { get; protected set; }
        public virtual string InternalFieldId { get; set; }
        public virtual bool IsEnabled { get; set; }
        public virtual bool ReadOnly { get; set; }
        public virtual string FormattedName { get; set; }
        public virtual string FieldDefinition { get; set; }
        public virtual DynamicFieldType FieldType { get; set; }

        public abstract void Save();

        public static string GenerateFieldIdFld(int fieldId)
        {
            return GenerateFieldName(GlobalResources.LKUP_TABLE_SETUP_FLD_FLD_X, fieldId);
        }

        protected static string GenerateFieldName(string fieldName, int fieldId)
        {
            // Pads to at least two digits: field 3 gives "03" and field 12 gives "12". Numbers of
            // 100 or more keep all their digits.
            var fieldIdPart = fieldId.ToString("00");
            return fieldName.Replace(FIELD_ID_PLACEHOLDER, fieldIdPart);
        }
    }

    public class LookupTable
    {
        private const string FIELD_LOOKUP_VAL_DESC = "LKUPVALDESC";
        private const string FIELD_SHOW_LOOKUP_KEY = "SHOWKEY";

        private readonly DataRow _row;
        private readonly string _tableDesc;
        private readonly string _tableId;
        private readonly string _lookupResultLabel;
        private readonly bool _showLookupKey;

        public LookupTable(string tableId)
        {
            var pelrobexData = new PelrobexDataUtils();
            var tableSetup =
                pelrobexData.RetrieveTable(GlobalResources.LKUP_TABLE_SETUP_ID + " where " + GlobalResources.LKUP_TABLE_SETUP_FLD_LOOKUPID +
                                             " ='" + EscapeSqlValue(tableId) + "'");
            // Only the first matching row is used, and no match throws rather than leaving a
            // half-built object.
            if (tableSetup.Rows.Count > 0)
            {
                _row = tableSetup.Rows[0];
                _tableId = tableId;
                _tableDesc = _row.Field<string>(GlobalResources.LKUP_TABLE_SETUP_FLD_DESC).Trim();
                var show = _row.Field<string>(FIELD_LOOKUP_VAL_DESC).Trim();
                // A blank description column falls back to the default result label from
                // resources.
                _lookupResultLabel = string.IsNullOrEmpty(show) ? UtilsRsrc.LOOKUP_TABLE_RESULT_DEF_LBL : show;
                _showLookupKey = _row.Field<bool>(FIELD_SHOW_LOOKUP_KEY);
            }
            else
                throw new Exception(string.Format("Lookup Table [{0}] is not a valid id and could not be loaded.", tableId));
        }

        public string TableId
        {
            get { return _tableId; }
        }

        public string TableDescription
        {
            get { return _tableDesc; }
        }

        public string GetLookupResultLabel
        {
            get { return _lookupResultLabel; }
        }

        public bool ShowLookupKeyField
        {
            get { return _showLookupKey; }
        }

        public List<DynamicField> DefinableFields
        {
            get
            {
                var fieldCol = new List<DynamicField>();
                // Slots are numbered from 1 up to the configured count. Every read builds a new
                // list of new field objects, so edits made to one list are not seen by the next
                // read.
                for (var x = 1; x <= Convert.ToInt32(GlobalResources.LKUP_TABLE_SETUP_DEFINABLE_FLD_CNT); x++)
                    fieldCol.Add(new LookupTableField(TableId, _row, x));
                return fieldCol;
            }
        }

        internal static string EscapeSqlValue(string value)
        {
            // Doubles each single quote so a value can sit inside a quoted SQL literal; null
            // passes through as null.
            return value == null ? null : value.Replace("'", "''");
        }
    }

    internal class LookupTableField : DynamicField
    {
        /// <summary>
        /// The placeholders pair column names with values for the enabled flag, name, type and
        /// definition, then give the lookup id for the where clause. Only the type is written
        /// unquoted, as an integer.
        /// </summary>
        private const string SQL_UPDATE_CMD = @"update {0} set {1} = '{2}', {3} = '{4}', {5} = {6}, {7} = '{8}' where {9} = '{10}'";

        public LookupTableField(string tableId, DataRow row, int fieldId)
        {
            TableId = tableId;
            FieldId = fieldId;
            InternalFieldId = GenerateFieldIdFld(fieldId);
            IsEnabled = row.Field<bool>(InternalFieldId);
            FormattedName = row.Field<string>(GenerateFieldName(GlobalResources.LKUP_TABLE_SETUP_FLD_FLD_X_NAME, fieldId)).Trim();
            FieldDefinition = row.Field<string>(GenerateFieldName(GlobalResources.LKUP_TABLE_SETUP_FLD_FLD_X_DEFN, fieldId)).Trim();
            var fld = GenerateFieldName(GlobalResources.LKUP_TABLE_SETUP_FLD_FLD_X_TYPE, fieldId);
            var fieldType = row.Field<int>(fld);
            // Zero is accepted even when the enum has no member for it; any other undefined number
            // stops construction with a FormatException.
            if (fieldType != 0 && !Enum.IsDefined(typeof(DynamicFieldType), fieldType))
                throw new FormatException(string.Format("Invalid type [{0}] defined on field [{1}].", fieldType, InternalFieldId));
            FieldType = ((DynamicFieldType)fieldType);
        }

        public override void Save()
        {
            // string.Format writes IsEnabled as the bool's text form, so the quoted value is True
            // or False.
            PelrobexDataUtils.ExecuteCommand(string.Format(SQL_UPDATE_CMD, GlobalResources.LKUP_TABLE_SETUP_ID, InternalFieldId, IsEnabled,
                                                      GenerateFieldName(GlobalResources.LKUP_TABLE_SETUP_FLD_FLD_X_NAME,FieldId), LookupTable.EscapeSqlValue(FormattedName),
                                                      GenerateFieldName(GlobalResources.LKUP_TABLE_SETUP_FLD_FLD_X_TYPE, FieldId), (int) FieldType,
                                                      GenerateFieldName(GlobalResources.LKUP_TABLE_SETUP_FLD_FLD_X_DEFN, FieldId), LookupTable.EscapeSqlValue(FieldDefinition),
                                                      GlobalResources.LKUP_TABLE_SETUP_FLD_LOOKUPID, LookupTable.EscapeSqlValue(TableId)));
        }
    }
}
