using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Pelrobex.Connectors;
using Pelrobex.Data.Transform.IOC;
using Pelrobex.JobDefinition;
using Pelrobex.Resources;
using Pelrobex.Utils.Collections;
using Pelrobex.Utils.Services;

namespace Pelrobex.Data.Transform
{
    /// <summary>
    /// Base of the read strategies: a strategy walks the reader and turns each line it reads into a
    /// transaction; the transactions are queued and inserted into the transform's data, in the
    /// order they were read, by a second thread.
    /// </summary>
    internal abstract class ReadStrategy
    {
        /// <summary>
        /// In test (preview) mode reading stops when this many records have been read.
        /// </summary>
        protected const int MAX_PREVIEW_RECORD_COUNT = 100;

        private const int INSERT_QUEUE_SIZE = 1000;

        #region Class member variables

        protected CancellationToken _cancellationToken;
        protected Transaction _currentIncomingTransaction;
        protected int _intRecordsRead;
        protected readonly string _tfmId;

        private readonly Dictionary<string, RecordAccess> _recordAccess = new Dictionary<string, RecordAccess>();
        private Dictionary<string, object> _controllerValues = new Dictionary<string, object>();
        private Dictionary<string, TransformRecordDefinition> _recordsByOnChangeValue;

        private class RecordAccess
        {
            public string[] FieldIds { get; set; }
            public int AccessId { get; set; }
        }

        #endregion Class member variables

        #region Class properties

        /// <summary>
        /// Set once a connector's licence is found missing or expired; reading then stops after a
        /// few records.
        /// </summary>
        public static bool ExpiredLicense { get; set; }

        protected IBaseReader Reader { get; set; }

        protected IOControllerAdapter IOController { get; }

        protected TransformDefinition ParentTransformDefinition { get; }

        protected TransformDefinition TransformDefinition { get; }

        protected TransactionFactory TransactionFactory { get; }

        protected ITransformAuditController AuditController { get; }

        protected bool TestMode { get; }

        protected ILicenseService LicenseService { get; }

        protected ConfigurationServices ConfigurationServices { get; }

        /// <summary>
        /// False: the reader is open when the strategy is built, and Read moves it through each of
        /// the controller's sources before handing it to ReadData. True: ReadData creates or moves
        /// the reader itself.
        /// </summary>
        protected virtual bool DeferRead
        {
            get { return false; }
        }

        /// <summary>
        /// The fields the controller supplies for each source (a file name, an e-mail header...).
        /// </summary>
        protected virtual List<string> ControllerFields
        {
            get { return IOController == null ? new List<string>() : IOController.ControllerFields; }
        }

        #endregion Class properties

        #region Class constructor

        protected ReadStrategy(TransformDefinition parentTransformDefinition, TransactionFactory tranFactory, IBaseReader reader, IOControllerAdapter ioAdapter,
            ITransformAuditController auditController, bool testMode, ILicenseService licenseService, ConfigurationServices configurationServices)
        {
            ParentTransformDefinition = parentTransformDefinition;
            TransactionFactory = tranFactory;
            TransformDefinition = tranFactory.TransformDefinition;
            Reader = reader;
            IOController = ioAdapter;
            AuditController = auditController;
            TestMode = testMode;
            LicenseService = licenseService;
            ConfigurationServices = configurationServices;
            _tfmId = TransformDefinition.TransformId;
        }

        #endregion Class constructor

        #region Class methods

        /// <summary>
        /// Reads all the data into the transform's transaction factory.
        /// </summary>
        public void Read(CancellationToken cancellationToken)
        {
            _cancellationToken = cancellationToken;
            var transactionQueue = new BlockingQueue<InsertContext>(INSERT_QUEUE_SIZE);
            var inserter = Task.Factory.StartNew(() => InsertTransactions(transactionQueue), TaskCreationOptions.LongRunning);

            try
            {
                // The controller lists its sources (files, rows, requests) afresh for this read.
                IOController?.ResetController(null);
                if (DeferRead)
                {
                    ReadData(transactionQueue);
                }
                else
                {
                    do
                    {
                        _cancellationToken.ThrowIfCancellationRequested();
                        Reader.MoveNextSource();
                        ReadControllerFields();
                        RunReadCountRecords(() => ReadData(transactionQueue));
                    } while (IOController != null && !IOController.EOF && !ReadLimitReached);
                }
            }
            catch (Exception e) when (!(e is OperationCanceledException) && !(e is ReaderReadException))
            {
                throw new ReaderReadException(string.Format(TransformRsrc.READ_ERROR_WHILST_READING, e.Message), e);
            }
            finally
            {
                // A null entry tells the inserter that reading has ended.
                transactionQueue.Enqueue(null);
                try
                {
                    inserter.Wait();
                }
                catch (AggregateException ae)
                {
                    throw ae.InnerException;
                }
            }
        }

        /// <summary>
        /// Reads the data of the current source(s), queueing a transaction per record read.
        /// </summary>
        protected abstract void ReadData(BlockingQueue<InsertContext> transactionQueue);

        /// <summary>
        /// Inserts one queued transaction; runs on the inserter thread, in read order.
        /// </summary>
        protected virtual void InsertTransaction(InsertContext insertContext)
        {
            TransactionFactory.InsertTransaction(insertContext.Context, insertContext.Transaction);
        }

        private void InsertTransactions(BlockingQueue<InsertContext> transactionQueue)
        {
            Exception failure = null;
            InsertContext insertContext;
            while ((insertContext = transactionQueue.Dequeue()) != null)
            {
                // After a failure the queue is still drained, so that the reader never waits on a
                // full queue.
                if (failure != null) continue;
                try
                {
                    lock (TransactionFactory.Data)
                    {
                        InsertTransaction(insertContext);
                    }
                }
                catch (Exception e)
                {
                    failure = e;
                }
            }
            if (failure != null)
            {
                throw new ReaderInsertException(string.Format(TransformRsrc.READ_ERROR_WHILST_INSERTING, failure.Message), failure);
            }
        }

        /// <summary>
        /// True once the licence or preview limit on the number of records has been reached.
        /// </summary>
        protected bool ReadLimitReached
        {
            get { return (ExpiredLicense && _intRecordsRead > 15) || (TestMode && _intRecordsRead >= MAX_PREVIEW_RECORD_COUNT); }
        }

        /// <summary>
        /// Runs a read and traces how many records it read.
        /// </summary>
        protected void RunReadCountRecords(Action read)
        {
            int readBefore = _intRecordsRead;
            read();
            AuditController.WriteTrace(_tfmId, Pelrobex.Log.TraceType.PlainText, Pelrobex.Log.TraceLevel.Trace,
                "RecordsRead", (_intRecordsRead - readBefore).ToString());
        }

        /// <summary>
        /// Takes the controller's field values for the current source; they are copied into the
        /// fields of the same name in every record read from it.
        /// </summary>
        protected void ReadControllerFields()
        {
            var controllerFields = ControllerFields;
            var values = new Dictionary<string, object>();
            if (controllerFields != null && controllerFields.Count > 0)
            {
                var controllerValues = GetControllerValues(controllerFields);
                for (int i = 0; i < controllerFields.Count; i++)
                {
                    values[controllerFields[i]] = controllerValues[i];
                }
            }
            _controllerValues = values;
        }

        /// <summary>
        /// As ReadControllerFields, for a stepped record; with merge, the values of the parent
        /// sources that this source does not supply are kept.
        /// </summary>
        protected void ReadControllerFields(string recordId, bool merge)
        {
            var previous = _controllerValues;
            ReadControllerFields();
            if (merge)
            {
                foreach (var kvp in previous.Where(kvp => !_controllerValues.ContainsKey(kvp.Key)))
                {
                    _controllerValues[kvp.Key] = kvp.Value;
                }
            }
        }

        protected virtual object[] GetControllerValues(List<string> controllerFields)
        {
            return controllerFields.Select(fld => (object)IOController.GetField(fld)).ToArray();
        }

        /// <summary>
        /// Builds a transaction of the record definition from the reader's current line.
        /// </summary>
        protected Transaction LineIntoTransaction(TransformRecordDefinition recDef)
        {
            lock (TransactionFactory.Data)
            {
                RecordAccess access;
                if (!_recordAccess.TryGetValue(recDef.RecordId, out access))
                {
                    var fieldIds = recDef.FieldIds();
                    access = new RecordAccess
                    {
                        FieldIds = fieldIds.ToArray(),
                        AccessId = TransactionFactory.CreateAccessStrategy(recDef.RecordId, fieldIds)
                    };
                    _recordAccess.Add(recDef.RecordId, access);
                }

                var values = new object[access.FieldIds.Length];
                Reader.GetValues(recDef, access.FieldIds, values);
                for (int i = 0; i < access.FieldIds.Length; i++)
                {
                    object controllerValue;
                    if (_controllerValues.TryGetValue(access.FieldIds[i], out controllerValue))
                    {
                        values[i] = controllerValue;
                    }
                }

                var transaction = TransactionFactory.CreateNewTransaction(recDef);
                transaction.BulkSetFieldValue(access.AccessId, values, true);
                return transaction;
            }
        }

        /// <summary>
        /// The record definition of the reader's current line: the record whose on-change field
        /// holds the value read at the on-change position (option, 1-based). With no on-change
        /// position set, every line is of the top record.
        /// </summary>
        protected TransformRecordDefinition RecordDefinitionOfLine()
        {
            int onChangePosition;
            if (!int.TryParse(TransformDefinition.Options.GetProperty(GlobalResources.XML_ATTR_CSV_READ_TRANHDR_ONCHANGEPOS), out onChangePosition) || onChangePosition < 1)
            {
                return TransformDefinition.TopRecordDefinition;
            }

            if (_recordsByOnChangeValue == null)
            {
                var records = new Dictionary<string, TransformRecordDefinition>();
                foreach (TransformRecordDefinition recDef in TransformDefinition)
                {
                    var onChangeField = recDef.FieldById(onChangePosition - 1);
                    if (onChangeField == null || !onChangeField.HasAttribute(GlobalResources.XML_ATTR_HEIRARCHY_FLD_ONCHANGE))
                    {
                        throw new InvalidTransformSetupException(string.Format(TransformRsrc.HEIR_STRATEGY_UNDEFINED_ONCHANGE_VALUE, recDef.RecordId));
                    }
                    var onChangeValue = onChangeField.AttributeByName(GlobalResources.XML_ATTR_HEIRARCHY_FLD_ONCHANGE);
                    if (records.ContainsKey(onChangeValue))
                    {
                        throw new DuplicateRecordTypeIdentifierException(string.Format(TransformRsrc.HIER_STRATEGY_DUP_ONCHANGE, onChangeValue));
                    }
                    records.Add(onChangeValue, recDef);
                }
                _recordsByOnChangeValue = records;
            }

            var value = Convert.ToString(Reader.FieldByPosition(onChangePosition)) ?? string.Empty;
            TransformRecordDefinition lineRecDef;
            if (!_recordsByOnChangeValue.TryGetValue(value, out lineRecDef))
            {
                throw new InvalidTransformSetupException(string.Format(TransformRsrc.HEIR_STRATEGY_ONCHANGE_INVALID, value));
            }
            return lineRecDef;
        }

        #endregion Class methods
    }
}
