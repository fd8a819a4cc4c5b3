/*
 * Runs single-row lookups against the LOOKUP table of the database that PelrobexDatabaseUtilities
 * provides, limited to rows whose LOOKUPID equals the DTO's InternalLookupTable. Each query starts
 * from a fixed prefix ending in " and ", to which BuildSql appends either an overridden where
 * clause or "LKUPKEY = @LookupKey", with the parameter filled from the first where value. Lookup
 * always caches full rows, keyed by that first value or by the override, and builds a column-name
 * map from the first row it reads. Connection context arguments are accepted for the ILookup
 * signatures but not used.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Pelrobex.Utils.Data;
using Pelrobex.Resources;
using Pelrobex.Utils.Windows.Implementation;
using System.Data.SqlClient;
using System.Data.Common;
using Pelrobex.Utils.Model;
using Pelrobex.Data.Model.Lookups;

namespace Pelrobex.Functions.Lookup
{
   /// <summary>
   /// Only the first where value takes part in a query or a cache key; any further values are
   /// ignored.
   /// </summary>
   internal class IManLookup : ILookup
   {
      #region Static Private Methods

      private const string SQL_SELECT_FMT = "select * from LOOKUP where ";
      /// <summary>
      /// Appended after the prefix to select every row of this lookup table; e.g. table T gives
      /// "... LOOKUPID = 'T' and LOOKUPID = 'T'".
      /// </summary>
      private const string SQL_WHERE_FMT = "LOOKUPID = '{0}'";
      private const string SQL_AND = " and ";
      private const string WHERE_CLAUSE_QUALIFIER = "LKUPKEY = ";
      private const string LOOKUP_KEY_PARAMETER = "@LookupKey";

      #endregion

      private bool _hasDisposed;

      private LookupDto _lookupDto;

      // Cache fields
      private bool _hasCachedFields;
      private Dictionary<string, int> _cacheFieldMap;
      /// <summary>
      /// Created in both constructors, so Lookup always caches; keys are the first where value's
      /// ToString or the override text.
      /// </summary>
      private Dictionary<string, object[]> _resultCache;

      // Database fields
      private SqlConnection _connection;
      /// <summary>
      /// Ends with " and ", so text appended by BuildSql completes the condition; e.g. table T
      /// gives "select * from LOOKUP where LOOKUPID = 'T' and ".
      /// </summary>
      private string _sqlFrom;

      #region Constructors

      /// <summary>
      /// Reads configuration through a new WindowsConfigurationProvider; the second constructor
      /// takes the provider from the caller instead.
      /// </summary>
      public IManLookup(LookupDto lookupDto)
      {
         _lookupDto = lookupDto;
         _resultCache = new Dictionary<string, object[]>();
         _sqlFrom = string.Format("select * from LOOKUP where LOOKUPID = '{0}' and ", _lookupDto.InternalLookupTable);
         IConfigurationProvider configurationProvider = new WindowsConfigurationProvider();
         _connection = new PelrobexDatabaseUtilities(configurationProvider).IntegrationManagerDatabase();
      }

      public IManLookup(LookupDto lookupDto, IConfigurationProvider configurationProvider)
      {
         _lookupDto = lookupDto;
         _resultCache = new Dictionary<string, object[]>();
         _sqlFrom = string.Format("select * from LOOKUP where LOOKUPID = '{0}' and ", _lookupDto.InternalLookupTable);
         _connection = new PelrobexDatabaseUtilities(configurationProvider).IntegrationManagerDatabase();
      }
      #endregion

      #region ILookups Members

      /// <summary>
      /// Runs a query for every row of the lookup table only to read its column names; no row is
      /// read.
      /// </summary>
      public List<string> GetLookupFields()
      {
         List<string> fields = new List<string>();
         using (DbDataReader reader = ExecuteQuery(null, string.Format(SQL_WHERE_FMT, _lookupDto.InternalLookupTable), false))
         {
            for (int i = 0; i < reader.FieldCount; i++)
            {
               fields.Add(reader.GetName(i));
            }
            return fields;
         }

      }

      /// <summary>
      /// With neither where values nor an override, this returns a reader over every row of the
      /// lookup table.
      /// </summary>
      public DbDataReader GetReader(object[] whereVals, string whereClauseOverride, object[] connectionContext)
      {
         if (whereVals == null && string.IsNullOrEmpty(whereClauseOverride))
         {
            whereClauseOverride = string.Format(SQL_WHERE_FMT, _lookupDto.InternalLookupTable);
         }

         return ExecuteQuery(whereVals, whereClauseOverride, false);
      }

      /// <summary>
      /// Passes null as context, since context is not used here.
      /// </summary>
      public object LookupScalar(string returnField, object[] whereVals, string whereClauseOverride, bool mustReturnValue, object[] connectionContext)
      {
         string[] returnFields ={returnField};
         return Lookup(returnFields, whereVals, whereClauseOverride, mustReturnValue, null)[0];
      }

      /// <summary>
      /// Needs a non-null first where value or a non-empty override, otherwise it throws
      /// LookupException. As in ExternalLookup, no row gives empty strings, more than one row
      /// throws, and only found rows are cached.
      /// </summary>
      public object[] Lookup(string[] returnFields, object[] whereVals, string whereClauseOverride, bool mustReturnValue, object[] connectionContext)
      {
         bool overrideWhere = !string.IsNullOrEmpty(whereClauseOverride);
         if (whereVals == null || whereVals.Length == 0 || whereVals[0] == null)
         {
            if (!overrideWhere)
            {
               throw new LookupException(string.Format(FunctionsRsrc.LOOKUP_IMAN_PARAMETERS_INVALID, _lookupDto.Id));
            }
         }

         // E.g. whereVals [42, "x"] gives key "42"; the second value plays no part.
         string cache_key = overrideWhere ? whereClauseOverride : whereVals[0].ToString();

         object[] cachedResult;
         // A hit returns at once, before any query is built.
         if (_hasCachedFields && _resultCache.TryGetValue(cache_key, out cachedResult))
         {
            return GetReturnValues(returnFields, cachedResult);
         }


         // With mustReturnValue set, an empty result throws inside ExecuteQuery.
         using (DbDataReader reader = ExecuteQuery(whereVals, whereClauseOverride, mustReturnValue))
         {
            int fieldCount = reader.FieldCount;
            object[] values = new object[fieldCount];
            if (!reader.Read())
            {
               object[] empty = new object[returnFields.Length];
               for (int index = 0; index < returnFields.Length; index++)
               {
                  empty[index] = string.Empty;
               }
               return empty;
            }

            reader.GetValues(values);

            // A second successful Read means more than one row matched.
            if (reader.Read())
            {
               throw new LookupException(string.Format(FunctionsRsrc.ERR_LOOKUP_TOO_MANY_RESULTS, _lookupDto.Id));
            }
            //only create the field map once per instance of the lookup
            if (!_hasCachedFields)
            {
               // A repeated column name maps to its last ordinal.
               _cacheFieldMap = new Dictionary<string, int>(fieldCount);
               for (int i = 0; i < fieldCount; i++)
               {
                  string name = reader.GetName(i);
                  if (_cacheFieldMap.ContainsKey(name))
                     _cacheFieldMap[name] = i;
                  else
                     _cacheFieldMap.Add(name, i);
               }
               _hasCachedFields = true;
            }

            //cache the results
            _resultCache.Add(cache_key, values);

            // Values are picked by name from the full row, so the order follows returnFields.
            return GetReturnValues(returnFields, values);
         }
      }

      /// <summary>
      /// An unknown field name throws LookupException; strings are trimmed and decimals become
      /// doubles through TrimResult.
      /// </summary>
      private object[] GetReturnValues(string[] returnField, object[] values)
      {
         int ordinal = 0;
         object[] returnValues = new object[returnField.Length];

         for (int i = 0; i < returnField.Length; i++)
         {
            if (!_cacheFieldMap.TryGetValue(returnField[i], out ordinal))
            {
               throw new LookupException(string.Format(FunctionsRsrc.LOOKUP_INVALID_RETURN_FLD, _lookupDto.Id, returnField[i]));
            }
            returnValues[i] = TrimResult(values[ordinal]);
         }

         return returnValues;
      }

      /// <summary>
      /// The parameter is added under the same condition that makes BuildSql emit the LKUPKEY
      /// placeholder, so the two always agree.
      /// </summary>
      private DbDataReader ExecuteQuery(object[] whereVals, string whereClauseOverride, bool mustReturnValue)
      {
         SqlCommand command = new SqlCommand(BuildSql(whereVals, whereClauseOverride), _connection);
         if (String.IsNullOrEmpty(whereClauseOverride) && whereVals != null && whereVals.Length != 0)
         {
            // The key is always sent as a string, e.g. 42 becomes "42".
            command.Parameters.AddWithValue(LOOKUP_KEY_PARAMETER, whereVals[0].ToString());
         }
         SqlDataReader reader = command.ExecuteReader();

         // HasRows leaves the reader before its first row, so callers can still read from the
         // start.
         if (mustReturnValue && !reader.HasRows)
         {
            reader.Close();
            throw new LookupException(string.Format(FunctionsRsrc.ERR_LOOKUP_NO_RESULTS, _lookupDto.Id));
         }

         return reader;
      }

      /// <summary>
      /// A non-empty override is appended unchanged after the prefix; otherwise where values add
      /// the LKUPKEY placeholder, and with neither nothing is appended.
      /// </summary>
      private string BuildSql(object[] whereVals, string whereClauseOverride)
      {
         StringBuilder sql = new StringBuilder();
         sql.Append(_sqlFrom);

         if (!String.IsNullOrEmpty(whereClauseOverride))
         {
            sql.Append(whereClauseOverride);
         }
         else if (whereVals != null && whereVals.Length != 0)
         {
            sql.Append(WHERE_CLAUSE_QUALIFIER + LOOKUP_KEY_PARAMETER);

         }
         return sql.ToString();
      }

      /// <summary>
      /// E.g. "abc  " gives "abc" and 2.5m gives 2.5 as a double; other types are returned
      /// unchanged.
      /// </summary>
      private object TrimResult(object result)
      {
         if (result is string)
         {
            result = ((string)result).TrimEnd();
         }
         else if (result is decimal)
         {
            decimal resultDecimal = (decimal)result;
            return System.Convert.ToDouble(resultDecimal);
         }

         return result;
      }

      #endregion

      #region Destructors

      public void Dispose()
      {
         Dispose(true);
         GC.SuppressFinalize(this);
      }

      /// <summary>
      /// Dispose collections and handles
      /// </summary>
      /// <param name="disposing"></param>
      protected virtual void Dispose(bool disposing)
      {
         // The connection is released only through Dispose(); the finalizer path does nothing, and
         // repeat calls are no-ops.
         if (!_hasDisposed)
         {
            if (disposing)
            {
               _connection.Dispose();
               _connection = null;
               _hasDisposed = true;
            }
         }
      }

      ~IManLookup()
      {
         Dispose(false);
      }

      #endregion
   }

}
