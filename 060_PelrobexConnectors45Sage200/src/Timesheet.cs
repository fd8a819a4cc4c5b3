/*
 * Imports time records into Sage 200 timesheets, one record per "Timesheet" header transaction.
 * CreateTransactions checks the first record's id and calls CacheTransactionFields once, which
 * caches the timesheet configuration flags and which write-back fields the load carries.
 * CreateEntry relies on those cached values for every record. Each entry resolves the person,
 * project and project item by code, sets the date, hours, narrative and optional charge and cost
 * rates, chooses a status from the configuration, saves the record and writes its URN and record
 * number back. Initialise must run before CreateTransactions, and disposing the importer disposes
 * the wrapper passed to Initialise.
 */
using System;

using Sage.Accounting;
using Sage.Accounting.Contracts.TimesheetsAndExpenses;
using Sage.Accounting.TimesheetAndExpenses;
using Sage.Accounting.People;
using Sage.Accounting.ProjectCosting;
using Sage.Common.Collections;
using Sage.Common.DataAccess;
using Sage.Common.Exceptions;
using Sage.ObjectStore;
using Sage.Accounting.Exceptions;

using Pelrobex.Data.Transform.InteropThunk;
using Pelrobex.Resources;
using Pelrobex.Utils;

namespace Pelrobex.Connectors45.Sage200
{
    internal class Timesheet  	:
        ISage200Import,    IDisposable
    {

        private class TimesheetForCreate : ITimesheet
        {
            public long? ChargeRateId { get; set; }

            public long? CostRateId { get; set; }

            public DateTime Date { get; set; }

            public decimal Hours { get; set; }

            public bool IsPosted { get; set; }

            public string Narrative { get; set; }

            public byte[] OpLock { get; set; }

            public long? PayRateId { get; set; }

            public long? ProjectItemId { get; set; }

            public string RejectReason { get; set; }

            public long? ResourceChargeRateId { get; set; }

            public long? ResourceCostRateId { get; set; }

            public long? ResourcePayRateId { get; set; }

            public TimeRecordStatusEnum Status { get; set; }

            public long? TimeRecordId { get; set; }

            public string NominalAccountReference { get; set; }

            public decimal? ChargeRateValue { get; set; }

            public decimal? CostRateValue { get; set; }

            public long? HumanResourceId { get; set; }
        }

        /// <summary>
        /// Expected id of each top-level record; the cleanup in CreateEntry also uses it to detect
        /// that the iterator was left on a child.
        /// </summary>
        private const string SAGE200_TIMECARD_HDR = "Timesheet";
        /// <summary>
        /// Field names read from each transaction. Works number and company identify the person,
        /// and the project code and item pick the activity.
        /// </summary>
        private const string FIELD_USER_WORKS_NUMBER = "TimesheetUserWorksNumber";
        private const string FIELD_USER_COMPANY = "TimesheetUserCompany";
        private const string FIELD_PROJECT_CODE = "ProjectCode";
        private const string FIELD_PROJECT_ITEM = "ProjectItem";
        private const string FIELD_TS_DATE = "Date";
        private const string FIELD_HOURS = "Hours";
        private const string FIELD_CHARGE_RATE = "ChargeRateCode";
        private const string FIELD_COST_RATE = "CostRateCode";
        
        /// <summary>
        /// Optional output field, written only when the first transaction in the load has it.
        /// </summary>
        private const string FIELD_RECORD_NUMBER = "RecordNumberString";

        private Application _application;
        
        private eTransformErrorAction _errAction;
        
        private TransactionIterator _iterator;
        
        private Sage200APIWrapper _sageWrap;

        /// <summary>
        /// Configuration flags cached by CacheTransactionFields before the first record is
        /// processed. They stay false when the load is empty.
        /// </summary>
        private bool _allowTimecardEntry;

        private bool _requireTimesheetAuthorisation;

        private bool _projectIntegrated;

        private bool _timecardIntegrated;

        private string _transformId;

        /// <summary>
        /// Both presence flags come from the first transaction only and are applied to every record
        /// in the load.
        /// </summary>
        private bool _tranHasURNFld;

        private bool _tranHasRecordNumFld;

        #region ISage200Import Members
        
        void ISage200Import.Initialise(string transformId,
        TransactionIterator iterator,
        eERPUpdateOperation updateOperation,
        eTransformErrorAction errorAction, Sage200APIWrapper wrapper)
        {
            _transformId = transformId;
            _iterator = iterator;
            _errAction = errorAction;
            _sageWrap = wrapper;
            // The wrapper is disposed in Dispose(true), so it belongs to this importer from here
            // on.
            _application = wrapper.Application;
        }

        bool ISage200Import.IsPrintJob
        {
            get { return false; }
        	
        }

        void ISage200Import.CreateTransactions()
        {
            var tranID = string.Empty;

            if (false == _iterator.EOF)
            {
                _iterator.MoveFirst();
              
                var tran = _iterator.Item;

                tranID = tran.TransactionId();

                // Field presence and configuration are cached from the first record, before its id
                // is checked. With an empty iterator nothing is cached.
                CacheTransactionFields(tran);

                if (tranID != SAGE200_TIMECARD_HDR)
                {
                    throw new Exception(
                        string.Format(
                            Sage200Rsrc.INVALID_ENTRY_TRAN_ID,
                            tranID,
                            SAGE200_TIMECARD_HDR));
                }
            }
            
            for (int tranCnt = 0; _iterator.Read(); tranCnt++)
            {
                Transaction transaction = _iterator.Item;

                _sageWrap.AuditController.OnProcess(ref _transformId, ref transaction);

                CreateEntry(transaction);

                // Runs after every 100th record: tranCnt 99 gives (99 + 1) % 100 == 0.
                if (0 == (tranCnt + 1) % 100)
                {
                    GC.WaitForPendingFinalizers();
                    GC.Collect();
                }
            }
        }

        void ISage200Import.Post()
        {
            // Each time record is saved in CreateEntry, so there is no separate post step.
            throw new NotSupportedException();
        }

        #endregion

        private void CreateEntry(Transaction transaction)
        {
            TimeRecord timeRecord = null;

            string userWorksNumber = null;

            string userCompanyCode = null;

            string projectCode = null;

            string projectItemCode = null;

            string chargeRateType = null;

            string costRateType = null;

            string fieldName = null;

            try
            {
                // Time records are refused when the configuration disallows timesheet user entry.
                // The exception is handled by the catch below like any other failure of the
                // record.
                if (!_allowTimecardEntry)
                {
                    ExceptionManager.Throw(new Ex70128Exception());
                }

                userWorksNumber = transaction.GetFieldValues<string>(FIELD_USER_WORKS_NUMBER);

                fieldName = FIELD_USER_COMPANY;

                // Company is optional: an absent or null value becomes an empty string in the
                // person lookup.
                userCompanyCode =
                    transaction.GetValueNullReturn(ref fieldName) as string;

                projectCode = transaction.GetFieldValues<string>(FIELD_PROJECT_CODE);

                projectItemCode = transaction.GetFieldValues<string>(FIELD_PROJECT_ITEM);

                var resource = PersonFactory.Factory.Fetch(userWorksNumber, userCompanyCode ?? string.Empty);

                ExceptionExtensions.Check<Sage200ImportException>(resource != null, string.Format(Sage200Rsrc.TIMESHEET_INVALID_TS_RSRC, userWorksNumber, userCompanyCode));

                timeRecord = TimeRecordFactory.Factory.CreateNew();

                timeRecord.Resource = resource;

                // Candidates are the projects fetched for cost and timesheet integration. An empty
                // result raises a Sage exception before any code is compared.
                var projects =
                    PCProjectsFactory.Factory.FetchProjects(
                        CostRevenueTypeEnum.Cost,
                        PCIntegrationOptionTypeEnum.Timesheets,
                        true);

                if (projects.First == null)
                {
                    ExceptionManager.Throw(new Ex70130Exception());
                }

                PCProject invalidOrProjectItem = null;

                // Project codes are compared exactly, case included, and the first match is used.
                foreach (PCProject project in projects)
                {
                    if (project.Code == projectCode)
                    {
                        invalidOrProjectItem = project;

                        break;
                    }
                }

                // A code that is not among the fetched candidate projects fails the record.
                ExceptionExtensions.Check<Exception>(invalidOrProjectItem != null, string.Format(Sage200Rsrc.TIMESHEET_INVALID_PROJECT, projectCode));

                timeRecord.ActivityGroup =
                    ActivityGroupFactory.Factory.FetchTimesheetProject(
                        invalidOrProjectItem.PrimaryKey.GetDbKey(),
                        true);

                // The project item is matched by code among the activity group's children and cast
                // to ActivityItem. When nothing matches, ActivityItem is not set here.
                foreach (ActivityComponent activityComponent in timeRecord.ActivityGroup.Children)
                {
                    if (activityComponent.Code == projectItemCode)
                    {
                        timeRecord.ActivityItem = (ActivityItem)activityComponent;

                        break;
                    }
                }

                fieldName = FIELD_TS_DATE;

                // The date is used only when the field both exists and is set; otherwise today is
                // used. The time part is dropped, so a value of 14:30 on a date records just that
                // date.
                bool dateSet = transaction.HasField(ref fieldName);

                if (dateSet)
                {
                    fieldName = FIELD_TS_DATE;

                    dateSet = transaction.IsFieldSet(ref fieldName);
                }

                if (dateSet)
                {
                    timeRecord.StartDate = transaction.GetFieldValues<DateTime>(FIELD_TS_DATE).Date;
                }
                else
                {
                    timeRecord.StartDate = DateTime.Today;
                }

                fieldName = FIELD_HOURS;

                // Hours follow the same exists-and-set test. Without them, no work span is
                // assigned.
                bool hoursSet = transaction.HasField(ref fieldName);

                if (hoursSet)
                {
                    fieldName = FIELD_HOURS;

                    hoursSet = transaction.IsFieldSet(ref fieldName);
                }

                if (hoursSet)
                {
                    timeRecord.PeriodWorkSpan =
                        WorkSpanFactory.Factory.CreateNew(transaction.GetFieldValues<decimal>(FIELD_HOURS));
                }

                _sageWrap.SetField(timeRecord, "Narrative", transaction);

                fieldName = FIELD_CHARGE_RATE;

                chargeRateType =
                    transaction.GetValueNullReturn(ref fieldName) as string;

                // A charge rate code is resolved in two steps: first the rate type by code, then
                // the person's charge rates filtered by that type's id, taking the first result.
                if (!string.IsNullOrEmpty(chargeRateType))
                {
                    var chargeRateTypes = ChargeRateTypesFactory.Factory.CreateNew();
                    
                    chargeRateTypes.Query.Filters.Add(new Filter("Code", chargeRateType));
                    
                    chargeRateTypes.Find();

                    var chargeRates = timeRecord.HumanResource.ChargeRates;
                    
                    chargeRates.Query.Filters.Add(new Filter("RateTypeID", chargeRateTypes.First.ChargeRateTypeID));
                    
                    chargeRates.Find();

                    timeRecord.ChargeRate = chargeRates.First;
                }

                fieldName = FIELD_COST_RATE;

                costRateType =
                    transaction.GetValueNullReturn(ref fieldName) as string;

                // Cost rates follow the same two-step lookup: the rate type by code, then the
                // person's cost rates filtered by its id.
                if (!string.IsNullOrEmpty(costRateType))
                {
                    var costRateTypes = CostRateTypesFactory.Factory.CreateNew();
                    
                    costRateTypes.Query.Filters.Add(new Filter("Code", costRateType));
                    
                    costRateTypes.Find();

                    var costRates = timeRecord.HumanResource.CostRates;
                    
                    costRates.Query.Filters.Add(new Filter("RateTypeID", costRateTypes.First.CostRateTypeID));
                    
                    costRates.Find();

                    timeRecord.CostRate = costRates.First;
                }
                // Status follows the configuration. It is Submitted when authorisation is
                // required; otherwise it is Authorised, or Posted when neither project nor
                // financials integration is on. For example, with no authorisation required and
                // project integration on, the status is Authorised.
                var status = TimeRecordStatusEnum.Submitted;

                if (!_requireTimesheetAuthorisation)
                {
                    status = TimeRecordStatusEnum.Authorised;

                    if (!_projectIntegrated && !_timecardIntegrated)
                    {
                        status = TimeRecordStatusEnum.Posted;
                    }
                }

                // The status is set before Update, so the saved record carries it.
                timeRecord.SetStatus(status, resource);

                timeRecord.Update();

                _sageWrap.AuditController.OnInsert( ref _transformId, ref transaction );

                object fieldValue;

                // The URN and record number are read after Update. They are written back only when
                // the load's first record had these fields.
                if (_tranHasURNFld)
                {
                    fieldName = "URN";

                    fieldValue = timeRecord.PostingReference.URN;

                    transaction.SetFieldValue( ref fieldName, ref fieldValue );
                }

                if (_tranHasRecordNumFld)
                {
                    fieldName = FIELD_RECORD_NUMBER;

                    fieldValue = timeRecord.RecordNumberString;

                    transaction.SetFieldValue( ref fieldName, ref fieldValue );
                }
            }
            catch (Exception e)
            {
                _sageWrap.LogError( transaction, e, Sage200Rsrc.TIMESHEET_ERR );

                // The failure is logged against the record. Only the Abort action rethrows, which
                // stops the whole load; otherwise the loop moves on.
                switch (_errAction)
                {
                    case eTransformErrorAction.eTransformErrorActionAbort:
                        throw;
                }
            }
            finally
            {
                // The time record is disposed on every path. If a failure left the iterator on a
                // child, MoveParent returns it to the header level so the outer loop continues.
                DisposeObj(timeRecord);

                if (_iterator.Item.TransactionId() != SAGE200_TIMECARD_HDR)
                {
                    _iterator.MoveParent();
                }
            }
        }

        private void CacheTransactionFields( Transaction transaction )
        {
            TimesheetsConfig config     =   null;

            try
            {
                string  fieldName   =   "URN";

                _tranHasURNFld    =   transaction.HasField( ref fieldName );

                fieldName   =   FIELD_RECORD_NUMBER;

                _tranHasRecordNumFld =  transaction.HasField( ref fieldName );

                // Configuration is read once per load and disposed in finally, so changes made to
                // it during the load are not seen.
                config  =   TimesheetsConfigFactory.Factory.Fetch();

                _allowTimecardEntry = config.AllowTimesheetUserEntry;

                _requireTimesheetAuthorisation = config.RequireTimesheetAuthorisation;

                // ProjectIntegration and FinancialsIntegration together decide in CreateEntry
                // whether a record is saved as Posted.
                _projectIntegrated = config.ProjectIntegration.IsIntegrated;

                _timecardIntegrated = config.FinancialsIntegration.IsIntegrated;
            }
            finally
            {
                DisposeObj( config );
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

        #region IDisposable Members

        ~Timesheet()
        {
            // The finalizer passes false, which disposes nothing; the wrapper is disposed only by
            // an explicit call to Dispose.
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);

            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The wrapper given to Initialise is disposed here, so it cannot be used after
                // this importer is disposed.
                DisposeObj(_sageWrap);   
            }
        }

        #endregion
    }
}
