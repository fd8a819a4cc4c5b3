/*
 * Reads hierarchical source data and turns each record read into a transaction queued for
 * insertion. It also swaps in a freshly built reader (stepping) for any record whose definition
 * carries the adapter's steppable attribute. ReadData starts IterateHeirarchicalData, which picks
 * a path by whether the IO controller defers EOF to the reader; both paths end in the recursive
 * reader loop that enqueues a record before visiting its children. A stack of StateObject frames
 * saves the reader, adapter state and parent transaction. MoveChild or StepReader pushes a frame
 * and MoveParent or PopReader pops it, so each successful move down must be paired with one move
 * back up. Reader load failures are logged or rethrown according to the audit error action.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Pelrobex.Connectors;
using Pelrobex.JobDefinition;
using Pelrobex.Resources;
using Pelrobex.Utils.Collections;
using Pelrobex.Log.Model;
using Pelrobex.Data.Transform.IOC;
using Pelrobex.Utils.Services;

namespace Pelrobex.Data.Transform
{
    internal class ReadStrategySteppedController : ReadStrategy
    {
        #region class StateObject
        /// <summary>
        /// One saved frame of reading context; IsStepped tells MoveParent whether to restore a
        /// swapped reader through PopReader or just call Reader.MoveParent on the same reader.
        /// </summary>
        protected class StateObject
        {
            public Transaction ParentTransaction { get; set; }
            public IBaseReader Reader { get; set; }
            public Object ControllerState { get; set; }
            public bool IsStepped { get; set; }
        }
        #endregion class StateObject

        #region Class member variables

        /// <summary>
        /// Holds the enclosing frames; its depth grows by one for each child level entered and
        /// shrinks as MoveParent or PopReader returns.
        /// </summary>
        protected Stack<StateObject> _steppedControllerParentContext;
        protected StateObject _currentStateObject;

        protected ISteppableConnectorAdapter _steppableAdapter;

        protected readonly Type _readerType;

        private readonly IReaderFactory _readerFactory;

        #endregion Class member variables

        #region Class properties

        protected override bool DeferRead
        {
            get
            {
                return true;
            }
        }

        #endregion Class properties

        #region Class constructor

        public ReadStrategySteppedController(TransformDefinition parentTransformDefinition, TransactionFactory tranFactory,
                                             IBaseReader reader, ISteppableConnectorAdapter steppableAdapter, ITransformAuditController auditController,
                                             Boolean testMode, Type readerType, IReaderFactory readerFactory, ILicenseService licenseService, 
                                             Pelrobex.Utils.Services.ConfigurationServices configurationServices)
            : base(parentTransformDefinition, tranFactory, reader, steppableAdapter as IOControllerAdapter, auditController, testMode, licenseService, configurationServices)
        {
            // Starts empty; frames are pushed only when a child move or step succeeds.
            _steppedControllerParentContext = new Stack<StateObject>();
            _steppableAdapter = steppableAdapter;
            _readerType = readerType;
            _readerFactory = readerFactory;
        }

        #endregion Class constructor

        #region Class methods

        protected override void ReadData(BlockingQueue<InsertContext> transactionQueue)
        {
            IterateHeirarchicalData(transactionQueue);
        }

        /// <summary>
        /// The whole reading process initated here for recursive style readers
        /// </summary>
        /// <param name="transactionQueue"></param>
        protected virtual void IterateHeirarchicalData(BlockingQueue<InsertContext> transactionQueue)
        {
            // Root frame holds the top reader with no parent transaction, so restoring it through
            // PopReader skips re-applying a transaction read context.
            _currentStateObject = new StateObject
            {
                Reader = this.Reader
            };

            if (IOController.DeferEOFToReader)
            {
                IterateDataWithDeferrableIOController(transactionQueue);
            }
            else 
            {
                IterateDataWithNonDeferrableIOController(transactionQueue);
            }
        }


        protected virtual void IterateDataWithNonDeferrableIOController(BlockingQueue<InsertContext> transactionQueue)
        {
            var topRecDef = TransformDefinition.TopRecordDefinition;
            var recordId = topRecDef.RecordId;

            if (CanStep(recordId))
            {
                // All entry values are gathered from the reader until the controller reports EOF
                // before any entry is loaded or read.
                var entryValues = new List<string>();
                while (!IOController.EOF)
                {
                    _cancellationToken.ThrowIfCancellationRequested();
                    entryValues.AddRange((Reader as ISteppableReader).GetEntryValueList());
                }

                foreach (var entryValue in entryValues)
                {
                    SetReadContext(recordId, entryValue);
                    // A null parent transaction means a load failure here goes to the audit log
                    // rather than to a transaction's error list.
                    LoadController(recordId, null);
                    var keepGoing = true;

                    // Need to iterate sections of singular data here so non-deferrable readers also function correctly
                    do
                    {
                        // Repeats until the stepped pass reports controller EOF, so every source
                        // behind this entry is read.
                        keepGoing = IterateSingleSteppedControllerData(transactionQueue, topRecDef);
                    } while (keepGoing);
                }
            }
            else
            {
                // Without stepping, each pass advances the existing reader to its next source and
                // reads it until the controller is at EOF.
                while (!IOController.EOF)
                {
                    _cancellationToken.ThrowIfCancellationRequested();
                    IterateSingleControllerData(transactionQueue, topRecDef);
                }

            }
        }

        private void IterateDataWithDeferrableIOController(BlockingQueue<InsertContext> transactionQueue)
        {
            var topRecDef = TransformDefinition.TopRecordDefinition;
            var recordId = topRecDef.RecordId;

            if (CanStep(recordId))
            {
                var entryValues = new List<string>();
                // Values are requested repeatedly until a call adds nothing; e.g. a first call
                // adding 3 moves the count from 0 to 3, and a second call adding 0 leaves it at 3
                // and ends the loop.
                var previousValuesCount = 0;

                //eg. we recieved {EFS-Out-2017_09_26-05_30_18} in the last call in the IOControllerAdapter
                //Now we need to iterate over one Path at a time, but iternate over
                //the deferred EOF one after;   c:/temp/tmpXXX.zip.MCS.CD1.12.....999{tmpZipDirTrans1} , c:/temp/tmpYYY.zip.MCS.CD1.12.....999{tmpZipDirTrans2} , C:/path/abc.zip.MovedAndFilled
                while (true)
                {
                    entryValues.AddRange((Reader as ISteppableReader).GetEntryValueList());
                    if (previousValuesCount == entryValues.Count) break; //We do not increase our guess list if the parent is deferred
                    previousValuesCount = entryValues.Count;
                }

                foreach (var entryValue in entryValues)
                {
                    SetReadContext(recordId, entryValue);
                    LoadController(recordId, null);

                    // case FTP with list: Let us evaluate our inner reader after we have loaded and check its conditions BUT do not reset it
                    RunReadCountRecords(
                        () =>
                        {
                            // One stepped pass per entry; its continue flag is not looped on,
                            // unlike the non-deferrable path.
                            IterateSingleSteppedControllerData(transactionQueue, topRecDef);
                        }
                    );
                }
            }
            else
            {
                //for instance doing an EFS transfer with normal source and target definitions
                //eg. C:/path/abc.zip.MovedAndFilled
                IOController.ResetController(_currentIncomingTransaction);
                // Resets the controller with the current incoming transaction, then runs a single
                // read pass over the existing reader.
                RunReadCountRecords(
                     () =>
                     {
                         IterateSingleControllerData(transactionQueue, topRecDef);
                     }
                );

            }
        }
        /// <summary>
        /// Loads the next entry value file in a specified stepped record
        /// </summary>
        /// <param name="recordDef"></param>
        /// <returns>true if there is something to read</returns>
        private bool IterateSingleSteppedControllerData(BlockingQueue<InsertContext> transactionQueue, TransformRecordDefinition recordDef)
        {
            // Reads every record of the current source first; then, if the controller is not at
            // EOF, advances to the next source for this record and refreshes the controller
            // fields, returning true so the caller reads again.
            IterateHeirarchicalData(transactionQueue, recordDef, TransactionFactory.DataContext);

            if (!IOController.EOF)
            {
                (Reader as ISteppableReader).MoveNextSource(recordDef.RecordId);
                ReadControllerFields(recordDef.RecordId, true);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Loads the next source and reads its data
        /// </summary>
        /// <param name="topRecDef"></param>
        protected void IterateSingleControllerData(BlockingQueue<InsertContext> transactionQueue, TransformRecordDefinition topRecDef)
        {
            // Order matters: the source must be advanced before the control fields are refreshed,
            // and both before records are read.
            Reader.MoveNextSource();
            ReadControllerFields();  // Updates control fields with context for the new source 
            IterateHeirarchicalData(transactionQueue, topRecDef, TransactionFactory.DataContext);
        }

        /// <summary>
        /// Stepped records get a new reader through StepReader; otherwise the same reader moves to
        /// the child, and only on success is a non-stepped frame pushed, matching the caller's rule
        /// of calling MoveParent only after a true result.
        /// </summary>
        protected virtual bool MoveChild(string recordId, Transaction parentTransaction)
        {
            if (CanStep(recordId))
            {
                return StepReader(recordId, parentTransaction);
            }
            else
            {
                var rc = Reader.MoveChild(recordId);
                if (rc)
                {
                    _steppedControllerParentContext.Push(_currentStateObject);
                    _currentStateObject = new StateObject
                    {
                        IsStepped = false
                    };
                }

                return rc;
            }
        }

        /// <summary>
        /// Pairs with MoveChild: a stepped frame is undone by restoring the saved reader and state,
        /// a plain frame by moving the shared reader up and popping its frame.
        /// </summary>
        protected virtual bool MoveParent()
        {
            if (_currentStateObject.IsStepped)
            {
                PopReader();
                return true;
            }
            else
            {
                var rc = Reader.MoveParent();
                _currentStateObject = _steppedControllerParentContext.Pop();
                return rc;
            }
        }

        protected virtual IBaseReader CreateReader()
        {
            try
            {
                // On failure the exception is wrapped with the reader type name derived from the
                // definition's TransformSubType.
                return _readerFactory.Get(TransformDefinition, _steppableAdapter as SteppableIOController, TestMode);
            }
            catch (Exception ex)
            {
                var readerType = ResourceEnumConverter
                    .ConvertToString((eInputReaderType)TransformDefinition.TransformSubType);

                throw new ReadStrategyCustomReadException(string.Format(TransformRsrc.STEPPED_READ_STEP_CTOR_EXCEPTION, readerType, ex.Message), ex);
            }
        }

        //! Wrapper to set step-name as a replaceable, so that a file control can access using {controller.entry}
        protected virtual void SetReadContext(string recordId, string entryValue)
        {
            // Publishes the entry value as a single custom replacement under ENTRY_NODE_FLD_ID, so
            // control fields can substitute it.
            var replacements = new List<TransformTaskFieldReplacement>();
            replacements.Add(new TransformTaskFieldReplacement()
            {
                IsCustomReplacement = true,
                FieldId = SteppableIOController.ENTRY_NODE_FLD_ID,
                Value = entryValue
            });
            _steppableAdapter.SetReadContext(recordId, replacements);
        }

        /// <summary>
        /// Wrapper to set database controlled substition of task data
        /// </summary>
        /// <param name="recordId">Controller record id</param>
        /// 
        /// <param name="parentTransaction">Transaction in effect at the time</param>
        ///

        protected virtual void SetReadContext(string recordId, Transaction parentTransaction)
        {
            // Blocks, spinning, until the parent transaction stops reporting IsOrphan; the loop
            // has no timeout or cancellation check.
            while (parentTransaction.IsOrphan)
            {
                Thread.SpinWait(1000); // Concurrency error, something is incorrect with logic here, need to review stepping controls with same records
            }

            _steppableAdapter.SetReadContext(recordId, parentTransaction);
        }

        protected void IterateHeirarchicalData(BlockingQueue<InsertContext> transactionQueue, TransformRecordDefinition recDef, TransactionContext insertContext)
        {
            // The record counter is shared across recursion levels and sources; when a limit
            // trips, return leaves only this level, and enclosing levels stop again on their next
            // Read since the counter keeps rising.
            while (Reader.Read())
            {
                _cancellationToken.ThrowIfCancellationRequested();

                _intRecordsRead++;

                // With an expired license the sixteenth record read ends reading; in test mode
                // reading stops once the count reaches MAX_PREVIEW_RECORD_COUNT.
                if (ExpiredLicense && _intRecordsRead > 15) return;   //Return the license-messages and NOTHING else
                if (TestMode && _intRecordsRead >= MAX_PREVIEW_RECORD_COUNT) return;

                // The parent transaction is enqueued before its children are read, so parents
                // precede their children in the queue, and children use its Context as their
                // insert context.
                var transaction = LineIntoTransaction(recDef);

                // Queue it
                transactionQueue.Enqueue(new InsertContext()
                {
                    Context = insertContext,
                    Transaction = transaction
                });

                // Each child definition is tried in turn; a failed move skips that child without
                // popping any frame.
                foreach (var childDef in recDef.ChildrenRecords)
                {
                    if (MoveChild(childDef.RecordId, transaction))
                    {
                        IterateHeirarchicalData(transactionQueue, childDef, transaction.Context);
                        MoveParent();
                    }
                }
            }
        }

        /// <summary>
        /// Saves the current reader and adapter state into the current frame before pushing it, so
        /// PopReader can restore them exactly.
        /// </summary>
        private bool StepReader(string recordId, Transaction parentTransaction)
        {
            // Save existing state
            _currentStateObject.Reader = Reader;
            _currentStateObject.ControllerState = _steppableAdapter.State;
            _steppedControllerParentContext.Push(_currentStateObject);

            _currentStateObject = new StateObject
            {
                IsStepped = true,
                ParentTransaction = parentTransaction
            };

            SetReadContext(recordId, parentTransaction);

            // On a failed load the frame just pushed is popped again, leaving reader and stack as
            // before, and false makes the caller skip this child.
            if (!LoadController(recordId, parentTransaction))
            {
                PopReader();
                return false;
            }
            else
            {
                return true;
            }
        }

        protected virtual void PopReader()
        {
            // Restores the reader and adapter state saved for the enclosing level, then re-applies
            // that level's transaction read context using the transaction's TransactionId when one
            // was stored.
            _currentStateObject = _steppedControllerParentContext.Pop();
            Reader = _currentStateObject.Reader;

            _steppableAdapter.State = _currentStateObject.ControllerState;
            if (_currentStateObject.ParentTransaction != null)
            {
                _steppableAdapter.SetReadContext(_currentStateObject.ParentTransaction.TransactionId, _currentStateObject.ParentTransaction);
            }
        }

        /// <summary>
        /// Builds and positions the new reader before assigning it, so if any step throws, Reader
        /// and the current frame stay unchanged.
        /// </summary>
        protected virtual bool LoadController(string recordId, Transaction parentTransaction)
        {
            try
            {
                var _tmpReader = CreateReader();
                (_tmpReader as ISteppableReader).MoveNextSource(recordId);
                ReadControllerFields(recordId, true);
                Reader = _tmpReader;
                _currentStateObject.Reader = Reader;
                _currentStateObject.ControllerState = _steppableAdapter.State;
                return true;
            }
            catch (Exception ex)
            {
                var exc = new SteppableReaderException(string.Format(TransformRsrc.STEPPED_READ_STEP_EXCEPTION, recordId, ex.Message), ex);

                // Handle per session settings
                if (TransformDefinition.AuditDefinition.ErrorAction == eTransformErrorAction.eTransformErrorActionContinue || TransformDefinition.AuditDefinition.ErrorAction == eTransformErrorAction.eTransformErrorActionRejectRecord)
                {
                    LogError(exc, parentTransaction);
                    return false;
                }

                throw (exc);
            }
        }

        protected bool CanStep(string recordId)
        {
            // True only when the record definition carries the adapter's steppable attribute with
            // a non-empty value.
            return !(string.IsNullOrEmpty(GetSteppedControllerValue(recordId)));
        }

        protected void LogError(Exception ex, Transaction parentTransaction)
        {
            // Records the exception type name as the result code; with a parent transaction the
            // error is attached through OnError, otherwise it goes to the audit log.
            var reason = new ErrorEntry
            {
                ResultCode = ex.GetType().Name,
                ErrorReason = ex.Message
            };

            if (parentTransaction != null)
            {
                AuditController.OnError(_tfmId, new List<ErrorEntry>() { reason }, parentTransaction);
            }
            else
            {
                AuditController.WriteAuditLog(_tfmId, reason);
            }
        }

        private string GetSteppedControllerValue(string recordId)
        {
            // Looks up the record's attributes by record id and returns an empty string when the
            // steppable attribute is absent, which makes CanStep false.
            var attributes = TransformDefinition[recordId].Attributes;
            if (attributes.HasAttribute(_steppableAdapter.SteppableAttribute))
            {
                return attributes.AttributeByName(_steppableAdapter.SteppableAttribute);
            }

            return string.Empty;
        }

        #endregion Class methods
    }
}
