using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using Pelrobex.Resources;
using Pelrobex.Utils;
using Pelrobex.Utils.Entities;
using Pelrobex.Utils.Data;

namespace Pelrobex.Functions.Lookup {
    /// <summary>
    /// Loads one lookup definition and keeps its result table, column names and connection state
    /// between calls, so one instance is not meant to be shared across threads.
    /// </summary>
    public class LookupDataReader {
        readonly Utils.Entities.Lookup _lookupEntity;
        private List<string> _columns;
        private DataTable _openResult;

        IDatabase _db;
        IDbConnection _connection;

        public LookupDataReader(Utils.Entities.Lookup lookupEntity) {
            _lookupEntity = lookupEntity;
        }

        private bool _isCached = false;
        private Dictionary<string, object[]> _resultCache = new Dictionary<string, object[]>();

        /// <summary>
        /// Gets Lookup field names in order
        /// </summary>
        /// <returns></returns>
        public virtual List<string> GetLookupFields() {
            // Loads the unfiltered lookup unless a table is already loaded. Column names are taken
            // once and reused on later calls.
            OpenLookup(false, null);

            if (_columns == null) {
                _columns = new List<string>();

                foreach (DataColumn column in _openResult.Columns)
                    _columns.Add(column.ColumnName);
            }

            return _columns;
        }

        public DataTable GetAllLookupRows() {
            OpenLookup(false, null);
            return _openResult;
        }

        public IDataReader GetReader(IDictionary<string, string> context) {
            // External lookups read through the lookup's own decrypted connection string, with its
            // tokens filled from the context. Internal lookups use the application database.
            if (!_lookupEntity.IsInternal)
                return PelrobexDataUtils.ExecuteReader(
                    ConnectionStringParser.ReplaceTokenisedConnection(
                    Encryption.DecryptString(_lookupEntity.ConnectionString,String.Empty),context),
                    ConstructSqlStatement(context), true);
            else {
                string tableName = _lookupEntity.InternalLookupTable;
                // The entity's select, from and where are overwritten here and stay changed after
                // the call.
                _lookupEntity.SqlSelect = GlobalResources.GLOB_STR_ASTERISK;
                _lookupEntity.SqlFrom = GlobalResources.LOOKUP_INTERNAL_TABLE + " where " + GlobalResources.LOOKUP_INTERNAL_FLD_TABLE_ID + "='" +
                    EscapeSqlValue(tableName) + "'";
                _lookupEntity.SqlWhere = String.Empty;

                //prepare a connection to the database
                SqlConnection _conn = new SqlConnection(PelrobexDataUtils.ConnectionString());

                //construct an sql statement
                SqlCommand _command = new SqlCommand(ConstructSqlStatement(context), _conn);

                //launch statement and return a datadreader throuh the sql connection
                _conn.Open();

                // CloseConnection ties the connection to the reader, so the caller must dispose
                // the reader to release it.
                return _command.ExecuteReader(CommandBehavior.CloseConnection);
            }
        }
        
        public object LookupScalar(string returnField, object[] whereVals, bool mustReturnValue) {
            // An empty override keeps the lookup's own where clause.
            return LookupScalar(returnField, whereVals, mustReturnValue, String.Empty);
        }

        /// <summary>
        /// Carries out a lookup to find a value in the current lookup table.
        /// A 0 row result returns an empty string (or throws when a value must be returned) and more than one row throws an error.
        /// Leave whereClauseOverride null to use the where clause as defined in the lookup
        /// </summary>
        public object LookupScalar(string returnField, object[] whereVals, bool mustReturnValue, string whereClauseOverride) {
            //connect to the database
            string savedWhere = _lookupEntity.SqlWhere;
            try {
                // Clears any table loaded earlier so OpenLookup runs the filtered query instead of
                // returning early.
                _openResult = null;

                if (!String.IsNullOrEmpty(whereClauseOverride))
                    _lookupEntity.SqlWhere = whereClauseOverride;

                OpenLookup(true, whereVals);

                int rowCount = _openResult.Rows.Count;

                if (rowCount > 1)
                    throw new LookupException(
                        String.Format(FunctionsRsrc.ERR_LOOKUP_TOO_MANY_RESULTS, 
                        rowCount
                        ));

                if (mustReturnValue && rowCount == 0)
                    throw new LookupException(FunctionsRsrc.ERR_LOOKUP_NO_RESULTS);

                if (rowCount == 1) {
                    object val = _openResult.Rows[0][returnField];

                    // String values are trimmed, so fixed-width padding is dropped from the
                    // result.
                    if (val is string)
                        return (val as string).Trim();
                    return val;
                }
                // With no row and mustReturnValue false, the caller gets an empty string, not
                // null.
                return string.Empty;
                
            }
            finally {
                // Reset so a later GetAllLookupRows or GetLookupFields does not reuse this
                // filtered single-row table. The where clause is restored in the same block.
                _openResult = null;
                _lookupEntity.SqlWhere = savedWhere;
            }
        }

        /// <summary>
        /// Opens the lookup and loads its data into the open result table
        /// </summary>
        /// <param name="includeWhere">Include the where clause specified in the lookup definition</param>
        /// <param name="whereVals">Replacement identifiers for the where clause</param>
        private void OpenLookup(bool includeWhere, object[] whereVals) {
            // When a table is already loaded, includeWhere and whereVals are ignored.
            if (_openResult != null)
                return;

            _openResult = new DataTable();

            // Check to see if we are using the lookup cache
            string[] strVals = whereVals == null
                ? new string[0]
                : Array.ConvertAll(whereVals, delegate(object obj) { return obj == null ? String.Empty : obj.ToString(); });
            string key = String.Empty;
            if (_isCached) {
                // Null values become empty parts, so { 5, null, "A" } gives the key "5--A".
                key = string.Join("-", strVals);
                _resultCache.ContainsKey(key);
            }

            ManagedDatabaseConnection cstr = new ManagedDatabaseConnection(Encryption.DecryptString(_lookupEntity.ConnectionString, String.Empty));

            if (!_lookupEntity.IsInternal) {
                //prepare a connection to the database
                if (_db == null)
                    _db = DatabaseFactory.GetDatabase(cstr.IsManaged ? cstr.ManagedConnectionString : cstr.ConnectionString);
                // _connection is disposed when this block ends and is not usable afterwards.
                using (_connection = _db.OpenConnection(String.Empty))
                using (IDataReader reader = _db.ExecuteReader(_connection, ConstructSqlStatement(includeWhere, whereVals))) {
                    if (_isCached) {
                        object[] tmp = new object[reader.FieldCount];
                        reader.GetValues(tmp);
                        _resultCache.Add(key, tmp);
                    }
                    _openResult.Load(reader);
                }
            }
            else { 
                // Internal lookups are handled here
                _lookupEntity.SqlSelect = GlobalResources.GLOB_STR_ASTERISK;
                _lookupEntity.SqlFrom = GlobalResources.LOOKUP_INTERNAL_TABLE;
                // The internal table holds rows for many lookups, so the table id filter is always
                // applied. The primary key test is added only when includeWhere is set.
                _lookupEntity.SqlWhere = GlobalResources.LOOKUP_INTERNAL_FLD_TABLE_ID + "='" +
                                        EscapeSqlValue(_lookupEntity.InternalLookupTable) + "'" +
                                        (includeWhere ? " and " + GlobalResources.LOOKUP_INTERNAL_FLD_TABLE_PKEY + "='%1'" : String.Empty);

            // prepare an sql statement to the Internal lookups, using the lookup entity
            using (SqlConnection con = new SqlConnection(PelrobexDataUtils.ConnectionString()))
            {
                // Always built with the where clause, because the internal where clause carries
                // the table filter.
                using (SqlDataAdapter da = new SqlDataAdapter(ConstructSqlStatement(true, whereVals), con))
                {
                    //launch statement and return a results dataset
                    da.Fill(_openResult);
                }
            }
        }
        }

        /// <summary>
        /// Constructs the sql statement which will be launched to perform the lookup
        /// </summary>
        /// <param name="includeWhere">Include the where clause specified in the lookup definition</param>
        /// <param name="whereVals">Replacement identifiers for the where clause</param>
        /// <returns></returns>
        private string ConstructSqlStatement(bool includeWhere, Object[] whereVals) {

            string ret = "select " + _lookupEntity.SqlSelect + " from " + _lookupEntity.SqlFrom;

            if (!includeWhere)
                return ret;

            string where = _lookupEntity.SqlWhere;
            if (whereVals != null) {
                for (int i = 0; i < whereVals.Length; i++) {
                    // Placeholders are numbered from 1, so whereVals[0] replaces the identifier
                    // followed by 1. A null element throws on ToString.
                    string fld = string.Format("{0}{1}", GlobalResources.GLOB_REPLACEMENT_IDENTIFIER, i + 1);
                    where = where.Replace(fld, EscapeSqlValue(whereVals[i].ToString()));
                }
            }
            return ret + " where " + where;
        }

        /// <summary>
        /// Constructs the sql statement which will be launched to perform the lookup
        /// </summary>
        /// <param name="context">A name-value collection to substitute for where clause placeholders</param>
        /// <returns></returns>
        private string ConstructSqlStatement(IDictionary<string, string> context) {

            string ret = "select " + _lookupEntity.SqlSelect + " from " + _lookupEntity.SqlFrom;
            string prefix = GlobalResources.GLOB_REPLACEMENT_IDENTIFIER;
            string where = _lookupEntity.SqlWhere;

            if (!String.IsNullOrEmpty(where))
                ret += " where " + where;

            if (context == null || context.Count == 0)
                return ret;

            if (ret.IndexOf(prefix) == -1)
                return ret;

            // The replacement runs over the whole statement, including the select and from parts,
            // not only the where clause.
            foreach (string key in context.Keys.Reverse()) 
                ret = ret.Replace(prefix + key, EscapeSqlValue(context[key]));
                
            return ret;
        }

        /// <summary>
        /// Doubles single quotes so a value cannot break out of a quoted sql literal
        /// </summary>
        private static string EscapeSqlValue(string value) {
            // For example, it's becomes it''s. Null input is returned as null.
            return value == null ? null : value.Replace("'", "''");
        }
        }
}
