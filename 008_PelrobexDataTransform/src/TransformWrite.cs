/*
 * Writes a transform's transactions out through an IOutputWriter that is picked from the writer
 * type option. CreateController reads the commit record id and batch size options, builds a
 * depth-first list of record ids, and hands that list to the writer together with an optional
 * WriteRecordCache. Processing walks the record tree recursively with a TransactionIterator. It
 * opens writer transactions with BeginTransaction and commits them at the commit record level,
 * either once per record or once per batch of batchsize records. With a batch size, the top-level
 * records are read page by page through a TransactionSelector. Each run disposes the writer and
 * sets it to null.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Pelrobex.Data.Transform.IOC;
using Pelrobex.Exceptions;
using Pelrobex.JobDefinition;
using Pelrobex.Log.Model;
using Pelrobex.Resources;
using Pelrobex.Utils;
using Pelrobex.Utils.Data;

namespace Pelrobex.Data.Transform
{
    [TransformType(TransformType = TransformTypes.eWrite)]
    public class TransformWrite : ITransformController
    {
        #region variables declaration
        string _transformId;
        TransactionFactory _transactionFactory;
        TransactionIterator _iterator;
        TransformDefinition _tfmDef;
        ITransformAuditController _auditController;

        bool _designMode;
        readonly IOControllerFactory _ioControllerFactory;

        eTransformErrorAction _errAction;

        IManagedDatabaseConnectionFactory _managedDatabaseConnectionFactory;

        Pelrobex.Utils.Services.ConfigurationServices _configurationServices;

        /// <summary>
        /// True when the commit option names a record id; the write cache is only created in that
        /// case.
        /// </summary>
        bool _hasCommitableTran;
        /// <summary>
        /// The record id at which writer transactions are committed. When it is empty,
        /// ProcessIterator wraps the whole output in a single writer transaction.
        /// </summary>
        string _commitToTran;
        string _topLevelRecordId;
        bool _createFileNoTran;
        WriteRecordCache _writeCache;
        IOutputWriter _writer;
        bool _isHierarchical;
        /// <summary>
        /// Zero, the default when there is no batchsize option, turns off both paging and batched
        /// commits.
        /// </summary>
        int _batchSize;
        int _batchModulusOffset;

        #endregion

        /// <summary>
        /// Leaves every field except the configuration unset, so a CreateController overload must
        /// run before processing.
        /// </summary>
        public TransformWrite( Utils.Services.ConfigurationServices configurationServices )
        {
            _configurationServices = configurationServices;
        }

        public TransformWrite( TransformDefinition inputDefinition, ITransformAuditController auditController, 
                               TransactionFactory transactionFactory, bool designMode, 
                               IOControllerFactory ioControllerFactory, 
                               IManagedDatabaseConnectionFactory managedDatabaseConnectionFactory,
                               Pelrobex.Utils.Services.ConfigurationServices configurationServices )
        {
            _transactionFactory = transactionFactory; // note: the inputDefinition may contain more recent data than the transaction factory.
            _tfmDef = transactionFactory.TransformDefinition;
            _designMode = designMode;
            _ioControllerFactory = ioControllerFactory;
            _managedDatabaseConnectionFactory = managedDatabaseConnectionFactory;
            _configurationServices = configurationServices;
            var iterator = new TransactionIterator( transactionFactory.Data, transactionFactory.TransformDefinition, configurationServices );
            var adapter = _ioControllerFactory.Get( _tfmDef );
            // CreateWriter reads the _tfmDef options and the database connection factory, so both
            // must be assigned above before this call.
            var writer = CreateWriter();

            CreateController( auditController, _tfmDef, iterator, adapter, writer);
        }

        /* acceptance test construction */
        public void CreateController(ITransformAuditController auditController, TransactionFactory transactionFactory, IOControllerAdapter adapter, IOutputWriter writer )
        {
            // Setting the factory first keeps the null check in the other overload from replacing
            // it.
            _transactionFactory = transactionFactory;
            var iterator = new TransactionIterator( transactionFactory.Data, transactionFactory.TransformDefinition, _configurationServices);
            CreateController(auditController, transactionFactory.TransformDefinition, iterator, adapter, writer );
        }


        public void CreateController(ITransformAuditController auditController, TransformDefinition tfmDef, TransactionIterator iterator, IOControllerAdapter adapter, IOutputWriter writer )
        {
            _auditController = auditController;
            _tfmDef = tfmDef;

            _transformId = _tfmDef.TransformId;

            _errAction = _tfmDef.AuditDefinition.ErrorAction;

            // When no factory was supplied, one is built empty if the iterator has no records, and
            // otherwise over the iterator's own XML document.
            _transactionFactory = _transactionFactory ?? // for acceptance testing create file using default constructor
                (iterator.EOF ? new TransactionFactory( tfmDef, _configurationServices ) : new TransactionFactory( tfmDef, iterator.DataNode.OwnerDocument, _configurationServices ));


            _iterator = iterator;

            _commitToTran = _tfmDef.Options.GetProperty( GlobalResources.XML_ATTR_WRITER_COMMIT_OPT );
            _topLevelRecordId = _tfmDef.TopRecordDefinition.RecordId;

            // Record counts start at 1, so batch boundaries shift by one and a new batch
            // begins on records 1, 1+size and so on, at every commit level.
            _batchModulusOffset = 1;

            // Lists parents before their children, depth-first: a top record A with children B
            // (which has child C) and D gives A, B, C, D.
            List<string> transactionExportSequence = GenerateTransactionExportSequence( _tfmDef.TopRecordDefinition );
            
            _hasCommitableTran = !String.IsNullOrEmpty( _commitToTran );

            if ( _hasCommitableTran )
            {
                _writeCache = new WriteRecordCache( _tfmDef, transactionExportSequence, _commitToTran );
            }

            if ( _tfmDef.Options.HasProperty( GlobalResources.XML_ATTR_WRITER_FILE_NO_TRAN ) )
            {
                // Without this option the flag stays false, so ProcessIterator returns on an empty
                // input without beginning a writer transaction.
                _createFileNoTran = _tfmDef.Options.GetProperty<bool>( GlobalResources.XML_ATTR_WRITER_FILE_NO_TRAN );
            }

            if ( _tfmDef.Options.HasProperty( "batchsize" ) )
            {
                _batchSize = _tfmDef.Options.GetProperty<int>( "batchsize" );
            }

            _writer = writer;

            // Writers that also implement IHierarchichalDataIterator follow the iterator's
            // MoveChild and MoveParent calls in PerformTransform.
            _isHierarchical = _writer is IHierarchichalDataIterator;

            // The cache passed here is null unless a commit option was set.
            _writer.InitClass( _tfmDef, adapter, transactionExportSequence, _writeCache, _auditController );

        }


        /// <summary>
        /// Runs synchronously, so the returned task is already complete.
        /// </summary>
        public System.Threading.Tasks.Task ProcessAsync(CancellationToken cancellationToken)
        {
            ProcessInternal(cancellationToken);
            return System.Threading.Tasks.Task.CompletedTask;
        }

        public void Process()
        {
            ProcessInternal(CancellationToken.None);

        }

        private CancellationToken _cancellationToken;

        private void ProcessInternal(CancellationToken cancellationToken)
        {
            _cancellationToken = cancellationToken;

            // Without batching, the iterator built at construction is written in one pass;
            // otherwise a selector pages through the top-level records. The batched path has no
            // empty-input check and no outer BeginTransaction and Commit pair, so its commits come
            // only from CommitTransaction.
            if ( _batchSize == 0 )
            {
                ProcessIterator( _iterator );
            }
            else
            {
                var selector = CreateTransactionSelector( _transactionFactory );
                try
                {
                    PerformTransformTransactionSelector( selector );
                }
                finally
                {
                    // The writer is disposed even when paging throws.
                    if ( _writer is IDisposable disposable )
                    {
                        disposable.Dispose();
                    }

                    _writer = null;
                }
            }
        }
        private void ProcessIterator( TransactionIterator iterator ) 
        {
            try
            {
                _iterator = iterator;

                // An empty input is skipped unless the file-without-transactions option is set;
                // the finally block still disposes the writer.
                if ( !_createFileNoTran && _iterator.Count == 0 )
                {
                    return;
                }

                Transaction writeTransaction = null;

                // With no commit record id, one writer transaction covers the whole run. The first
                // record is peeked so it can be passed to Commit, and it stays null on an empty
                // input.
                if (String.IsNullOrEmpty(_commitToTran))
                {
                    _writer.BeginTransaction();
                    if (!_iterator.EOF)
                    {
                        _iterator.MoveFirst();
                        _iterator.Read();
                        writeTransaction = _iterator.Item();
                        _iterator.MoveFirst(); // need to move back to first record before performing transform.
                    }
                }

                PerformTransform();

                if (String.IsNullOrEmpty(_commitToTran))
                {
                    _writer.Commit(writeTransaction, null);
                }
            }
            finally
            {
                if ( _writer is IDisposable disposable )
                {
                    disposable.Dispose();
                }

                _writer = null;
            }
        }

        /// <summary>
        /// Makes one pass per page and stops at the first empty page; NextPage only runs after a
        /// non-empty page has been written.
        /// </summary>
        private void PerformTransformTransactionSelector( TransactionSelector selector )
        {
            var eof = false;
            selector.Open();
            do
            {
                _iterator = selector.Iterator;
                eof = _iterator.Count == 0;
                if ( !eof )
                {
                    PerformTransform();
                    selector.NextPage();
                }
            } while ( !eof );
        }

        /// <summary>
        /// Writes every record at the iterator's current level and recurses into child levels, so
        /// recordCnt and currentRecId belong to one level under one parent. A child level's count
        /// restarts at zero for each parent record. currentRecId is the transaction id of the first
        /// record at this level, and it decides both whether this is the commit level and whether
        /// errors are absorbed here.
        /// </summary>
        private void PerformTransform()
        {
            bool firstRecord = true;
            string currentRecId = String.Empty;
            bool hasDescendents = false;
            int recordCnt = 0;
            Transaction transactionToWrite = null;
            try
            {
                while ( _iterator.Read() )
                {
                    _cancellationToken.ThrowIfCancellationRequested(); // input refined throw here if excellation requested.

                    recordCnt++;
                    transactionToWrite = _iterator.Item();

                    ActionTryCatch( transactionToWrite, () =>
                    {
                        _auditController.OnProcess( _transformId, transactionToWrite );
                        if ( firstRecord )
                        {
                            currentRecId = transactionToWrite.TransactionId;
                            firstRecord = false;
                            hasDescendents = transactionToWrite.Definition.ChildrenRecords.Count > 0;
                        }
                        else if ( _hasCommitableTran && ShouldProcess( currentRecId, recordCnt ) )
                        {
                            // At the commit level, cached records are flushed before every new
                            // writer transaction except the first.
                            _writer.WriteCachedRecords();
                        }

                        // At the commit level this is true for every record when batchSize is 0;
                        // with a batchsize of 100 it is true for records 1, 101, 201 and so on.
                        if ( ShouldProcess( currentRecId, recordCnt ) )
                        {
                            _writer.BeginTransaction();
                        }

                        _writer.WriteRecord( transactionToWrite );

                        if ( hasDescendents )
                        {
                            foreach ( var child in transactionToWrite.Definition.ChildrenRecords )
                            {
                                if ( _iterator.HasChild( child.RecordId ) ) // check for generation commit tran match index must not be applied against child declaration... kludge in PerformTransform and genertation commit tran match. 
                                {
                                    _iterator.MoveChild( child.RecordId );
                                    if ( _isHierarchical )
                                        (_writer as IHierarchichalDataIterator).MoveChild( child.RecordId );

                                    _iterator.MoveFirst(); // make sure descending parents start at the beginning

                                    // The recursive call's finally block moves the iterator, and
                                    // any hierarchical writer, back to this level, which pairs
                                    // with the MoveChild calls above.
                                    PerformTransform();
                                }
                            }
                        }

                        // Commits per record; CommitTransaction uses recordCnt to decide whether
                        // this record closes a batch.
                        CommitTransaction( currentRecId, transactionToWrite, recordCnt, false, _iterator.State );
                    } );
                }

                // After the loop, one more commit closes a partial final batch. With no records,
                // transactionToWrite is null and nothing is committed.
                ActionTryCatch( transactionToWrite, () => CommitTransaction( currentRecId, transactionToWrite, recordCnt, true, _iterator.State ) );
            }
            finally
            {
                // In a child call this undoes the caller's MoveChild, even when an exception
                // escapes.
                if ( _iterator.HasParent() )
                {
                    _iterator.MoveParent();
                    if ( _isHierarchical )
                        (_writer as IHierarchichalDataIterator).MoveParent();
                }
            }

            // Errors are absorbed only at the level whose first record is the top-level record.
            // Deeper levels rethrow, so the error reaches the enclosing top-level handler and is
            // logged against that top-level transaction. An exception from OnProcess on a level's
            // first record comes before currentRecId is set, so it is rethrown whatever the error
            // action is.
            void ActionTryCatch( Transaction transaction, Action action )
            {
                try
                {
                    action.Invoke();
                }
                catch ( Exception ex )
                {
                    if ( _topLevelRecordId == currentRecId )
                    {
                        // Abort rethrows and ends the whole write; the default case swallows the
                        // error without logging it.
                        switch ( _errAction )
                        {
                            case eTransformErrorAction.eTransformErrorActionAbort: throw;
                            case eTransformErrorAction.eTransformErrorActionContinue:
                            // A rejected record is logged as well, exactly like Continue.
                            case eTransformErrorAction.eTransformErrorActionRejectRecord:
                                LogException( transaction, ex );
                                break;
                            default:
                                break;
                        }

                    }
                    else
                    {
                        throw;
                    }
                }
            }
        }

        /// <summary>
        /// Commits only at the commit record level and only with a non-null record. Without
        /// batching, every record commits and the final call does nothing. With a batchsize of 100
        /// and 250 records, commits fall on records 100 and 200, and the final call commits at 250
        /// because 250 % 100 is not 0. With exactly 200 records, the final call is skipped.
        /// </summary>
        private void CommitTransaction( string currentRecId, Transaction transactionToWrite, int recordCnt, bool islastRecord, TransactionIterator.IteratorState state )
        {
            try
            {
                if ( (transactionToWrite != null) 
                    && 	
                    ( ( _batchSize == 0 && !islastRecord ) || ( _batchSize != 0 && ( ( !islastRecord && recordCnt % _batchSize == 0 ) || ( islastRecord && recordCnt % _batchSize != 0 ) ) ) )
                    && 
                    ( currentRecId == _commitToTran ) 
                   )
                {
                    // In batched runs, writers that implement IStateWriter receive the iterator
                    // state; other writers get the plain Commit.
                    if ( _batchSize > 0 && _writer is IStateWriter stateWriter )
                    {
                        stateWriter.Commit(transactionToWrite, state, _configurationServices);
                    }
                    else
                    {
                        _writer.Commit( transactionToWrite, _configurationServices );
                    }

                }
            }
            catch ( Exception ex )
            {
                // Unlike ActionTryCatch, this applies the error action to commit errors at any
                // level.
                switch ( _errAction )
                {
                    case eTransformErrorAction.eTransformErrorActionAbort: throw;
                    case eTransformErrorAction.eTransformErrorActionContinue:
                    case eTransformErrorAction.eTransformErrorActionRejectRecord:
                        LogException( transactionToWrite, ex );
                        break;
                    default:
                        break;
                }
            }
        }
        /// <summary>
        /// Decides when a new writer transaction starts: only at the commit record level, and with
        /// batching only when recordCnt minus the offset is a multiple of the batch size. For
        /// example, recordCnt 101 with size 100 gives 100 % 100 = 0.
        /// </summary>
        private bool ShouldProcess( string currentRecId, int recordCnt )
        {
            return (currentRecId == _commitToTran )
                &&
                ( _batchSize == 0 || 
                ( _batchSize != 0 && (((recordCnt-_batchModulusOffset) % _batchSize) == 0 ) ) 
                );
        }
        /// <summary>
        /// Reports a single error entry that holds the exception message and the name of the
        /// exception type.
        /// </summary>
        private void LogException( Transaction transactionToWrite, Exception ex )
        {
            var errEntry = new ErrorEntry() { ErrorReason = ex.Message, ResultCode = ex.GetType().Name };
            _auditController.OnError( _transformId, new List<ErrorEntry> { errEntry }, transactionToWrite );
        }

        private List<string> GenerateTransactionExportSequence( TransformRecordDefinition recDef )
        {
            List<string> recIds = new List<string>();

            recIds.Add( recDef.RecordId );
            foreach ( TransformRecordDefinition childRecDef in recDef.ChildrenRecords )
            {
                recIds.AddRange( GenerateTransactionExportSequence( childRecDef ) );
            }

            return recIds;
        }


        private IOutputWriter CreateWriter()
        {
            eOutputWriterType writerType = _tfmDef.Options.GetProperty<eOutputWriterType>( GlobalResources.XML_ATTR_WRITER_TYPE_OPT );

            // A writer type that is not listed here ends in NotSupportedException.
            switch ( writerType )
            {
                case eOutputWriterType.eCSVWriter:
                    return new CSVWriter();
                case eOutputWriterType.eFixedLengthWriter:
                    return new FixedWidthWriter();
                case eOutputWriterType.eFormURLWriter:
                    return new FormURLEncodedWriter();
                case eOutputWriterType.eXMLWriter:
                    return new XmlWriter();
                case eOutputWriterType.eJSONWriter:
                    return new JSONWriter();
                case eOutputWriterType.eDBWriter:
                    return new IOControllers.DBIOControllerAdapter( _tfmDef, _tfmDef.IOController.Options, _auditController, _managedDatabaseConnectionFactory );
                case eOutputWriterType.eXLWriter:
                    return new ExcelWriter<Pelrobex.Connectors.Excel.ExcelConnector>();
                case eOutputWriterType.eRedirectWriter:
                    return new RedirectWriter();
                default:
                    throw new NotSupportedException( String.Format( TransformRsrc.WRITE_TFM_WRITE_TYPE_NOT_SUPPORTED, writerType ) );
            }
        }

        private TransactionSelector CreateTransactionSelector( TransactionFactory tranFactory )
        {
            // Selects every top-level record and returns them in pages of batchsize records; the
            // cast on null picks the constructor overload that takes an access map dictionary.
            var batchselector = new TransactionSelector( tranFactory.Data, _tfmDef, (Dictionary<string, Dictionary<int, TransactionFactory.AccessMapStrategy>>)null, _configurationServices)
            {
                ReturnTransaction = _topLevelRecordId,
                PageSize = _batchSize
            };
            batchselector.AddSearch( _topLevelRecordId, "*" );

            return batchselector;
        }
    }
}
