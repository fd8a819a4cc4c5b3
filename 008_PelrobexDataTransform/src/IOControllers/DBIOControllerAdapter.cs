using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Data.OleDb;
using System.Runtime.InteropServices;

using Pelrobex.Connectors;
using Pelrobex.Data.Transform.Db;
using Pelrobex.Globalisation;
using Pelrobex.JobDefinition;
using Pelrobex.Resources;
using Pelrobex.Utils;
using Pelrobex.Utils.Data;
using Pelrobex.Utils.Model;
using Pelrobex.Utils.Services;
using Pelrobex.Utils.Xml;
using System.Data.Odbc;

namespace Pelrobex.Data.Transform.IOControllers
{
    /// <summary>
    ///     DBIOControllerAdapter Class
    ///     Reads source rows from a database and writes output records to database tables.
    /// </summary>
    [ReaderType(eInputReaderType.eDBReader)]
    [IOControllerType(IOControllerType.eDBController)]
    public class DBIOControllerAdapter : IOControllerAdapter, IBaseReader, IOutputWriter, IDisposable
    {
        /// <summary>
        /// Connect timeout in seconds, added only to ODBC connection strings built by
        /// ConnectionString.
        /// </summary>
        private const int
            DATABASE_CONNECT_TIMEOUT = 10;

        /// <summary>
        /// Set by MoveNextSource; the reader accessors refuse to run until it is true, and EOF
        /// reports true once it is set.
        /// </summary>
        private bool _hasFetched;

        // for READER
        private DbConnection _connect;
        private DbDataReader _reader;
        private DbTransaction _transaction;

        private readonly string _transformId;

        private Pelrobex.Utils.Data.ManagedDatabaseConnection _managedDatabaseConnection;

        public DBIOControllerAdapter(
            TransformDefinition tfmDef,
            PropertyHelper controller,
            ITransformAuditController auditController,
            IManagedDatabaseConnectionFactory managedDatabaseConnectionFactory)
            : base(tfmDef, controller, auditController)
        {
            var unencryptedConnectString =
                Encryption.DecryptString(
                    _tfmDef.IOController.GetProperty(GlobalResources.XML_ATTR_DB_READ_CTL_CONNECTSTR), string.Empty);

            // The managed connection, not the raw decrypted string, is what later opens databases
            // and supplies the unwrapped connection string.
            _managedDatabaseConnection =
                managedDatabaseConnectionFactory.GetDatabaseConnection(unencryptedConnectString);

            _transformId = tfmDef.TransformId;
        }

        /// <summary>
        /// Writes to a resolved target (a dynamic target table's connection string) instead of the controller's
        /// own connection.
        /// </summary>
        public DBIOControllerAdapter(
            TransformDefinition tfmDef,
            PropertyHelper controller,
            ITransformAuditController auditController,
            IManagedDatabaseConnectionFactory managedDatabaseConnectionFactory,
            string connectionString)
            : base(tfmDef, controller, auditController)
        {
            _managedDatabaseConnection = managedDatabaseConnectionFactory.GetDatabaseConnection(connectionString);
            _transformId = tfmDef.TransformId;
        }

        public DBIOControllerAdapter(
            TransformDefinition tfmDef,
            IOControllerAdapter IOController,
            bool designerMode,
            ITransformAuditController auditController,
            IManagedDatabaseConnectionFactory managedDatabaseConnectionFactory)
            : base(tfmDef, tfmDef.IOController.Options, auditController)
        {
            _tfmDef = tfmDef;

            var unencryptedConnectString =
                Encryption.DecryptString(
                    _tfmDef.IOController.GetProperty(GlobalResources.XML_ATTR_DB_READ_CTL_CONNECTSTR), string.Empty);

            _managedDatabaseConnection =
                managedDatabaseConnectionFactory.GetDatabaseConnection(unencryptedConnectString);

            _transformId = tfmDef.TransformId;
        }

        /// <summary>
        ///     EOF
        ///     Overridden eof property which determines whether the reader has reached the end of the current ( only) data set.
        /// </summary>
        public override bool EOF => _reader == null || _hasFetched == true;

        /// <summary>
        ///     ControllerFields
        ///     Overridden Controller Fields property which contains the list of fields supported by this controller to be made
        ///     available to be set as namespace variables on the standard controller options infrastructure.
        /// </summary>
        public override List<string> ControllerFields => new List<string>();

        /// <summary>
        ///     IsValidController
        ///     Overridden method to perform input validation on a particular Controller.
        /// </summary>
        /// <returns>Is Valid Controller : true/false</returns>
        public override bool IsValidController()
        {
            var connectionString = ConnectionString;
            // An empty configured string fails validation without attempting a connection.
            if (!string.IsNullOrEmpty(connectionString)) {
                // The connection test uses the managed connection's unwrapped string, so the ODBC
                // timeout from ConnectionString is not applied here.
                connectionString = _managedDatabaseConnection.GetUnwrappedConnectionString();
                return DatabaseFactory.GetDatabase(_managedDatabaseConnection)
                    .TryConnectDatabase(connectionString);
            }
            return false;
        }

        /// <summary>
        ///     FetchNextBinaryData
        ///     Overridden method ( from <see cref="IOControllerAdapter" /> ) to fetch the next binary data that is to be tfm'd.
        ///     This method should be overridden by the <see cref="IOControllerAdapter" /> provider.
        ///     Hence the abstract.
        /// </summary>
        /// <returns>Next binary data as a byte[]</returns>
        public override byte[] FetchNextBinaryData()
        {
            // Only the validation runs, and its result is discarded; this reader never yields
            // binary data.
            IsValidController();

            return null;
        }

        /// <summary>
        ///     FetchNextTextData
        ///     Overridden method to fetch the next text data that is to be tfm'd.
        ///     This method should be overridden by the <see cref="IOControllerAdapter" /> provider.
        ///     Hence the abstract.
        /// </summary>
        /// <returns></returns>
        public override string FetchNextTextData()
        {
            throw new NotImplementedException();
        }

        /// <summary>
        ///     SetOption
        ///     Overridden method to set an option that will be referenced at some point during the execution.
        ///     The option specified are dependant  on the IOController and how it is handled within
        ///     the <see cref="IOControllerAdapter" /> provider .
        /// </summary>
        /// <param name="option">Name of the option</param>
        /// <param name="value">Value of the option that needs to be set</param>
        public override void SetOption(string option, object value)
        {
        }

        /// <summary>
        ///     GetField
        ///     Overridden method to get the specified fields value mostly to be used by the
        ///     <see cref="IOControllerAdapter" /> provider.
        ///     This methid may not be used after intialisiation.
        /// </summary>
        /// <param name="field">Name of the Field.</param>
        /// <returns>Value of the specified field.</returns>
        public override string GetField(string field)
        {
            return string.Empty;
        }

        /// <summary>
        ///     WriteDataSet
        ///     Overridden method to submit a string to the specified target.
        /// </summary>
        /// <param name="text">String containing the dataset</param>
        /// <param name="transaction"><see cref="Transaction" /> that is being submitted</param>
        /// <returns>Response object</returns>
        public override string WriteDataSet(string text, Transaction transaction)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        ///     WriteDataSet
        ///     Overridden method to submit a byte[] to the specified target.
        /// </summary>
        /// <param name="data">byte array containing the dataset</param>
        /// <param name="transaction"><see cref="Transaction" /> that is being submitted</param>
        /// <returns>Response object</returns>
        public override byte[] WriteDataSet(byte[] data, Transaction transaction)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        ///     WriteDataSet&lt;R, W&gt;
        ///     Overridden method to submit a generic stream (where stream is of type &lt;W&gt;)
        ///     to the specified target
        /// </summary>
        /// <typeparam name="R">Response object</typeparam>
        /// <typeparam name="W">Stream type</typeparam>
        /// <param name="stream">(Input) Stream type being sumitted</param>
        /// <param name="transaction">Current transaction object</param>
        /// <returns>the output result type</returns>
        /// <exception cref="NotImplementedException">not supported by this controller</exception>
        public override R WriteDataSet<R, W>(W stream, Transaction transaction)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        ///     ResetController
        ///     Overridden method to reset the controller.
        /// </summary>
        /// <param name="transaction"><see cref="Transaction" /> that is being reset</param>
        public override void ResetController(Transaction transaction)
        {
            // Disposes any previous reader, connection and transaction before a new reader is
            // loaded, so repeated resets do not leak handles.
            CloseConnection();

            // A reader is reloaded only for this transform type with a top record; otherwise the
            // controller stays closed and EOF is true.
            if (_tfmDef.TransformType == TransformTypes.eRead)
                if (_tfmDef.TopRecordDefinition != null) {
                    _hasFetched = false;

                    var selectFlds = _tfmDef.Options.GetProperty(GlobalResources.XML_ATTR_DB_READ_SELECT_FLDS_OPT);
                    var queryTimeOut =
                        _tfmDef.Options.GetProperty<int>(GlobalResources.XML_ATTR_DB_READ_TIMEOUT_OPT);

                    // The select-fields option is passed as the SQL text of the query.
                    LoadDataReader(ConnectionString, selectFlds, queryTimeOut, transaction);
                }
        }

        /// <summary>
        ///     BeginTransaction
        ///     Overridden method; no action is required for this controller.
        /// </summary>
        public override void BeginTransaction()
        {
        }

        /// <summary>
        ///     Commit
        ///     Overridden method to perform a commit. Placeholder method to support restartability.
        /// </summary>
        public override void Commit()
        {
        }

        /*********
         *
         * START OF IOUTPUTWRITER INTERFACE IMPLEMENTATION
         *
         *******/

        public override bool SupportsMonitor => false;

        public override bool Monitor
        {
            get { throw new NotImplementedException(); }
            set { throw new NotImplementedException(); }
        }

        private class EntityCommand
        {
            public DbWriterCommand SelectCmd { get; set; }

            public DbWriterCommand InsertCmd { get; set; }

            public DbWriterCommand UpdateCmd { get; set; }
        }

        private List<string> _transactionExportSequence;

        // cache to store records that are to be written
        private WriteRecordCache _wrcRecordCache;

        private eDBWriteSqlOperation _sqlOperation;

        private Dictionary<string, EntityCommand> _cmds;

        private string _tfmId;

        private IDatabase _database;

        void IBaseReader.MoveNextSource()
        {
            if (_reader == null)
                throw new ReaderNotOpenException(TransformRsrc.READER_NOT_OPEN);

            // Marks the single data set as current; Read and GetValues throw until this has been
            // called.
            _hasFetched = true;
        }

        bool IBaseReader.Read()
        {
            if (!_hasFetched)
                throw new ReaderNotOpenException(TransformRsrc.READER_NOT_OPEN);

            // Advances to the next row; returns false once the rows are exhausted.
            return _reader.Read();
        }

        bool IBaseReader.MoveChild(string recordId)
        {
            return false;
        }

        bool IBaseReader.MoveParent()
        {
            return false;
        }

        object IBaseReader.FieldByPosition(int position)
        {
            // Positions are 1-based, so position 1 reads reader column 0.
            return TrimResult(_reader[position - 1]);
        }

        void IBaseReader.GetValues(TransformRecordDefinition recDef, string[] fieldIds, object[] values)
        {
            if (!_hasFetched)
                throw new ReaderNotOpenException(TransformRsrc.READER_NOT_OPEN);

            for (var i = 0; i < fieldIds.Length; i++)
                values[i] = TrimResult(_reader[fieldIds[i]]);
        }

        void IOutputWriter.InitClass(
            TransformDefinition tfmDefinition,
            IOControllerAdapter ioController,
            List<string> transactionExportSequence,
            WriteRecordCache wrcRecordCache,
            ITransformAuditController auditController)
        {
            base.TransformAuditController = auditController;

            _tfmDef = tfmDefinition;
            _transactionExportSequence = transactionExportSequence;
            _wrcRecordCache = wrcRecordCache;

            _tfmId = tfmDefinition.TransformId;
            _cmds = new Dictionary<string, EntityCommand>();
            // One database is opened for all writes, and every command below shares its connection
            // and transaction.
            _database = DatabaseFactory.OpenDatabase(_managedDatabaseConnection);

            var traceWriter = GetDbTraceWriter();

            _sqlOperation =
                _tfmDef.Options.GetProperty<eDBWriteSqlOperation>(GlobalResources.XML_ATTR_DB_WRITE_OP_TYPE_OPT);

            // Commands are prepared once per record in export order; records without a target
            // table get no entry, and WriteRecord then skips them silently.
            _transactionExportSequence.ForEach(recId =>
            {
                var rec = _tfmDef[recId];
                if (!string.IsNullOrEmpty(rec.Attributes.AttributeByName(GlobalResources.XML_ATTR_DB_WRITE_TABLE)))
                {
                    var cmdData = new EntityCommand();
                    var tableName = rec.Attributes.AttributeByName(GlobalResources.XML_ATTR_DB_WRITE_TABLE);
                    if (_sqlOperation == eDBWriteSqlOperation.eSQLBldrInsert ||
                        _sqlOperation == eDBWriteSqlOperation.eSQLBldrInsertUpdate) {
                        cmdData.InsertCmd =
                            new DbWriterInsertCommand(_database, traceWriter, rec, tableName);
                    }

                    if (_sqlOperation == eDBWriteSqlOperation.eSQLBldrUpdate ||
                        _sqlOperation == eDBWriteSqlOperation.eSQLBldrInsertUpdate) {
                        cmdData.UpdateCmd =
                            new DbWriterUpdateCommand(_database, traceWriter, rec, tableName);
                    }

                    // Upserts need a count query to choose between insert and update for each
                    // record.
                    if (_sqlOperation == eDBWriteSqlOperation.eSQLBldrInsertUpdate) {
                        cmdData.SelectCmd =
                            new DbWriterSelectCountCommand(_database, traceWriter, rec, tableName);
                    }

                    // A record id that appears twice in the export sequence makes Add throw.
                    _cmds.Add(rec.RecordId, cmdData);
                }
            });
        }

        void IOutputWriter.BeginTransaction()
        {
            // Must precede WriteRecord, or commands run with a null transaction.
            _transaction = _database.StartTransaction();
        }

        void IOutputWriter.Commit(Transaction beingComitted, [Optional] ConfigurationServices configurationServices)
        {
            if (_transaction != null) {
                _transaction.Commit();
                // The transaction is disposed but the field is not cleared, so a later WriteRecord
                // failure would call Rollback on a disposed object.
                _transaction.Dispose();
            }
        }

        void IOutputWriter.WriteRecord(Transaction output)
        {
            try {
                EntityCommand cmd = null;

                // The record's transaction id selects its prepared commands; unknown ids are
                // ignored.
                if (_cmds.TryGetValue(output.TransactionId, out cmd))
                    switch (_sqlOperation) {
                        case eDBWriteSqlOperation.eSQLBldrInsert:
                            Insert(output, cmd);
                            break;
                        case eDBWriteSqlOperation.eSQLBldrUpdate:
                            Update(output, cmd);
                            break;
                        case eDBWriteSqlOperation.eSQLBldrInsertUpdate:
                            InsertUpdate(output, cmd);
                            break;
                    }
            } catch (Exception) {
                // Any write failure rolls back the whole transaction before rethrowing, so earlier
                // records in it are undone too.
                if (_transaction != null)
                    _transaction.Rollback();
                throw;
            }
        }

        void IOutputWriter.WriteCachedRecords()
        {
            // nothing to do in DB case since no registered caches
        }

        private void Insert(Transaction output, EntityCommand cmd)
        {
            try {
                cmd.InsertCmd.ExecuteCommand(_database.Connection as DbConnection, output, _transaction);
                base.TransformAuditController.OnInsert(_tfmId, output);
            } catch (Exception ex) {
                throw new DbWriterException(string.Format(TransformRsrc.DB_WRITE_INSERT_FAILURE, ex.Message), ex);
            }
        }

        private void Update(Transaction output, EntityCommand cmd)
        {
            try {
                cmd.UpdateCmd.ExecuteCommand(_database.Connection as DbConnection, output, _transaction);
                base.TransformAuditController.OnUpdate(_tfmId, output);
            } catch (Exception ex) {
                throw new DbWriterException(string.Format(TransformRsrc.DB_WRITE_UPDATE_FAILURE, ex.Message), ex);
            }
        }

        private void InsertUpdate(Transaction output, EntityCommand cmd)
        {
            // A zero count means no matching row exists; any other count updates instead. The
            // select and write run as separate statements within the same transaction.
            if (Select(output, cmd) == 0)
                Insert(output, cmd);
            else
                Update(output, cmd);
        }

        private int Select(Transaction transaction, EntityCommand cmd)
        {
            try {
                // Returns the matching row count used by InsertUpdate.
                return cmd.SelectCmd.ExecuteCommand(_database.Connection as DbConnection, transaction,
                    _transaction);
            } catch (Exception ex) {
                throw new DbWriterException(string.Format(TransformRsrc.DB_WRITE_SELECT_FAILURE, ex.Message), ex);
            }
        }

        /*******
         *
         * END OF IOUTPUTWRITER INTERFACE IMPLEMENTATION
         *
         *************/

        /*
         * a trim method put in place so that accidental trailing whitespace (that befalls on char column types) is removed
         * the trim only applies to System.String object types. it won't apply to numeric or any other column data type
         * 
         */
        private object TrimResult(object result)
        {
            // nasty, but still better than a rtti
            if (result is string)
                result = ((string) result).Trim();

            return result;
        }

        private void LoadDataReader(string connectString, string sql, int queryTimeout, Transaction transaction)
        {
            var db = DatabaseFactory.OpenDatabase(_managedDatabaseConnection);
            // Without a transaction no record definition is passed to the select command.
            var recordDef = transaction == null ? null : _tfmDef.TopRecordDefinition;

            var select = new DbReaderSelectCommand(db, GetDbTraceWriter(), recordDef, sql, queryTimeout);

            _reader = select.ExecuteQuery(transaction);
        }

        private string ConnectionString
        {
            get
            {
                // Simpler implementation, since we now have a managed connection string.
                var unencryptedConnectString = Encryption.DecryptString(
                        _tfmDef.IOController.GetProperty(GlobalResources.XML_ATTR_DB_READ_CTL_CONNECTSTR), string.Empty);

                // The managed connection's unwrapped string replaces the decrypted value computed
                // above.
                unencryptedConnectString = _managedDatabaseConnection.GetUnwrappedConnectionString();

                // ODBC strings are rebuilt with a 10-second Connect Timeout; other strings are
                // returned unchanged.
                return PelrobexDatabaseUtilities.DetermineConnectionStringType(unencryptedConnectString) == ConnectionStringType.ODBC ? new OdbcConnectionStringBuilder(unencryptedConnectString) { { "Connect Timeout", (object)DATABASE_CONNECT_TIMEOUT } }.ToString() : unencryptedConnectString;
            }
        }

        private DbTraceWriter GetDbTraceWriter()
        {
            return new DbTraceWriter(TransformAuditController.CreateSlimTrace(_tfmDef.TransformId));
        }

        private void CloseConnection()
        {
            // close the existing reader object
            if (_reader != null) {
                // The reader is disposed first, then the connection and transaction.
                _reader.Dispose();
                _reader = null;
            }

            // close the existing connection object, if any
            if (_connect != null) {
                _connect.Dispose();
                _connect = null;
            }

            // destroy the transaction
            if (_transaction != null) {
                _transaction.Dispose();
                _transaction = null;
            }
        }

        // dispose pattern inclusion

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }


        protected virtual void Dispose(bool disposing)
        {
            if (disposing) {
                // Managed resources are released only on explicit Dispose; the finalizer path
                // touches nothing.
                CloseConnection();
            }
        }

        ~DBIOControllerAdapter()
        {
            Dispose(false);
        }

        //// end of disposable pattern
    }
}
