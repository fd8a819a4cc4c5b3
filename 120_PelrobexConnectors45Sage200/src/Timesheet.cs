/*
 * Imports Sage 200 time records from a transaction set. The set starts with one header transaction
 * whose id must be "Timesheet", followed by line transactions. The header is read once to cache
 * the time-and-expenses configuration, and to note whether transactions carry URN and
 * record-number fields. Each line then becomes one TimeRecord. Its person, project, activity item,
 * date, hours, narrative and charge and cost rates are resolved, and a status is derived from the
 * cached configuration. The record is then saved. The new URN and record number are written back
 * onto the line when those fields exist. Errors are logged, and _errAction decides whether they
 * stop the run.
 */
namespace Pelrobex.Connectors45.Sage200
{
	internal class Timesheet : ISage200Import, System.IDisposable
	{
		#region constants
		/// <summary>
		/// Transaction id the first item must have; it is also used after each line to decide
		/// whether to call MoveParent.
		/// </summary>
		private const string SAGE200_TIMECARD_HDR = "Timesheet";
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

		#region fields
		private Sage.Accounting.Application _application;
		private Pelrobex.Resources.eTransformErrorAction _errAction;
		private Pelrobex.Data.Transform.TransactionIterator _iterator;
		private Sage200APIWrapper _sageWrap;
		/// <summary>
		/// These four flags are filled from the configuration by CacheTransactionFields and stay
		/// false until it runs.
		/// </summary>
		private bool _allowTimecardEntry;
		private bool _requireTimesheetAuthorisation;
		private bool _projectIntegrated;
		private bool _timecardIntegrated;
		/// <summary>
		/// Taken from the header's field list and applied to every line when values are written
		/// back.
		/// </summary>
		private bool _tranHasURNFld;
		private bool _tranHasRecordNumFld;
		private string _transformId;
		#endregion

		#region Implementation of ISage200Import
		void ISage200Import.Initialise(string transformId
			, Pelrobex.Data.Transform.TransactionIterator iterator
			, Pelrobex.Resources.eERPUpdateOperation updateOperation
			, Pelrobex.Resources.eTransformErrorAction errorAction
			, Sage200APIWrapper wrapper)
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
				return false;
			}
		}
		void ISage200Import.CreateTransactions()
		{
			string tranId = string.Empty;

			#region evaluate Timesheet header
			// On an empty iterator the header step is skipped, and the configuration flags keep
			// their false defaults.
			if (!_iterator.EOF)
			{
				_iterator.MoveFirst();
				Pelrobex.Data.Transform.Transaction headerTran = _iterator.Item();
				tranId = headerTran.TransactionId;
				// The configuration is cached before the id check, so it is fetched even when the
				// header then proves invalid.
				CacheTransactionFields(headerTran);
				// A first item with any other id, for example "Invoice", throws before any line is
				// processed.
				if (tranId != SAGE200_TIMECARD_HDR)
				{
					throw new System.Exception(string.Format(Sage200Rsrc.INVALID_ENTRY_TRAN_ID, tranId, SAGE200_TIMECARD_HDR));
				}
			}
			#endregion
			#region evaluate document lines
			int n = 0;
			// Each item returned by Read is treated as a line. The audit controller hears of it
			// before CreateEntry runs.
			while (_iterator.Read())
			{
				Pelrobex.Data.Transform.Transaction tran = _iterator.Item();
				_sageWrap.AuditController.OnProcess(_transformId, tran);
				CreateEntry(tran);

				// Counts lines. After the 100th, 200th and so on, the code waits for pending
				// finalizers and then forces a collection.
				if (++n % 100 == 0)
				{
					System.GC.WaitForPendingFinalizers();
					System.GC.Collect();
				}
			}
			#endregion
		}
		void ISage200Import.Post()
		{
		}
		#region methods

		/// <summary>
		/// Builds and saves one time record for a line. Depending on _errAction, a failure is
		/// either rethrown or logged and skipped. The finally block disposes the record and moves
		/// the iterator to its parent, even when the exception is rethrown.
		/// </summary>
		private void CreateEntry(Pelrobex.Data.Transform.Transaction transaction)
		{
			Sage.Accounting.TimesheetAndExpenses.TimeRecord timesheet = null;
			try
			{
				#region status checks
				// The Ex70128 exception is raised through Sage's ExceptionManager when the
				// configuration disallows user timesheet entry.
				if (!_allowTimecardEntry)
				{
					Sage.Common.Exceptions.ExceptionManager.Throw(new Sage.Accounting.Exceptions.Ex70128Exception());
				}
				#endregion
				string tsResource = transaction.GetValue<string>(FIELD_USER_WORKS_NUMBER);
				// The company is optional. A missing value reads as null and is passed to Fetch as
				// an empty string.
				string tsResourceCompany = transaction.GetValueNullReturn(FIELD_USER_COMPANY) as string;
				string tsProject = transaction.GetValue<string>(FIELD_PROJECT_CODE);
				string tsActivityId = transaction.GetValue<string>(FIELD_PROJECT_ITEM);
				#region validate input and set reference objects
				#region resource
				// The person is looked up by works number and company. No match raises
				// Sage200ImportException with both values in the message.
				Sage.Accounting.People.Person person = Sage.Accounting.People.PersonFactory.Factory.Fetch(tsResource, tsResourceCompany ?? string.Empty);
				Pelrobex.Utils.ExceptionExtensions.Check<Sage200ImportException>(person != null, string.Format(Sage200Rsrc.TIMESHEET_INVALID_TS_RSRC, tsResource, tsResourceCompany));
				#endregion
				timesheet = Sage.Accounting.TimesheetAndExpenses.TimeRecordFactory.Factory.CreateNew();
				timesheet.Resource = person;
				#region Activity
				// Only integrated cost projects are fetched. If there are none, Ex70130 is raised
				// before the requested code is searched for.
				Sage.Accounting.ProjectCosting.PCProjects pcProjects = Sage.Accounting.ProjectCosting.PCProjectsFactory.Factory.FetchProjects(Sage.Accounting.ProjectCosting.CostRevenueTypeEnum.Cost, Sage.Accounting.ProjectCosting.PCIntegrationOptionTypeEnum.Integrated, true);
				if (pcProjects.First == null)
				{
					Sage.Common.Exceptions.ExceptionManager.Throw(new Sage.Accounting.Exceptions.Ex70130Exception());
				}
				#region activity group
				Sage.Accounting.ProjectCosting.PCProject project = null;
				// Matches the project code by exact, case-sensitive string equality and keeps the
				// first match.
				foreach (Sage.Accounting.ProjectCosting.PCProject item in pcProjects)
				{
					if (item.Code == tsProject)
					{
						project = item;
						break;
					}
				}
				Pelrobex.Utils.ExceptionExtensions.Check<System.Exception>(project != null, string.Format(Sage200Rsrc.TIMESHEET_INVALID_PROJECT, tsProject));
				// The activity group is loaded from the matched project's database key, so its
				// children are that project's items.
				timesheet.ActivityGroup = Sage.Accounting.TimesheetAndExpenses.ActivityGroupFactory.Factory.FetchTimesheetProject(project.PrimaryKey.GetDbKey(), true);
				#endregion

				#region activity
				// Takes the first child whose code equals the project-item value. If no child
				// matches, ActivityItem is left as it is.
				foreach (Sage.Accounting.TimesheetAndExpenses.ActivityComponent childItem in timesheet.ActivityGroup.Children)
				{
					if (childItem.Code == tsActivityId)
					{
						timesheet.ActivityItem = childItem as Sage.Accounting.TimesheetAndExpenses.ActivityItem;
						break;
					}
				}
				#endregion
				#endregion
				#region dates
				// The date part only is used. For example, 2:30 pm on a given day becomes midnight
				// of that day. An absent or unset field falls back to today.
				if (transaction.HasField(FIELD_TS_DATE)
					&& transaction.IsFieldSet(FIELD_TS_DATE))
				{
					timesheet.StartDate = transaction.GetValue<System.DateTime>(FIELD_TS_DATE).Date;
				}
				else
				{
					timesheet.StartDate = System.DateTime.Today;
				}
				#endregion dates
				#region hours
				// Hours are set only when the field is present and set; otherwise PeriodWorkSpan
				// keeps whatever CreateNew gave it.
				if (transaction.HasField(FIELD_HOURS)
					&& transaction.IsFieldSet(FIELD_HOURS))
				{

					timesheet.PeriodWorkSpan = Sage.Accounting.People.WorkSpanFactory.Factory.CreateNew(transaction.GetValue<decimal>(FIELD_HOURS));
				}
				#endregion
				#endregion
				// The narrative is copied through the shared wrapper helper rather than set
				// directly.
				_sageWrap.SetField(timesheet, "Narrative", transaction);

				#region rates
				// A rate is resolved in two steps. The rate type is found by its code, and then
				// the person's own charge rates are filtered by that type's id, taking the first.
				// An empty or missing code skips this.
				string chargeRate = transaction.GetValueNullReturn(FIELD_CHARGE_RATE) as string;
				if (!string.IsNullOrEmpty(chargeRate))
				{
					Sage.Accounting.People.ChargeRateTypes chargeRateTypes = Sage.Accounting.People.ChargeRateTypesFactory.Factory.CreateNew();
					chargeRateTypes.Query.Filters.Add(new Sage.ObjectStore.Filter("Code", chargeRate));
					chargeRateTypes.Find();
					Sage.Accounting.People.ChargeRates chargeRates = timesheet.HumanResource.ChargeRates;
					chargeRates.Query.Filters.Add(new Sage.ObjectStore.Filter("RateTypeID", chargeRateTypes.First.ChargeRateTypeID));
					chargeRates.Find();
					timesheet.ChargeRate = chargeRates.First;
				}
				string costRate = transaction.GetValueNullReturn(FIELD_COST_RATE) as string;
				if (!string.IsNullOrEmpty(costRate))
				{
					Sage.Accounting.People.CostRateTypes costRateTypes = Sage.Accounting.People.CostRateTypesFactory.Factory.CreateNew();
					costRateTypes.Query.Filters.Add(new Sage.ObjectStore.Filter("Code", costRate));
					costRateTypes.Find();
					Sage.Accounting.People.CostRates costRates = timesheet.HumanResource.CostRates;
					costRates.Query.Filters.Add(new Sage.ObjectStore.Filter("RateTypeID", costRateTypes.First.CostRateTypeID));
					costRates.Find();
					timesheet.CostRate = costRates.First;
				}
				#endregion

                #region set TS status
				// Status rule: if authorisation is required, the status is Submitted. Otherwise it
				// is SystemAuthorised, unless neither project nor financials integration is on, in
				// which case it is Unverified. For example, with no authorisation, project off and
				// financials on, it is SystemAuthorised.
				Sage.Accounting.Contracts.TimesheetsAndExpenses.TimeRecordStatusEnum status = Sage.Accounting.Contracts.TimesheetsAndExpenses.TimeRecordStatusEnum.Submitted;
				if (!_requireTimesheetAuthorisation)
				{
					status = Sage.Accounting.Contracts.TimesheetsAndExpenses.TimeRecordStatusEnum.SystemAuthorised;
					if (!_projectIntegrated && !_timecardIntegrated)
					{
						status = Sage.Accounting.Contracts.TimesheetsAndExpenses.TimeRecordStatusEnum.Unverified;
					}
				}
                // The person recorded as setting the status is the resource on the time record.
                timesheet.SetStatus(status, person);
                #endregion

                // The record is saved before the audit insert event and before any values are
                // written back.
                timesheet.Update();

				#region return value
				_sageWrap.AuditController.OnInsert(_transformId, transaction);
				// URN and RecordNumberString can only be read after Update, so they are copied
				// onto the line last.
				if (_tranHasURNFld)
				{
					transaction.SetFieldValue("URN", timesheet.PostingReference.URN);
				}
				if (_tranHasRecordNumFld)
				{
					transaction.SetFieldValue(FIELD_RECORD_NUMBER, timesheet.RecordNumberString);
				}
				#endregion
			}
			catch(System.Exception ex)
			{
				_sageWrap.LogError(transaction, ex, Sage200Rsrc.TIMESHEET_ERR);
				// LogError runs for every failure first. Only ThrowException rethrows.
				// LogErrorAndContinue and Skip both return, so the loop moves on to the next line.
				switch (_errAction)
				{
					case Pelrobex.Resources.eTransformErrorAction.ThrowException:
						throw;
					case Pelrobex.Resources.eTransformErrorAction.LogErrorAndContinue:
						break;
					case Pelrobex.Resources.eTransformErrorAction.Skip:
						break;
				}
			}
			finally
			{
				DisposeObj(timesheet);
				// Called after each line, whether it succeeds or fails, unless the current item is
				// the header itself.
				if (_iterator.Item().TransactionId != SAGE200_TIMECARD_HDR)
				{
					_iterator.MoveParent();
				}
			}
		}
		#region properties
		/// <summary>
		/// Plain property bag implementing ITimesheet, with auto-properties only and no behaviour.
		/// </summary>
		private class TimesheetForCreate : Sage.Accounting.Contracts.TimesheetsAndExpenses.ITimesheet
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

			public System.DateTime Date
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

			public Sage.Accounting.Contracts.TimesheetsAndExpenses.TimeRecordStatusEnum Status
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
        #endregion
        #region private
        /// <summary>
        /// Reads the configuration once per run, from the header. It fills the four flags used by
        /// CreateEntry and disposes the configuration object even if a property read throws.
        /// </summary>
        private void CacheTransactionFields(Pelrobex.Data.Transform.Transaction transaction)
		{
			Sage.Accounting.TimesheetAndExpenses.TimesheetsConfig config = null;
			try
			{
				_tranHasURNFld = transaction.HasField("URN");
				_tranHasRecordNumFld = transaction.HasField(FIELD_RECORD_NUMBER);
				#region fetch time and expenses configuration
				config = Sage.Accounting.TimesheetAndExpenses.TimesheetsConfigFactory.Factory.Fetch();
				_allowTimecardEntry = config.AllowTimesheetUserEntry;
				_requireTimesheetAuthorisation = config.RequireTimesheetAuthorisation;
				_projectIntegrated = config.ProjectIntegration.IsIntegrated;
				_timecardIntegrated = config.FinancialsIntegration.IsIntegrated;
				#endregion
			}
			finally
			{
				DisposeObj(config);
			}
		}
		/// <summary>
		/// Null-tolerant dispose helper used for the time record, the configuration and the
		/// wrapper.
		/// </summary>
		private void DisposeObj(System.IDisposable obj)
		{
			if (obj != null)
			{
				obj.Dispose();
				obj = null;
			}
		}

		#endregion
		#endregion

		#region IDisposable
		~Timesheet()
		{
			Dispose(false);
		}
		public void Dispose()
		{
			Dispose(true);
			System.GC.SuppressFinalize(this);
		}
		/// <summary>
		/// When disposing is true, disposes the wrapper it was given in Initialise, which also
		/// releases it for the caller that created it.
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
