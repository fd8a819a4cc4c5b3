/*
 * Exposes a database as both a record source and a record sink for the transform engine. For
 * reads, ResetController closes any open handles, opens a connection (OLE DB first, then ODBC),
 * runs the configured select and maps each record's field names to column ordinals; callers must
 * then call MoveNextSource before Read, FieldByPosition-style access or GetValues. For writes,
 * InitClass builds insert, update and select commands for each exported record according to the
 * configured SQL operation, and WriteRecord sends each transaction to them, rolling back the
 * transaction begun by BeginTransaction when a write fails. The connection string is read from the
 * IO controller properties, decrypted and resolved through ManagedDatabaseConnection, and Dispose
 * releases the reader, connection and transaction.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.Odbc;
using System.Data.OleDb;
using Pelrobex.Connectors;
using Pelrobex.Data.Transform.Interfaces;
using Pelrobex.JobDefinition;
using Pelrobex.Resources;
using Pelrobex.Utils;
using Pelrobex.Utils.Data;

namespace Pelrobex.Data.Transform
{
  public class DBIOControllerAdapter : IOControllerAdapter, IDataReader, IOutputWriter, IDisposable
  {
    /// <summary>
    /// Seconds; added as "Connect Timeout" only to the ODBC connection string in OpenConnection,
    /// while the OLE DB attempt uses the string as given.
    /// </summary>
    private const int DATABASE_CONNECT_TIMEOUT = 10;
    private bool _eof = true; // never opened
    private bool _hasFetched;
    /// <summary>
    /// Read-side connection, opened lazily by LoadDataReader and released by CloseOpenConnection;
    /// writes go through _database instead.
    /// </summary>
    private DbConnection _connect;
    private DbDataReader _reader;
    private DbTransaction _transaction;
    private List<string> _transactionExportSequence;
    private WriteRecordCache _wrcRecordCache;
    private ITransformAuditController _auditController;
    private eDBWriteSqlOperation _sqlOperation;
    /// <summary>
    /// Keyed by RecordId, while WriteRecord looks entries up by the transaction's TransactionId, so
    /// a record with no table attribute gets no entry and its writes are skipped.
    /// </summary>
    private Dictionary<string, EntityCommand> _cmds;
    private string _tfmId;
    private IDatabase _database;
    

    /// <summary>
    /// RecordId, then field name, then column ordinal in the current reader; cleared and rebuilt by
    /// CreateFieldMap each time a reader is opened.
    /// </summary>
    private Dictionary<string, Dictionary<string, int>> _fieldLevelMap = new Dictionary<string, Dictionary<string, int>>();

    public DBIOControllerAdapter(TransformDefinition tfmDef, PropertyHelper controller) : base(tfmDef, controller) { }

    #region IOControllerAdapter Members

    public override bool EOF { get { return (_reader == null) || _hasFetched; } }

    public override List<string> ControllerFields { get { return new List<string>(); } }

    /// <summary>
    /// Resolves the string as ConnectionString does but from _controller. Returns false only for an
    /// empty string; otherwise the test connection is opened and disposed at once, and a failure
    /// surfaces as the exception thrown by OpenConnection rather than false.
    /// </summary>
    public override bool IsValidController()
    {
      string connectString;
      connectString = _controller.GetProperty(GlobalResources.XML_ATTR_DB_READ_CTL_CONNECTSTR);
      connectString = Encryption.DecryptString(connectString, string.Empty);
      var managed = new ManagedDatabaseConnection(connectString);
      connectString = managed.IsManaged ? managed.ManagedConnectionString : managed.ConnectionString;
      if (string.IsNullOrEmpty(connectString)) return false;
      using (OpenConnection(connectString)) { return true; }
    }

    public override byte[] FetchNextBinaryData()
    {
      IsValidController();
      return null;
    }

  /// <summary>
  /// expected to fetch return a full string with '\r\n' as the line terminator
  /// </summary>
  /// <returns></returns>
    public override string FetchNextTextData()
    {
      throw new NotImplementedException();
    }

    public override void SetOption(string option, object value)
    {
    }

    public override string GetField(string field)
    {
      return string.Empty;
    }

    public override string WriteDataSet(string text, Transaction transaction)
    {
      throw new NotImplementedException();
    }

    public override byte[] WriteDataSet(byte[] data, Transaction transaction)
    {
      throw new NotImplementedException();
    }

    public override R WriteDataSet<R, W>(W stream, Transaction transaction)
    {
      throw new NotImplementedException();
    }

    /// <summary>
    /// Write transforms only have their handles closed here, which includes disposing any pending
    /// transaction; read transforms also reopen the query and reset the fetch flag so
    /// MoveNextSource must be called again.
    /// </summary>
    public override void ResetController()
    {
      CloseOpenConnection();
      if (_tfmDef.TransformType == TransformTypes.eRead)
      {
        _hasFetched = false;
        _eof = true;
        var selectFieldsSql = _tfmDef.Options.GetProperty(GlobalResources.XML_ATTR_DB_READ_SELECT_FLDS_OPT);
        var queryTimeout = _tfmDef.Options.GetProperty<int>(GlobalResources.XML_ATTR_DB_READ_TIMEOUT_OPT);
        LoadDataReader(ConnectionString, selectFieldsSql, false, queryTimeout);
      }
    }

    public override void BeginTransaction()
    {
    }

    public override void Commit()
    {
    }

    public override bool SupportsMonitor
    {
      get
      {
        return false;
      }
    }

    public override bool Monitor
    {
      get
      {
        throw new NotImplementedException();
      }
      set
      {
        throw new NotImplementedException();
      }
    }
    #endregion

    #region IDataReader Members
    void IDataReader.Initialise(TransformDefinition tfmDef, IOControllerAdapter IOController, bool designerMode)
    {
      _tfmDef = tfmDef;
    }
    #endregion

    #region IBaseReader Members
    /// <summary>
    /// Requires a loaded reader and sets the flag that Read and GetValues check, so it must come
    /// after ResetController and before reading.
    /// </summary>
    void IBaseReader.MoveNextSource()
    {
      if (_reader == null) throw new ReaderNotOpenException(TransformRsrc.READER_NOT_OPEN);
      _hasFetched = true;
    }

    /// <summary>
    /// _eof keeps the outcome of the last Read: false while rows remain, true once the reader is
    /// exhausted.
    /// </summary>
    bool IBaseReader.Read()
    {
      if (! _hasFetched) throw new ReaderNotOpenException(TransformRsrc.READER_NOT_OPEN);
      var result = _reader.Read();
      _eof = ! result;
      return result;
    }

    bool IBaseReader.MoveChild(string recordId)
    {
      return false;
    }

    bool IBaseReader.MoveParent()
    {
      return false;
    }

    /// <summary>
    /// Position is one-based: position 1 reads reader column 0.
    /// </summary>
    object IBaseReader.FieldByPosition(int position)
    {
      var result = _reader[position - 1];
      return TrimResult(result);
    }

    /// <summary>
    /// Values are read by column name in fieldIds order, so values must hold at least
    /// fieldIds.Length items; the map lookup throws KeyNotFoundException when the record id was not
    /// mapped.
    /// </summary>
    void IBaseReader.GetValues(TransformRecordDefinition recDef, string[] fieldIds, object[] values)
    {
      if (! _hasFetched) throw new ReaderNotOpenException(TransformRsrc.READER_NOT_OPEN);
      var fieldLevelMap = _fieldLevelMap[recDef.RecordId];
      for (var i = 0; i < fieldIds.Length; i++)
      {
        values[i] = TrimResult(_reader[fieldIds[i]]); 
      }
    }
    #endregion

    #region IOutputWriter Members
    /// <summary>
    /// Commands are built once here against _database, so BeginTransaction and WriteRecord depend
    /// on this call. A record id repeated in the export sequence makes _cmds.Add throw
    /// ArgumentException.
    /// </summary>
    void IOutputWriter.InitClass(TransformDefinition tfmDefinition, IOControllerAdapter ioController, List<string> transactionExportSequence, WriteRecordCache wrcRecordCache, ITransformAuditController auditController)
    {
      _tfmDef = tfmDefinition;
      _transactionExportSequence = transactionExportSequence;
      _wrcRecordCache = wrcRecordCache;
      _auditController = auditController;
      _tfmId = tfmDefinition.TransformId;
      _cmds = new Dictionary<string, EntityCommand>();
      _database = DatabaseFactory.OpenDatabase(ConnectionString);
      _sqlOperation = _tfmDef.Options.GetProperty<eDBWriteSqlOperation>(GlobalResources.XML_ATTR_DB_WRITE_OP_TYPE_OPT);
      _transactionExportSequence.ForEach(recId =>
      {
        var record = _tfmDef[recId];
        var insertTableName = record.Attributes.AttributeByName(GlobalResources.XML_ATTR_DB_WRITE_TABLE);
        if (string.IsNullOrEmpty(insertTableName)) return;
        var ec = new EntityCommand();
        // Insert builds only InsertCmd, Update only UpdateCmd, and InsertUpdate all three, because
        // InsertUpdate first runs a select to choose between them.
        if (_sqlOperation == eDBWriteSqlOperation.Insert || _sqlOperation == eDBWriteSqlOperation.InsertUpdate)
        {
          ec.InsertCmd = new DbWriterInsertCommand(_database, record, insertTableName);
        }
        if (_sqlOperation == eDBWriteSqlOperation.Update || _sqlOperation == eDBWriteSqlOperation.InsertUpdate)
        {
          ec.UpdateCmd = new DbWriterUpdateCommand(_database, record, insertTableName);
        }
        if (_sqlOperation == eDBWriteSqlOperation.InsertUpdate)
        {
          ec.SelectCmd = new DbWriterSelectCommand(_database, record, insertTableName);
        }
        _cmds.Add(record.RecordId, ec);
      });
    }

    void IOutputWriter.BeginTransaction()
    {
      _transaction = _database.StartTransaction();
    }

    /// <summary>
    /// Does nothing when BeginTransaction was never called.
    /// </summary>
    void IOutputWriter.Commit(Transaction beingComitted)
    {
      if (_transaction == null) return;
      _transaction.Commit();
      _transaction.Dispose();
    }
    
    /// <summary>
    /// Any failure, including a DbWriterException from the helpers, rolls back the open transaction
    /// before the original exception is rethrown unchanged.
    /// </summary>
    void IOutputWriter.WriteRecord(Transaction output)
    {
      try
      {
        EntityCommand ec;
        if (_cmds.TryGetValue(output.TransactionId, out ec))
        {
          switch (_sqlOperation)
          {
            case eDBWriteSqlOperation.Insert:
              Insert(output, ec);
              break;
            case eDBWriteSqlOperation.Update:
              Update(output, ec);
              break;
            case eDBWriteSqlOperation.InsertUpdate:
              InsertUpdate(output, ec);
              break;
          }
        }
      }
      catch (Exception)
      {
        if (_transaction != null) _transaction.Rollback();
        throw;
      }
    }

    void IOutputWriter.WriteCachedRecords()
    {
    }
    #endregion

    /// <summary>
    /// _transaction is null unless BeginTransaction ran. The audit callback fires only after the
    /// command succeeds, and a failure in either is wrapped in DbWriterException with its message
    /// formatted in.
    /// </summary>
    private void Insert(Transaction output, EntityCommand cmd)
    {
      try
      {
        cmd.InsertCmd.ExecuteCommand(_database.Connection as DbConnection, output, _transaction);
        _auditController.OnInsert(_tfmId, output);
      }
      catch (Exception ex)
      {
        throw new DbWriterException(string.Format(TransformRsrc.DB_WRITE_INSERT_FAILURE, ex.Message), ex);
      }
    }

    private void Update(Transaction output, EntityCommand cmd)
    {
      try
      {
        cmd.UpdateCmd.ExecuteCommand(_database.Connection as DbConnection, output, _transaction);
        _auditController.OnUpdate(_tfmId, output);
      }
      catch (Exception ex)
      {
        throw new DbWriterException(string.Format(TransformRsrc.DB_WRITE_UPDATE_FAILURE, ex.Message), ex);
      }
    }

    /// <summary>
    /// A select result of 0 leads to an insert; any other value, for example 1, leads to an update.
    /// </summary>
    private void InsertUpdate(Transaction output, EntityCommand cmd)
    {
      var result = Select(output, cmd);
      if (result == 0)
      {
        Insert(output, cmd);
      }
      else
      {
        Update(output, cmd);
      }
    }

    private int Select(Transaction transaction, EntityCommand cmd)
    {
      try
      {
        return cmd.SelectCmd.ExecuteCommand(_database.Connection as DbConnection, transaction, _transaction);
      }
      catch (Exception ex)
      {
        throw new DbWriterException(string.Format(TransformRsrc.DB_WRITE_SELECT_FAILURE, ex.Message), ex);
      }
    }

    /// <summary>
    /// Only strings are trimmed, so "  abc " becomes "abc" while numbers and DBNull pass through
    /// unchanged.
    /// </summary>
    private object TrimResult(object result)
    {
      if (result is string) result = ((string)result).Trim();
      return result;
    }

    /// <summary>
    /// Reuses an existing _connect and builds the command type matching that connection's type. The
    /// command is disposed in the finally block, while _reader stays in the field for later reads.
    /// </summary>
    private void LoadDataReader(string connectString, string sql, bool executeScalar, int queryTimeout)
    {
      DbCommand command = null;
      try
      {
        if (_connect == null) _connect = OpenConnection(connectString);
        if (_connect is OleDbConnection) 
        {
          command = new OleDbCommand(sql, _connect as OleDbConnection);
        }
        else
        {
          command = new OdbcCommand(sql, _connect as OdbcConnection);
        }
        
        if (executeScalar) return;
        // CommandTimeout is in seconds; in ADO.NET 0 means no limit.
        command.CommandTimeout = queryTimeout;
        _reader = command.ExecuteReader();
        CreateFieldMap();
      }
      finally
      {
        if (command != null)
        {
          command.Dispose();
          command = null;
        }
      }
    }

    /// <summary>
    /// GetOrdinal throws IndexOutOfRangeException when the query returns no column of that name, so
    /// the select must return every field of every record definition; a field name repeated within
    /// one record makes Add throw.
    /// </summary>
    private void CreateFieldMap()
    {
      _fieldLevelMap.Clear();
      foreach (var recDef in _tfmDef)
      {
        var map = new Dictionary<string, int>();
        foreach (var fld in recDef)
        {
          map.Add(fld.Name, _reader.GetOrdinal(fld.Name));
        }
        _fieldLevelMap.Add(recDef.RecordId, map);
      }
    }

    /// <summary>
    /// OLE DB is tried first and ODBC second. If both fail, the OLE DB error is reported unless it
    /// was an ArgumentException, such as OleDbConnection rejecting the string's format, in which
    /// case the ODBC error is reported; either way it is rethrown as JobDefinitionException.
    /// </summary>
    private DbConnection OpenConnection(string connectionString)
    {
      Exception caughtException = null;
      try
      {
        OleDbConnection conn = new OleDbConnection(connectionString);
        conn.Open();
        return conn;
      }
      catch (Exception ex)
      {
        caughtException = ex;
      }
      try
      {
        OdbcConnection conn = new OdbcConnection(new OdbcConnectionStringBuilder(connectionString) { { "Connect Timeout", DATABASE_CONNECT_TIMEOUT } }.ToString());
        conn.Open();
        return conn;
      }
      catch (Exception ex)
      {
        var exceptionToReport = caughtException != null && caughtException.GetType() != typeof(ArgumentException)
          ? caughtException
          : ex;
        throw new Pelrobex.JobDefinition.JobDefinitionException(string.Format(GlobalResources.DB_READ_ADAPTER_CANNOT_CONNECT_TO_DB, System.Environment.NewLine, exceptionToReport.Message));
      }
    }

    /// <summary>
    /// Decrypted and resolved anew on each access.
    /// </summary>
    private string ConnectionString
    {
      get
      {
        var connStr = Encryption.DecryptString(_tfmDef.IOController.GetProperty(GlobalResources.XML_ATTR_DB_READ_CTL_CONNECTSTR), string.Empty);
        var managed = new ManagedDatabaseConnection(connStr);
        return managed.IsManaged ? managed.ManagedConnectionString : managed.ConnectionString;
      } 
    }

    /// <summary>
    /// The reader is disposed before its connection, and each field is set to null so
    /// LoadDataReader opens a fresh connection next time.
    /// </summary>
    private void CloseOpenConnection()
    {
      if (_reader != null)
      {
        _reader.Dispose();
        _reader = null;
      }
      if (_connect != null)
      {
        _connect.Dispose();
        _connect = null;
      }
      if (_transaction != null)
      {
        _transaction.Dispose();
        _transaction = null;
      }
    }

    #region IDisposable Members

    /// <summary>
    /// Performs application-defined tasks associated with freeing, 
    /// releasing, or resetting unmanaged resources.
    /// </summary>
    public void Dispose()
    {
      Dispose(true);
      GC.SuppressFinalize(this);
    }

    /// <summary>
    /// On the finalizer path (disposing false) nothing is released, because the objects the fields
    /// reference may already have been finalized.
    /// </summary>
    protected virtual void Dispose(bool disposing)
    {
      if (disposing)
      {
        CloseOpenConnection();
      }
    }

    ~DBIOControllerAdapter()
    {
      Dispose(false);
    }

    #endregion
    #region EntityCommand Class
    /// <summary>
    /// Holds one record's commands; the commands the configured operation does not use stay null.
    /// </summary>
    private class EntityCommand
    {
      public DbWriterCommand SelectCmd { get; set; }
      public DbWriterCommand InsertCmd { get; set; }
      public DbWriterCommand UpdateCmd { get; set; }
    }
    #endregion EntityCommand Class
  }
}
