/*
 * Loads one lookup-table setup row by id and exposes its description, result label, key-visibility
 * flag and a set of definable fields. The constructor runs the query once and keeps the first
 * matching DataRow. Every later property reads from that kept row, so no further queries run.
 * DefinableFields turns numbered columns of the same row into LookupTableField objects, and each
 * of those checks its type code against DynamicFieldType.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Pelrobex.Resources;
using static Pelrobex.Resources.GlobalResources;
using Pelrobex.Utils.Model;

namespace Pelrobex.Data.Repository.OM
{
    public class LookupTable
    {
        private const string FIELD_LOOKUP_VAL_DESC = "LKUPVALDESC";
        private const string FIELD_SHOW_LOOKUP_KEY = "SHOWKEY";
        /// <summary>
        /// Number of definable field slots in the setup row. DefinableFields creates one field per
        /// slot, numbered 1 through this value.
        /// </summary>
        private const int LKUP_TABLE_SETUP_DEFINABLE_FLD_CNT = 20;

        private readonly DataRow _row;
        private readonly string _tableDesc;
        private readonly string _tableId;
        private readonly string _lookupResultLabel;
        private readonly bool _showLookupKey;

        private IConfigurationProvider _configurationProvider;

        public LookupTable(string tableId, IConfigurationProvider configurationProvider)
        {
            _configurationProvider = configurationProvider;

            var partialDataUtils = new PelrobexPartialDataUtils(_configurationProvider);

            // Single quotes in the id are doubled so the value stays inside the quoted literal of
            // the where clause.
            var dataTable = partialDataUtils.RetrieveTable($"{LKUP_TABLE_SETUP_ID} where {LKUP_TABLE_SETUP_FLD_LOOKUPID} ='{tableId?.Replace("'", "''")}'");

            // Only the first row is used if several match. No match throws, so a constructed
            // instance always has a loaded row.
            if (dataTable.Rows.Count > 0)
            {
                _row = dataTable.Rows[0];
                _tableId = tableId;
                _tableDesc = _row.Field<string>(LKUP_TABLE_SETUP_FLD_DESC).Trim();

                var tempLookupLbl = _row.Field<string>(FIELD_LOOKUP_VAL_DESC).Trim();
                // The stored label is trimmed first, so a blank or all-space label falls back to
                // the default resource label.
                _lookupResultLabel = String.IsNullOrEmpty(tempLookupLbl) ? RepositoryRsrc.LOOKUP_TABLE_RESULT_DEF_LBL 
                    : tempLookupLbl;
                _showLookupKey = _row.Field<bool>(FIELD_SHOW_LOOKUP_KEY);               
            }
            else
            {
                throw new Exception($"Lookup Table [{tableId}] is not a valid id and could not be loaded.");
            }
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
                // A new list is built on every get, so each caller receives fresh field objects
                // read from the kept row.
                var definableFields = new List<DynamicField>();

                for (var counter = 1; counter <= LKUP_TABLE_SETUP_DEFINABLE_FLD_CNT; counter++)
                {
                    definableFields.Add(new LookupTableField(TableId, _row, counter));
                }

                return definableFields;
            }
        }
    }

    internal class LookupTableField : DynamicField
    {
        private const string SQL_UPDATE_CMD =
            "update {0} set {1} = '{2}', {3} = '{4}', {5} = {6}, {7} = '{8}' where {9} = '{10}'";

        public LookupTableField(string tableId, DataRow row, int fieldId)
        {
            TableId = tableId;
            FieldId = fieldId;
            InternalFieldId = GenerateFieldIdFld(fieldId);

            IsEnabled = row.Field<bool>(InternalFieldId);
            FormattedName = row.Field<string>(GenerateFieldName(LKUP_TABLE_SETUP_FLD_FLD_X_NAME, fieldId)).Trim();
            FieldDefinition = row.Field<string>(GenerateFieldName(LKUP_TABLE_SETUP_FLD_FLD_X_DEFN, fieldId)).Trim();

            var fieldName = GenerateFieldName(LKUP_TABLE_SETUP_FLD_FLD_X_TYPE, fieldId);
            var fieldTypeNonEnum = row.Field<int>(fieldName);

            // A stored code that is not a member of DynamicFieldType raises FormatException naming
            // the field; for example, 99 fails if no member has that value. None is accepted
            // explicitly.
            if (fieldTypeNonEnum != (int) DynamicFieldType.None &&
                !Enum.IsDefined(typeof(DynamicFieldType), fieldTypeNonEnum))
            {
                throw new FormatException($"Invalid type [{fieldTypeNonEnum}] defined on field [{InternalFieldId}].");
            }

            FieldType = (DynamicFieldType) fieldTypeNonEnum;
        }
    }
}
