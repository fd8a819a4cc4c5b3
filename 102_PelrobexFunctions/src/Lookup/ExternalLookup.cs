/*
 * Runs single-row lookups against an external database described by a LookupDto, and can cache
 * each row under a key built from the where values, the connection context or an overridden where
 * clause. The constructor resolves the connection string through the managed connection factory.
 * If that string contains %1, connections are opened lazily per context-substituted string and
 * kept in a dictionary; otherwise one connection is opened at once. Lookup, GetReader and
 * GetLookupFields all go through ExecuteQuery, which either reuses one parameterised command or
 * sends SQL text from BuildSql. The first row ever read fixes a column-name-to-ordinal map that
 * GetReturnValues uses on every later call, and Dispose releases whichever connections were
 * opened.
 */
using Pelrobex.Utils;
using Pelrobex.Utils.Data;
using Pelrobex.Utils.IocContainer;
using Pelrobex.Resources;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Text;
using Pelrobex.Data.Model.Lookups;

namespace Pelrobex.Functions.Lookup
{
   /// <summary>
   /// Instances are created and held by LookupFactory for reuse, so the result cache, field map,
   /// prepared command and connections last as long as the factory entry.
   /// </summary>
   internal class ExternalLookup : ILookup
   {
      #region Static Private Methods

      /// <summary>
      /// Joins the string forms of key parts; for context ["A"] and where values [1, "X"] the key
      /// is A-1-X.
      /// </summary>
      private const string CACHE_KEY_SEPARATOR = "-";
      /// <summary>
      /// These fragments carry their own spaces, so _sqlFrom and BuildSql join them with no extra
      /// separators.
      /// </summary>
      private const string SELECT_CLAUSE = "select ";
      private const string FROM_CLAUSE = " from ";
      private const string WHERE_CLAUSE = " where ";

      #endregion


      #region Private fields

      private bool _hasDisposed;
      /// <summary>
      /// True when the unwrapped connection string contains %1; then _connections is used and
      /// _connection stays null, otherwise the reverse.
      /// </summary>
      private bool _hasContextualDatabase;

      private LookupDto _lookupDto;

      // Cache fields
      private bool _isCached;
      /// <summary>
      /// Set once the first row has been read, whether or not caching is on; GetReturnValues cannot
      /// work before this.
      /// </summary>
      private bool _hasCachedFields;
      /// <summary>
      /// Built from the first result's columns; a repeated column name maps to its last ordinal.
      /// </summary>
      private Dictionary<string, int> _cacheFieldMap;
      /// <summary>
      /// Only created when the DTO asks for caching, so every use of it is guarded by _isCached.
      /// </summary>
      private Dictionary<string, object[]> _resultCache;
      /// <summary>
      /// Counts lookups answered from _resultCache without touching the database.
      /// </summary>
      private int _cacheHits;

      // Database fields
      private string _dbConnectionString;
      private IDatabase _db;
      private IDbConnection _connection;
      /// <summary>
      /// Keyed by the context-substituted connection string, so contexts that produce the same
      /// string share one connection.
      /// </summary>
      private Dictionary<string, IDbConnection> _connections;
      private ManagedDatabaseConnection _managedDatabaseConnection;
      private readonly IManagedDatabaseConnectionFactory _managedDatabaseConnectionFactory;

      private string _sqlFrom;

      private static readonly string[] _parameters = { "?", "?", "?", "?", "?", "?", "?" };
      /// <summary>
      /// Built on the first safe lookup that has where values and no override; later calls change
      /// only its connection and parameter values.
      /// </summary>
      private DbCommand _sqlCommand;
      /// <summary>
      /// Where-value count the cached command was built with; later calls must pass exactly this
      /// many.
      /// </summary>
      private int _parameterCount;

      private const int MaxAnsiCode = 255;

      #endregion



      #region Public Properties

      /// <summary>
      /// Grows by one on each cache hit in Lookup and is never reset.
      /// </summary>
      public int CacheHits { get { return _cacheHits; } }

      #endregion


      #region Constructors

      /// <summary>
      /// A non-contextual connection is opened here, so a bad connection string fails at
      /// construction with a LookupException rather than on the first lookup.
      /// </summary>
      public ExternalLookup(LookupDto lookupDto, IManagedDatabaseConnectionFactory managedDatabaseConnectionFactory)
      {
         _lookupDto = lookupDto;
         _isCached = _lookupDto.CacheLookup;
         if (_isCached)
         {
            _resultCache = new Dictionary<string, object[]>();
         }

         _managedDatabaseConnectionFactory = managedDatabaseConnectionFactory;

         _managedDatabaseConnection = managedDatabaseConnectionFactory.GetDatabaseConnection(_lookupDto.ConnectionString);

         _dbConnectionString = _managedDatabaseConnection.GetUnwrappedConnectionString();
         _db = DatabaseFactory.GetDatabase(_managedDatabaseConnection);
         // Decides between one shared connection and per-context connections for the life of the
         // instance.
         _hasContextualDatabase = _dbConnectionString.Contains("%1");
         if (!_hasContextualDatabase)
         {
            _connection = OpenConnection(_dbConnectionString);
         }
         else
         {
            _connections = new Dictionary<string, IDbConnection>();
         }

         // Holds only the select and from parts; the where part is added per call by BuildSql.
         // E.g. SqlSelect "a, b" and SqlFrom "T" give "select a, b from T".
         _sqlFrom = SELECT_CLAUSE + _lookupDto.SqlSelect + FROM_CLAUSE + _lookupDto.SqlFrom;
      }

      #endregion

      #region ILookups Members

      /// <summary>
      /// Queries with no where values and no override, so no where clause is added, and reads only
      /// the column names; no row is read.
      /// </summary>
      public List<string> GetLookupFields()
      {
         List<string> fields = new List<string>();
         using (DbDataReader reader = ExecuteQuery(null, null, false, null))
         {
            for (int i = 0; i < reader.FieldCount; i++)
            {
               fields.Add(reader.GetName(i));
            }
            return fields;
         }

      }

      /// <summary>
      /// Unlike Lookup, this hands the open reader to the caller, who must dispose it; no caching
      /// or single-row check applies.
      /// </summary>
      public DbDataReader GetReader(object[] whereVals, string whereClauseOverride, object[] connectionContext)
      {
         if (_hasContextualDatabase)
         {
            CheckContextualDatabase(connectionContext);
         }

         return ExecuteQuery(whereVals, whereClauseOverride, false, connectionContext);
      }

      /// <summary>
      /// Returns the first element of the Lookup result, which is an empty string when no row
      /// matched and mustReturnValue is false.
      /// </summary>
      public object LookupScalar(string returnField, object[] whereVals, string whereClauseOverride, bool mustReturnValue, object[] connectionContext)
      {
         string[] returnFields = {returnField};
         return Lookup(returnFields, whereVals, whereClauseOverride, mustReturnValue, connectionContext)[0];
      }

      /// <summary>
      /// Returns the requested fields of the one matching row, in returnFields order. On a cache
      /// hit the database is skipped. On a miss, more than one row throws, and the full row is
      /// stored under the key. No row gives an array of empty strings that is not cached, so the
      /// same key is queried again next time.
      /// </summary>
      public object[] Lookup(string[] returnFields, object[] whereVals, string whereClauseOverride, bool mustReturnValue, object[] connectionContext)
      {
         string cacheKey = null;

         // A contextual database needs context values both for the cache key and to pick the
         // connection.
         if (_hasContextualDatabase)
         {
            CheckContextualDatabase(connectionContext);
         }

         if (_isCached)
         {
            if (string.IsNullOrEmpty(whereClauseOverride))
            {
               // Include the connection context values in the cache key to prevent
               // the same where clause on a contextual database from producing a
               // cache hit on the wrong database. We only need to do this if the
               // database itself is contextual, as using a where clause override
               // against an internal or non contextual lookup does not allow the
               // database to be contextual 
               string[] fieldValues;
               
               if (_hasContextualDatabase)
               {
                  // Context values come first, so context ["DB1"] with where values [42] gives key
                  // DB1-42.
                  object[] concatenated = ArrayUtils.JoinArray<object>(connectionContext, whereVals);
                  fieldValues = ArrayUtils.ConvertToString(concatenated);
               }
               else
               {
                  fieldValues = ArrayUtils.ConvertToString(whereVals);
               }

               cacheKey = string.Join(CACHE_KEY_SEPARATOR, fieldValues);
            }
            else
            {
               // If the where clause has been overridden, then we need to include the connection context
               // in the cache key (when the database is contextual) as otherwise we may end up getting
               // the result from the same overridden where clause against the wrong database
               if (_hasContextualDatabase)
               {
                  // E.g. context ["DB1"] with override "x = 1" gives key DB1-x = 1.
                  var prefixWhereClause = string.Join(CACHE_KEY_SEPARATOR, ArrayUtils.ConvertToString(connectionContext));
                  cacheKey = prefixWhereClause + CACHE_KEY_SEPARATOR + whereClauseOverride;

               }
               else
               {
                  cacheKey = whereClauseOverride;
               }
            }

            object[] cachedResult;
            // The cache is consulted only once the field map exists, since GetReturnValues depends
            // on it.
            if (_hasCachedFields && _resultCache.TryGetValue(cacheKey, out cachedResult))
            {
               _cacheHits++;
               return GetReturnValues(returnFields, cachedResult);
            }
         }

         // With mustReturnValue set, ExecuteQuery throws on an empty result before the empty-array
         // path below is reached.
         using (DbDataReader reader = ExecuteQuery(whereVals, whereClauseOverride, mustReturnValue, connectionContext))
         {
            var fieldCount = reader.FieldCount;
            object[] values = new object[fieldCount];

            // Each requested field gets string.Empty, so the result length always matches
            // returnFields.
            if (!reader.Read())
            {
               var empty = new object[returnFields.Length];
               for (int index = 0; index < returnFields.Length; index++)
               {
                  empty[index] = string.Empty;
               }
               return empty;
            }

            reader.GetValues(values);

            // A second successful Read means the lookup matched more than one row.
            if (reader.Read())
            {
               throw new LookupException(string.Format(FunctionsRsrc.ERR_LOOKUP_TOO_MANY_RESULTS, _lookupDto.Id));
            }

            // Only create the field map once per instance of the lookup
            if (!_hasCachedFields)
            {
               // Capacity is the column count, and the names come from the same reader whose
               // values were just copied.
               _cacheFieldMap = new Dictionary<string, int>(fieldCount);
               for (int i = 0; i < fieldCount; i++)
               {
                  var name = reader.GetName(i);
                  if (_cacheFieldMap.ContainsKey(name))
                  {
                     _cacheFieldMap[name] = i;
                  }
                  else
                  {
                     _cacheFieldMap.Add(name, i);
                  }
               }

               _hasCachedFields = true;
            }

            // Cache the results
            if (_isCached)
            {
               // The whole row is stored, not just the requested fields, so later calls asking for
               // other fields can still hit the cache.
               _resultCache.Add(cacheKey, values);
            }

            return GetReturnValues(returnFields, values);
         }
      }

      /// <summary>
      /// Maps each requested name to an ordinal and trims that value; an unknown name throws
      /// LookupException. E.g. map {A:0, B:1}, values ["x  ", 2.5m] and fields [B, A] give [2.5 as
      /// double, "x"].
      /// </summary>
      private object[] GetReturnValues(string[] returnField, object[] values)
      {
         var ordinal = 0;
         var returnValues = new object[returnField.Length];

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
      /// Picks the connection, then takes the parameterised path (UseSafeLookup, where values and
      /// no override) or sends SQL text from BuildSql, and can demand at least one row. The reader
      /// is returned open and the caller owns it.
      /// </summary>
      private DbDataReader ExecuteQuery(object[] whereVals, string whereClauseOverride, bool mustReturnValue, object[] connectionContext)
      {
         // For a contextual database the connection depends on this call's context, so it is
         // chosen before the command is built or reused.
         IDbConnection connection = _hasContextualDatabase ? GetContextualDatabase(connectionContext) : _connection;

         DbDataReader reader;

         if (_lookupDto.UseSafeLookup && string.IsNullOrEmpty(whereClauseOverride) && whereVals != null)
         {
            int wildCardIndex;

            if (_sqlCommand == null)
            {
               // Passing "?" for each where value makes BuildSql fill the where template with
               // placeholders instead of data.
               var parameters = new string[whereVals.Length];
               parameters.AsSpan().Fill("?");
               var sql = BuildSql(parameters, null);

               //Remove the quotes around the parameters, since we will be using the parameters with their DbTypes explicitly set
               sql = sql.Replace("'?'", "?");


               _sqlCommand = _db.GetCommand();
               _sqlCommand.CommandText = sql;
               // The command is bound to the connection of the call that first built it; the else
               // branch rebinds it on each later call.
               _sqlCommand.Connection = connection as DbConnection;

               // Recorded so later calls can be checked against the placeholder count fixed in the
               // SQL text.
               _parameterCount = whereVals.Length;

               // Parameters are added with no name, type or value; these are set on every call
               // below.
               for (int i = 0; i < whereVals.Length; i++)
               {
                  var param = _sqlCommand.CreateParameter();
                  _sqlCommand.Parameters.Add(param);
               }
            }
            else
            {
               // Do a sanity check
               var whereValLen = whereVals.Length;
               // A mismatch throws, because the placeholders in the cached SQL text cannot change.
               ExceptionExtensions.Check<Exception>(_parameterCount == whereValLen, FunctionsRsrc.LOOKUP_PARAMETER_COUNT_MISMATCH, new object[] { whereValLen, _parameterCount });
               // Needed because a contextual lookup may use a different connection on each call.
               _sqlCommand.Connection = connection as DbConnection;
            }


            wildCardIndex = 0;

            // Parameters are matched to where values by position, in the order they were added.
            foreach (DbParameter prepareStatementParameter in _sqlCommand.Parameters)
            {
               var value = whereVals[wildCardIndex++];

               if (value is string whereString)
               {
                  if (whereString != null)
                  {
                     // Strings with a Unicode character are sent as String and all others as
                     // AnsiString; non-string values leave DbType as it is.
                     if (StringUtils.HasUnicodeCharacter(whereString))
                     {
                        prepareStatementParameter.DbType = DbType.String;
                     }
                     else
                     {
                        prepareStatementParameter.DbType = DbType.AnsiString;
                     }
                  }
               }

               prepareStatementParameter.Value = value;
            }


            reader = _sqlCommand.ExecuteReader();
         }
         else
         {
            // This path also serves overrides, lookups with safe lookup off, and calls with null
            // where values.
            reader = _db.ExecuteReader(connection, BuildSql(whereVals, whereClauseOverride));
         }

         if (mustReturnValue)
         {
            // HasRows does not advance the reader, so callers still start reading from the first
            // row.
            if (!reader.HasRows)
            {
               reader.Close();
               throw new LookupException(string.Format(FunctionsRsrc.ERR_LOOKUP_NO_RESULTS, _lookupDto.Id));
            }
         }

         return reader;
      }

      /// <summary>
      /// A non-empty override wins and is appended as-is after " where "; otherwise the SqlWhere
      /// template and the values go to StringUtils.ReplaceTokens. With neither, the SQL is _sqlFrom
      /// alone, e.g. "select a from T".
      /// </summary>
      private string BuildSql(object[] whereVals, string whereClauseOverride)
      {
         StringBuilder sql = new StringBuilder();
         sql.Append(_sqlFrom);

         if (!string.IsNullOrEmpty(whereClauseOverride))
         {
            sql.Append(WHERE_CLAUSE + whereClauseOverride);
         }
         else if (whereVals != null && whereVals.Length != 0)
         {
            String whereClause = StringUtils.ReplaceTokens(_lookupDto.SqlWhere, whereVals);
            sql.Append(WHERE_CLAUSE + whereClause);
         }

         return sql.ToString();
      }

      /// <summary>
      /// Strings lose trailing whitespace and decimals become doubles; e.g. "abc  " gives "abc" and
      /// 1.5m gives 1.5, while other types pass through unchanged.
      /// </summary>
      private object TrimResult(object result)
      {
         if (result is string resultString)
         {
            result = resultString.TrimEnd();
         }
         else if (result is decimal resultDecimal)
         {
            return System.Convert.ToDouble(resultDecimal);
         }

         return result;
      }

      #endregion

      #region Private Methods

      /// <summary>
      /// Called before any context value is used, so a null context fails with
      /// ArgumentNullException instead of failing inside token replacement.
      /// </summary>
      private void CheckContextualDatabase(object[] connectionContext)
      {
         if (connectionContext == null)
         {
            throw new ArgumentNullException("connectionContext", FunctionsRsrc.LOOKUP_CONTEXTUAL_DB_NULL);
         }
      }

      /// <summary>
      /// Opens at most one connection per distinct substituted string and reuses it for every later
      /// call that yields the same string.
      /// </summary>
      private IDbConnection GetContextualDatabase(object[] connectionContext)
      {
         string replacedConnectionString = ReplaceTokenisedDatabase(connectionContext);

         // If connection string has already been opened for this lookup
         // no need to open it again, so just return the existing connection
         if (_connections.TryGetValue(replacedConnectionString, out var connection))
         {
            return connection;
         }
         else
         {
            // Otherwise, we need to open this database, and 
            // store the connection in the ephemeral dictionary
            // NOTE: need to unwrap the connection AGAIN as the token replacement may bring in another wrapped connection string
            connection = OpenConnection(_managedDatabaseConnectionFactory.GetDatabaseConnection(replacedConnectionString).GetUnwrappedConnectionString());
            _connections.Add(replacedConnectionString, connection);
            return connection;
         }
      }

      /// <summary>
      /// Substitutes the context values into the connection string, turning a
      /// ReplaceTokenFormatException into a LookupException that carries its message.
      /// </summary>
      private string ReplaceTokenisedDatabase(object[] connectionContext)
      {
         try
         {
            return StringUtils.ReplaceTokens(_dbConnectionString, connectionContext, true);
         }
         catch (ReplaceTokenFormatException replaceTokenException)
         {
            throw new LookupException(string.Format(FunctionsRsrc.LOOKUP_CONTEXTUAL_DB_ERROR, replaceTokenException.Message));
         }
      }

      /// <summary>
      /// Any failure while opening becomes a LookupException carrying the original message.
      /// </summary>
      private IDbConnection OpenConnection(string connectionString)
      {
         try
         {
            return _db.OpenConnection(connectionString);
         }
         catch (Exception e)
         {
            throw new LookupException(string.Format(FunctionsRsrc.LOOKUP_COULD_NOT_OPEN_DB, e.Message));
         }
      }

      private void DisposeConnection(IDbConnection connection)
      {
         if (connection != null)
         {
            connection.Dispose();
         }
      }
      #endregion

      #region Destructors

      /// <summary>
      /// Releases the connections now and removes the instance from finalization.
      /// </summary>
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
         // Connections are released only through Dispose(); the finalizer's Dispose(false) does
         // nothing here, and a second Dispose() is a no-op.
         if (!_hasDisposed)
         {
            if (disposing)
            {
               if (_hasContextualDatabase)
               {
                  // Copies the values to a list before disposing each connection, then drops the
                  // dictionary.
                  _connections.Values.ToList().ForEach(connection =>
                  {
                     DisposeConnection(connection);
                  });
                  _connections = null;
               }
               else
               {
                  DisposeConnection(_connection);
                  _connection = null;
               }

               _hasDisposed = true;
            }
         }
      }

      /// <summary>
      /// Calls Dispose(false), which releases nothing.
      /// </summary>
      ~ExternalLookup()
      {
         Dispose(false);
      }

      #endregion

   }
}
