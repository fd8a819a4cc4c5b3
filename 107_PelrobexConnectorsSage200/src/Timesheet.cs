/*
 * Imports timesheet entries into Sage 200 as time records, one for each transaction read from the
 * iterator. Initialise stores the iterator, error action and API wrapper. CreateTransactions
 * checks that the first transaction is a Timesheet header, caches its field layout and the
 * timesheet configuration, and then calls CreateEntry for every transaction. CreateEntry resolves
 * the person, project and project item, fills in date, hours and rates, picks a status from the
 * cached configuration, saves the record and writes its URN and record number back to the
 * transaction. Disposing the importer also disposes the wrapper it was given.
 */
using System;
using Pelrobex.Data.Transform;
using Pelrobex.Resources;
using Pelrobex.Utils;
using Sage.Accounting.Contracts.TimesheetsAndExpenses;
using Sage.Accounting.ProjectCosting;
using Sage.Accounting.TimesheetAndExpenses;
using Sage.Accounting.People;
using Sage.ObjectStore;
using Sage.Common.Exceptions;

namespace Pelrobex.Connectors.Sage200
{
    class Timesheet : ISage200Import, IDisposable
    {
        #region Members

        /// <summary>
        /// Property-only implementation of ITimesheet; every member is an automatic property with
        /// no logic and no defaults beyond the language's own.
        /// </summary>
        class TimesheetForCreate : ITimesheet
        {
            #region Properties

            public long? ChargeRateId
            {
                get;
                set;
            }

            public long? CostRateId
            {
                get;
                set;
            }

            public DateTime Date
            {
                get;
                set;
            }

            public decimal Hours
            {
                get;
                set;
            }

            public bool IsPosted
            {
                get;
                set;
            }

            public string Narrative
            {
                get;
                set;
            }

            public byte[] OpLock
            {
                get;
                set;
            }

            public long? PayRateId
            {
                get;
                set;
            }

            public long? ProjectItemId
            {
                get;
                set;
            }

            public string RejectReason
            {
                get;
                set;
            }

            public long? ResourceChargeRateId
            {
                get;
                set;
            }

            public long? ResourceCostRateId
            {
                get;
                set;
            }

            public long? ResourcePayRateId
            {
                get;
                set;
            }

            public TimeRecordStatusEnum Status
            {
                get;
                set;
            }

            public long? TimeRecordId
            {
                get;
                set;
            }

            public string NominalAccountReference
            {
                get;
                set;
            }

            public decimal? ChargeRateValue
            {
                get;
                set;
            }

            public decimal? CostRateValue
            {
                get;
                set;
            }

            public long? HumanResourceId
            {
                get;
                set;
            }
            #endregion //Properties
        }

        // create node constants
        private const string SAGE200_TIMECARD_HDR = "Timesheet";

        // field name constants between the xml and sage.
        private const string FIELD_USER_WORKS_NUMBER = "TimesheetUserWorksNumber";
        /// <summary>
        /// Optional company field; it is read with GetValueNullReturn, and a missing value is
        /// looked up as an empty string.
        /// </summary>
        private const string FIELD_USER_COMPANY = "TimesheetUserCompany";
        private const string FIELD_PROJECT_CODE = "ProjectCode";
        private const string FIELD_PROJECT_ITEM = "ProjectItem";
        private const string FIELD_TS_DATE = "Date";
        private const string FIELD_HOURS = "Hours";
        private const string FIELD_CHARGE_RATE = "ChargeRateCode";
        private const string FIELD_COST_RATE = "CostRateCode";
        /// <summary>
        /// Field that receives the saved record's number, written only when the first transaction
        /// carries this field.
        /// </summary>
        private const string FIELD_RECORD_NUMBER = "RecordNumberString";

        private Sage.Accounting.Application _application;
        private eTransformErrorAction _errAction;
        private TransactionIterator _iterator;
        /// <summary>
        /// Wrapper passed in through Initialise; Dispose disposes it, so the caller must not reuse
        /// it after this importer is disposed.
        /// </summary>
        private Sage200APIWrapper _sageWrap;

        // Timesheet users can't enter timecards on their own accord.
        // They rely on being able to get time using CRM or BPM.
        private bool _allowTimecardEntry;

        // Timesheets to be created are forced into a confirmed state when
        // Timesheet Authorisation is disabled.
        private bool _requireTimesheetAuthorisation;

        // Will determine whether we have any possibility of re-writing back
        // URN's and churning out timecards without having to force a status
        // change on the timesheet for consumption into external systems.
        private bool _projectIntegrated;
        /// <summary>
        /// Copied from the financials integration setting; together with _projectIntegrated it
        /// decides whether an entry that needs no authorisation goes straight to posted.
        /// </summary>
        private bool _timecardIntegrated;

        /// <summary>
        /// Set once from the first transaction's field layout and then applied to every
        /// transaction, so all transactions must share that layout.
        /// </summary>
        private bool _tranHasURNFld;
        private bool _tranHasRecordNumFld;

        /// <summary>
        /// Identifier passed to each audit call.
        /// </summary>
        private string _transformId;

        #endregion // Members

        #region ISage200Import

        /// <summary>
        /// Only stores its arguments and does not keep updateOperation. It must run before
        /// CreateTransactions, which relies on the iterator and wrapper set here.
        /// </summary>
        void ISage200Import.Initialise(
            string transformId, 
            TransactionIterator iterator,
            eERPUpdateOperation updateOperation, 
            eTransformErrorAction errorAction,
            Sage200APIWrapper wrapper)
        {
            _transformId = transformId;
            _iterator = iterator;
            _errAction = errorAction;
            _sageWrap = wrapper;
            _application = wrapper.Application;
        }

        bool ISage200Import.IsPrintJob
        {
            get
            {
                // Timesheet imports never print, so the caller starts no report queue for them.
                return false;
            }
        }

        /// <summary>
        /// Throws before any entry is created when the first transaction is not a Timesheet header.
        /// When the iterator is already at EOF, the configuration is never read and every cached
        /// flag stays false.
        /// </summary>
        void ISage200Import.CreateTransactions()
        {
            string tranID = string.Empty;
            int count = 0;

            // try and read the first transaction, fail here if it's
            // not a match to the create node which means the transform
            // definition is probably faulty.
            if (!_iterator.EOF)
            {
                // Rewinds to the first transaction so that its id and field layout can be checked
                // before the read loop starts.
                _iterator.MoveFirst();
                Transaction transaction = _iterator.Item();
                tranID = transaction.TransactionId;
                CacheTransactionFields(transaction);
                if (tranID != SAGE200_TIMECARD_HDR)
                {
                    throw new Exception(string.Format(Sage200Rsrc.INVALID_ENTRY_TRAN_ID,
                                                      tranID,
                                                      SAGE200_TIMECARD_HDR));
                }
            }

            // iterate all transactions and create the sage items
            while (_iterator.Read())
            {
                Transaction transaction = _iterator.Item();
                // The attempt is audited before the entry is created; OnInsert follows only after
                // the record has been saved.
                _sageWrap.AuditController.OnProcess(_transformId, transaction);

                CreateEntry(transaction);

                ++count;
                // After every 100 transactions (the 100th, the 200th and so on), pending
                // finalisers run and a full collection is forced, so memory is reclaimed in
                // batches during the loop.
                if (count % 100 == 0)
                {
                    GC.WaitForPendingFinalizers();
                    GC.Collect();
                }
            }
        }

        void ISage200Import.Post()
        {
            throw new NotImplementedException();
        }

        #endregion //ISage200Import

        #region Private

        /// <summary>
        /// Builds and saves one time record. Any exception, including the configuration checks, is
        /// logged against the transaction. Only the abort action rethrows it and stops the import;
        /// any other action lets the loop move on to the next transaction. The finally block runs
        /// in every case.
        /// </summary>
        private void CreateEntry(Transaction transaction)
        {
            TimeRecord entry = null;
            try
            {
                // When timesheet user entry is disabled in the configuration, every transaction
                // fails here before any lookup is made.
                if (!_allowTimecardEntry)
                {
                    ExceptionManager.Throw(new Sage.Accounting.Exceptions.Ex70128Exception());
                }

                // Retrieve all the necessary account codes, field values etc
                // so we can populate and persist our new entry.
                string resourceNumber = transaction.GetValue<string>(FIELD_USER_WORKS_NUMBER);
                string resourceCompany = transaction.GetValueNullReturn(FIELD_USER_COMPANY) as string;
                string projectCode = transaction.GetValue<string>(FIELD_PROJECT_CODE);
                string projectItemCode = transaction.GetValue<string>(FIELD_PROJECT_ITEM);

                // find the referenced human resource
                Person resource = PersonFactory.Factory.Fetch(resourceNumber, resourceCompany ?? string.Empty);
                // If no person is found, the transaction fails with a Sage200ImportException
                // naming the works number and company.
                ExceptionExtensions.Check<Sage200ImportException>(resource != null,
                                             string.Format(Sage200Rsrc.TIMESHEET_INVALID_TS_RSRC,
                                                           resourceNumber, resourceCompany));

                // create the entry and populate
                entry = TimeRecordFactory.Factory.CreateNew();
                entry.Resource = resource;

                // Fetches the projects for the sales ledger integration option; an empty set fails
                // with a Sage exception before any code is searched.
                PCProjects projects = PCProjectsFactory.Factory.FetchProjects(
                    CostRevenueTypeEnum.ePCAll,
                    PCIntegrationOptionTypeEnum.ePCSalesLedger,
                    true);

                if (projects.First == null)
                {
                    ExceptionManager.Throw(new Sage.Accounting.Exceptions.Ex70130Exception());
                }

                // Find project within projects.
                PCProject project = null;
                // Linear search for the first project whose code equals the transaction's code,
                // using C#'s case-sensitive ordinal string comparison.
                foreach (PCProject testProject in projects)
                {
                    if (testProject.Code == projectCode)
                    {
                        project = testProject;
                        break;
                    }
                }

                ExceptionExtensions.Check<Exception>(project != null,
                                                     string.Format(Sage200Rsrc.TIMESHEET_INVALID_PROJECT, projectCode));

                // The activity group is fetched by the project's database key, and the project
                // item is then matched by code among the group's children.
                entry.ActivityGroup = ActivityGroupFactory.Factory.FetchTimesheetProject(project.PrimaryKey.GetDbKey(), true);

                // If no child code matches, ActivityItem is left unassigned and no error is raised
                // here.
                foreach (ActivityComponent component in entry.ActivityGroup.Children)
                {
                    if (component.Code == projectItemCode)
                    {
                        // The matching child is cast to ActivityItem; a component of another type
                        // with the same code would throw InvalidCastException.
                        entry.ActivityItem = (Sage.Accounting.TimesheetAndExpenses.ActivityItem)component;
                        break;
                    }
                }

                if (transaction.HasField(FIELD_TS_DATE) &&
                    transaction.IsFieldSet(FIELD_TS_DATE))
                {
                    // The time of day is dropped, so a value at 14:30 becomes midnight of the same
                    // day. An absent or unset date uses today instead.
                    entry.StartDate = transaction.GetValue<DateTime>(FIELD_TS_DATE).Date; // get rid of any time information.
                }
                else
                {
                    entry.StartDate = DateTime.Today; // default it to today's date
                }

                if (transaction.HasField(FIELD_HOURS) &&
                    transaction.IsFieldSet(FIELD_HOURS))
                {
                    // Hours are wrapped in a work span only when the field is present and set;
                    // otherwise PeriodWorkSpan keeps the new record's default.
                    entry.PeriodWorkSpan = WorkSpanFactory.Factory.CreateNew(transaction.GetValue<decimal>(FIELD_HOURS));
                }

                // optional stuff
                _sageWrap.SetField(entry, "Narrative", transaction);

                // Two-step lookup: the code selects a charge rate type, then the record's human
                // resource charge rates are filtered by that type's id and the first match is
                // used. A null or empty code leaves the charge rate untouched.
                string chargeRateCode = transaction.GetValueNullReturn(FIELD_CHARGE_RATE) as string;
                if (!string.IsNullOrEmpty(chargeRateCode))
                {
                    ChargeRateTypes rateTypes = ChargeRateTypesFactory.Factory.CreateNew();
                    rateTypes.Query.Filters.Add(new Filter("Code", chargeRateCode));
                    rateTypes.Find();

                    ChargeRates rates = entry.HumanResource.ChargeRates;
                    rates.Query.Filters.Add(new Filter("RateTypeID", rateTypes.First.ChargeRateTypeID));
                    rates.Find();

                    entry.ChargeRate = rates.First;
                }

                // Cost rate uses the same two-step lookup, against cost rate types and the human
                // resource's cost rates.
                string costRateCode = transaction.GetValueNullReturn(FIELD_COST_RATE) as string;
                if (!string.IsNullOrEmpty(costRateCode))
                {
                    CostRateTypes rateTypes = CostRateTypesFactory.Factory.CreateNew();
                    rateTypes.Query.Filters.Add(new Filter("Code", costRateCode));
                    rateTypes.Find();

                    CostRates rates = entry.HumanResource.CostRates;
                    rates.Query.Filters.Add(new Filter("RateTypeID", rateTypes.First.CostRateTypeID));
                    rates.Find();

                    entry.CostRate = rates.First;
                }

                // Besure, besure, Hermoinie! for a secure, secure future!
                TimeRecordStatusEnum status = TimeRecordStatusEnum.ePending;
                // With authorisation on, the status is always ePending. With authorisation off, it
                // is eConfirmed if project integration is on, and ePosted if both integrations are
                // off.
                if (!_requireTimesheetAuthorisation)
                {
                    status = TimeRecordStatusEnum.eConfirmed;

                    // if we are not integrated, then force bypass the authorised status.
                    if (!_projectIntegrated && !_timecardIntegrated)
                    {
                        status = TimeRecordStatusEnum.ePosted;
                    }
                }

                // The status is applied with the resource before Update saves the record; the
                // write-back below then reads values from the saved record.
                entry.SetStatus(status, resource);
                entry.Update();

                _sageWrap.AuditController.OnInsert(_transformId, transaction);

                // The URN and record number are copied into the transaction only when the first
                // transaction had those fields.
                if (_tranHasURNFld)
                {
                    transaction.SetFieldValue("URN", entry.PostingReference.URN, true);
                }
                // set the recordnumberstring on the rec
                if (_tranHasRecordNumFld)
                {
                    transaction.SetFieldValue(FIELD_RECORD_NUMBER, entry.RecordNumberString, true);
                }
            }
            catch (Exception exception)
            {
                // Logged with the timesheet error text; under any action other than abort, the
                // exception is swallowed here.
                _sageWrap.LogError(transaction, exception, Sage200Rsrc.TIMESHEET_ERR);
                switch (_errAction)
                {
                    case eTransformErrorAction.eTransformErrorActionAbort:
                        throw;
                }
            }
            finally
            {
                // The record is disposed whether or not it was saved. entry is still null when the
                // failure came before CreateNew, and DisposeObj skips null.
                DisposeObj(entry);

                // If the iterator was left on a child node, it is moved back up to its parent.
                if (_iterator.Item().TransactionId != SAGE200_TIMECARD_HDR)
                {
                    _iterator.MoveParent();
                }
            }
        }

        /// <summary>
        /// Reads field presence from one transaction and copies four settings from the timesheets
        /// configuration. The configuration is disposed afterwards, even when a read fails.
        /// </summary>
        private void CacheTransactionFields(Transaction transaction)
        {
            TimesheetsConfig config = null;
            try
            {
                _tranHasURNFld = transaction.HasField("URN");
                _tranHasRecordNumFld = transaction.HasField(FIELD_RECORD_NUMBER);

                config = TimesheetsConfigFactory.Factory.Fetch();

                _allowTimecardEntry = config.AllowTimesheetUserEntry;
                _requireTimesheetAuthorisation = config.RequireTimesheetAuthorisation;
                _projectIntegrated = config.ProjectIntegration.IsIntegrated;
                _timecardIntegrated = config.FinancialsIntegration.IsIntegrated;
            }
            finally
            {
                DisposeObj(config);
            }
        }

        /// <summary>
        /// Disposes the object when it is non-null; null input is ignored.
        /// </summary>
        private void DisposeObj(IDisposable obj)
        {
            if (obj != null)
            {
                obj.Dispose();
                obj = null;
            }
        }

        #endregion // Private

        #region IDisposable

        /// <summary>
        /// The finaliser path releases nothing; only an explicit Dispose reaches the wrapper.
        /// </summary>
        ~Timesheet()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);

            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// When disposing is true, the wrapper given to Initialise is disposed. If Initialise never
        /// ran, the wrapper is null and nothing happens.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                DisposeObj(_sageWrap);
            }
        }

        #endregion // IDisposable
    }
}
