/*
 * Imports timesheet entries into Sage 200 as time records, one record per header transaction. The
 * first transaction is used once to cache which optional output fields exist and the timesheet
 * settings. Those cached values then govern every entry: whether entry is allowed at all, and
 * which status a new record gets. For each entry, CreateEntry resolves the person, a
 * timesheet-integrated revenue project and its activity item, then sets date, hours, narrative and
 * optional charge and cost rates. It saves the record and writes its URN and record number back to
 * the transaction; Initialise must run before CreateTransactions.
 */
using Sage.Accounting.Contracts.TimesheetsAndExpenses;
using Sage.Accounting.Exceptions;
using Sage.Accounting.ProjectCosting;
using Sage.Accounting.TimesheetAndExpenses;
using Sage.ObjectStore;
using Sage.Common.Exceptions;
using Sage.Accounting.People;
using Pelrobex.Data.Transform;
using Pelrobex.Utils;
using System;
using Pelrobex.Resources;

namespace Pelrobex.Connectors45.Sage200
{
    internal class Timesheet : ISage200Import, IDisposable
    {
        #region Constants...

        private const string SAGE200_TIMECARD_HDR = "Timesheet";  // Transaction Header Id...

        /// <summary>
        /// Names of the incoming fields read for each entry; company and the two rate codes are
        /// read with GetValueNullReturn and may be absent.
        /// </summary>
        private const string FIELD_USER_WORKS_NUMBER = "TimesheetUserWorksNumber";
        private const string FIELD_USER_COMPANY = "TimesheetUserCompany";
        private const string FIELD_PROJECT_CODE = "ProjectCode";
        private const string FIELD_PROJECT_ITEM = "ProjectItem";
        private const string FIELD_TS_DATE = "Date";
        private const string FIELD_HOURS = "Hours";
        private const string FIELD_CHARGE_RATE = "ChargeRateCode";
        private const string FIELD_COST_RATE = "CostRateCode";
        private const string FIELD_RECORD_NUMBER = "RecordNumberString";

        #endregion

        #region Fields...

        private Sage.Accounting.Application _application;
        private eTransformErrorAction _errAction;
        private TransactionIterator _iterator;
        private Sage200APIWrapper _sageWrap;

        /// <summary>
        /// Settings cached from the timesheet configuration by CacheTransactionFields; they stay
        /// false when the iterator is empty.
        /// </summary>
        private bool _allowTimecardEntry;
        private bool _requireTimesheetAuthorisation;
        private bool _projectIntegrated;
        private bool _timecardIntegrated;
        /// <summary>
        /// Whether the transactions can receive the URN and the record number; taken from the first
        /// transaction and applied to all later ones.
        /// </summary>
        private bool _tranHasURNFld;
        private bool _tranHasRecordNumFld;

        private string _transformId;

        #endregion

        #region Nested Classes...

        /// <summary>
        /// Implements ITimesheet with automatic properties only and no logic of its own.
        /// </summary>
        private class TimesheetForCreate : ITimesheet
        {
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
        }

        #endregion

        #region ISage200Import interface implementation...

        #region Public Methods...

        void ISage200Import.Initialise(string transformId, TransactionIterator iterator, eERPUpdateOperation updateOperation, eTransformErrorAction errorAction, Sage200APIWrapper wrapper)
        {
            _transformId = transformId;
            _iterator = iterator;
            _errAction = errorAction;
            _sageWrap = wrapper;

            _application = wrapper.Application;
        }

        #endregion

        #region Public Properties...

        bool ISage200Import.IsPrintJob
        {
            get
            {
                return false;
            }
        }

        #endregion

        #region Public Methods...

        /// <summary>
        /// Caching happens before the header id check, and only when the iterator has data; a wrong
        /// first id then throws before any record is created.
        /// </summary>
        void ISage200Import.CreateTransactions()
        {
            var currTranID = string.Empty;

            if (!_iterator.EOF)
            {
                _iterator.MoveFirst();
                var tran = _iterator.Item();

                currTranID = tran.TransactionId;
                CacheTransactionFields(tran);

                if (currTranID != SAGE200_TIMECARD_HDR)
                {
                    throw new Exception(string.Format(Sage200Rsrc.INVALID_ENTRY_TRAN_ID, currTranID, SAGE200_TIMECARD_HDR));
                }
            }

            const int GC_TRAN_CNT = 100;
            var tranCnt = 0;
            while (_iterator.Read())
            {
                var tran = _iterator.Item();
                _sageWrap.AuditController.OnProcess(_transformId, tran);

                CreateEntry(tran);

                tranCnt++;
                // Forces a collection after every 100th entry, waiting for pending finalizers
                // first.
                if (tranCnt % GC_TRAN_CNT == 0)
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

        #endregion

        #endregion

        #region Private Methods...

        /// <summary>
        /// Creates and saves one time record from a header transaction; any failure is logged and,
        /// unless the error action is eRollback, swallowed so that the next entry is processed.
        /// </summary>
        private void CreateEntry(Transaction transaction)
        {
            TimeRecord timeRecord = null;
            try
            {
                // With user entry switched off in the timesheet settings, every entry fails here
                // with Ex70128Exception.
                if (!_allowTimecardEntry)
                {
                    ExceptionManager.Throw(new Ex70128Exception());
                }

                var userWorksNo = transaction.GetValue<string>(FIELD_USER_WORKS_NUMBER);
                var userCompany = transaction.GetValueNullReturn(FIELD_USER_COMPANY) as string;
                var projectCode = transaction.GetValue<string>(FIELD_PROJECT_CODE);
                var projectItemCode = transaction.GetValue<string>(FIELD_PROJECT_ITEM);

                // The person is looked up by works number and company, with a missing company
                // passed as an empty string; no match raises a Sage200ImportException naming both
                // values.
                var resource = PersonFactory.Factory.Fetch(userWorksNo, userCompany ?? string.Empty);
                ExceptionExtensions.Check<Sage200ImportException>(resource != null, string.Format(Sage200Rsrc.TIMESHEET_INVALID_TS_RSRC, userWorksNo, userCompany));

                timeRecord = TimeRecordFactory.Factory.CreateNew();
                timeRecord.Resource = resource;

                // Only revenue-type projects integrated with timesheets are candidates; an empty
                // set raises Ex70130Exception, and a code not among them raises a plain Exception.
                var projects = PCProjectsFactory.Factory.FetchProjects(CostRevenueTypeEnum.RevenueType, PCIntegrationOptionTypeEnum.Timesheets, true);
                if (projects.First == null)
                {
                    ExceptionManager.Throw(new Ex70130Exception());
                }

                PCProject project = null;
                // Linear search by exact code; the first match wins.
                foreach (PCProject item in projects)
                {
                    if (item.Code == projectCode)
                    {
                        project = item;
                        break;
                    }
                }

                ExceptionExtensions.Check<Exception>(project != null, string.Format(Sage200Rsrc.TIMESHEET_INVALID_PROJECT, projectCode));

                timeRecord.ActivityGroup = ActivityGroupFactory.Factory.FetchTimesheetProject(project.PrimaryKey.GetDbKey(), true);
                // Picks the activity item whose code equals the project item field; when none
                // matches, ActivityItem is not assigned.
                foreach (ActivityComponent item in timeRecord.ActivityGroup.Children)
                {
                    if (item.Code == projectItemCode)
                    {
                        timeRecord.ActivityItem = (ActivityItem)item;
                        break;
                    }
                }

                // Only the date part is kept; a missing or unset Date field falls back to today.
                if (transaction.HasField(FIELD_TS_DATE) && transaction.IsFieldSet(FIELD_TS_DATE))
                {
                    timeRecord.StartDate = transaction.GetValue<DateTime>(FIELD_TS_DATE).Date;
                }
                else
                {
                    timeRecord.StartDate = DateTime.Today;
                }

                // Hours are optional; without them, no work span is assigned.
                if (transaction.HasField(FIELD_HOURS) && transaction.IsFieldSet(FIELD_HOURS))
                {
                    timeRecord.PeriodWorkSpan = WorkSpanFactory.Factory.CreateNew(transaction.GetValue<decimal>(FIELD_HOURS));
                }

                _sageWrap.SetField(timeRecord, "Narrative", transaction);

                var chargeRateCode = transaction.GetValueNullReturn(FIELD_CHARGE_RATE) as string;
                // A charge rate code is resolved in two steps: first the rate type with that code,
                // then the person's charge rates filtered by that type's id, taking the first. An
                // empty or missing code leaves the charge rate unset.
                if (!string.IsNullOrEmpty(chargeRateCode))
                {
                    var rateType = ChargeRateTypesFactory.Factory.CreateNew();
                    rateType.Query.Filters.Add(new Filter("Code", chargeRateCode));
                    rateType.Find();

                    var rates = timeRecord.HumanResource.ChargeRates;
                    rates.Query.Filters.Add(new Filter(nameof(ChargeRate.RateTypeID), rateType.First.ChargeRateTypeID));
                    rates.Find();
                    timeRecord.ChargeRate = rates.First;
                }

                var costRateCode = transaction.GetValueNullReturn(FIELD_COST_RATE) as string;
                // Cost rates use the same two-step lookup, against the cost rate types and the
                // person's cost rates.
                if (!string.IsNullOrEmpty(costRateCode))
                {
                    var rateType = CostRateTypesFactory.Factory.CreateNew();
                    rateType.Query.Filters.Add(new Filter("Code", costRateCode));
                    rateType.Find();

                    var rates = timeRecord.HumanResource.CostRates;
                    rates.Query.Filters.Add(new Filter(nameof(CostRate.RateTypeID), rateType.First.CostRateTypeID));
                    rates.Find();
                    timeRecord.CostRate = rates.First;
                }

                // set TimesheetStatus
                var statusAction = TimeRecordStatusEnum.Submitted;
                // Status worked through the settings: authorisation required gives Submitted; not
                // required with project or financials integration on gives Authorised; not
                // required with both integrations off gives Posted.
                if (!_requireTimesheetAuthorisation)
                {
                    statusAction = TimeRecordStatusEnum.Authorised;
                    if (!_projectIntegrated && !_timecardIntegrated)
                    {
                        statusAction = TimeRecordStatusEnum.Posted;
                    }
                }
                timeRecord.SetStatus(statusAction, resource);

                // The audit insert is recorded only after Update succeeds, so a failed save is
                // logged as an error and not as an insert.
                timeRecord.Update();
                _sageWrap.AuditController.OnInsert(_transformId, transaction);

                // Posting reference values exist only after Update, so they are written back here,
                // and only to fields that were found on the first transaction.
                if (_tranHasURNFld)
                {
                    transaction.SetFieldValue("URN", timeRecord.PostingReference.URN, true);
                }
                if (_tranHasRecordNumFld)
                {
                    transaction.SetFieldValue(FIELD_RECORD_NUMBER, timeRecord.RecordNumberString, true);
                }
            }
            catch (Exception ex)
            {
                _sageWrap.LogError(transaction, ex, Sage200Rsrc.TIMESHEET_ERR);
                switch (_errAction)
                {
                    case eTransformErrorAction.eRollback:
                        // Throw the exception to roll back the transaction...
                        throw;

                    default:
                        // Continue with next transaction...
                        break;
                }
            }
            finally
            {
                // The record is disposed whether or not it was saved; a null record is skipped.
                DisposeObj(timeRecord);

                // Returns the iterator to header level if it is not on a Timesheet item, keeping
                // the outer loop on headers.
                if (_iterator.Item().TransactionId != SAGE200_TIMECARD_HDR)
                {
                    _iterator.MoveParent();
                }
            }
        }

        /// <summary>
        /// Reads the field flags and the four timesheet settings once; the configuration object is
        /// disposed even if reading a setting throws.
        /// </summary>
        private void CacheTransactionFields(Transaction transaction)
        {
            _tranHasURNFld = transaction.HasField("URN");
            _tranHasRecordNumFld = transaction.HasField(FIELD_RECORD_NUMBER);

            TimesheetsConfig timeCfg = null;
            try
            {
                timeCfg = TimesheetsConfigFactory.Factory.Fetch();

                _allowTimecardEntry = timeCfg.AllowTimesheetUserEntry;
                _requireTimesheetAuthorisation = timeCfg.RequireTimesheetAuthorisation;
                _projectIntegrated = timeCfg.ProjectIntegration.IsIntegrated;
                _timecardIntegrated = timeCfg.FinancialsIntegration.IsIntegrated;
            }
            finally
            {
                DisposeObj(timeCfg);
            }
        }

        private void DisposeObj(IDisposable obj)
        {
            if (obj != null)
            {
                obj.Dispose();
                obj = null;
            }
        }

        #endregion

        #region Destructors...

        ~Timesheet()
        {
            Dispose(false);
        }

        #endregion

        #region IDisposable Members...

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion

        #region Implementation - Unmanaged Code...

        /// <summary>
        /// Releases the wrapper received in Initialise; the finalizer path passes false and
        /// releases nothing.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                DisposeObj(_sageWrap);
            }
        }

        #endregion
    }
}
