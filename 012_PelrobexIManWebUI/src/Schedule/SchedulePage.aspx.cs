/*
 * Admin page for viewing and editing the job schedules of one integration at a time. The job
 * dropdown lists the integrations the user may schedule, capped by the licensed job count.
 * Choosing one rebinds the grid to that job's schedules and points JobViewer at it. A save in the
 * grid's edit form copies values from the JobScheduleSetup control into the grid record. The
 * grid's SaveRecord context change then writes them to a JobSchedule entity, and deletes go
 * through RecordDeleting. Database errors in these steps are reported through ErrorSaveCallback
 * and cancel the grid action. Pre-render registers user-option and screen-divider scripts.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using Autofac;
using MediatR;
using Pelrobex.Data.Repository.Membership;
using Pelrobex.IManWebUI.Resources;
using Pelrobex.Membership;
using Pelrobex.Resources;
using Pelrobex.Utils;
using Pelrobex.Utils.Entities;
using Pelrobex.Utils.OM;
using Pelrobex.Utils.IoC;
using Pelrobex.Utils.AsyncUtils;
using Syncfusion.Web.UI.WebControls.Grid.Grouping;
using Syncfusion.Grouping;

namespace Pelrobex.IManWebUI.Schedule
{
    public class SchedulePage : Page
    {
        protected UpdatePanel SchedulesUpdatePanel;

        protected DropDownList JobDropDown;
        protected CheckBox PauseSchedulesChkBox;
        protected GridGroupingControl JobSchedulesGrid;
        protected SaveCallBackControl ErrorSaveCallback;
        protected JobViewer JobViewer;

        protected const string JOB_SCHED_SETUP_CTL = "JobScheduleSetup";
        private const string FIELD_JOB_SCHEDULE = "JobSchedule";
        private const string FIELD_ID = "Id";
        private const string FIELD_FREQUENCY = "Frequency";
        private const string FIELD_FREQUENCY_NAME = "FrequencyName";
        private const string FIELD_SECOND = "SecondInterval";
        private const string FIELD_MINUTE = "MinuteInterval";
        private const string FIELD_HOUR = "HourInterval";
        private const string FIELD_DAY = "DayInterval";
        private const string FIELD_WEEK = "WeekInterval";
        private const string FIELD_MONTH = "MonthInterval";
        private const string FIELD_YEAR = "YearInterval";
        private const string FIELD_JOBID = "JobId";
        private const string FIELD_DESC = "Description";
        private const string FIELD_USER = "LogonUser";
        private const string FIELD_PASS = "Password";
        private const string FIELD_CLIENT_ID = "UniqueClientId";
        private const string FIELD_START = "StartDate";
        private const string FIELD_END = "EndDate";
        private const string FIELD_LAST_EDIT = "LastEdit";
        private const string FIELD_LAST_RUN = "LastRunDate";
        private const string VIEWSTATE_VAR_GRID_EDIT_MODE = "JobSchedulingGridEditMode";
        private const int TAB_STRIP_PAGE_INDEX = 1;
        private const string TAB_STRIP_PAGE_CTL_ID = "PageOptionsTabStrip";
        private const string EDIT_CTL_EXCEPTION_LBL = "ExceptionLabel";

        public new IntManAdmin Master => (IntManAdmin) base.Master;

        /// <summary>
        /// Each access runs a new Retrieve using the dropdown's selected value. With no selected
        /// item it throws NullReferenceException.
        /// </summary>
        private IntegrationInstance SelectedIntegration => HibernateQuery
            .Retrieve<IntegrationInstance>(SessionBuilderFactory.CurrentBuilder, JobDropDown.SelectedItem.Value);

        public IMediator Mediator { get; set; }

        /// <summary>
        /// True when at least one integration passes both the license cap and the role filter.
        /// </summary>
        protected bool HasSchedulesAssigned => GetAllowedJobs().Count() > 0;

        protected void Page_Init(object sender, EventArgs e)
        {
            // FrequencyName is not part of the bound data. It is added as an unbound column whose
            // cell values are supplied by QueryValue.
            JobSchedulesGrid.TableDescriptor.UnboundFields.Add(FIELD_FREQUENCY_NAME);
            JobSchedulesGrid.QueryValue += JobSchedulesGrid_QueryValue;
        }

        private void JobSchedulesGrid_QueryValue(object sender, FieldValueEventArgs e)
        {
            try
            {
                // The stored Frequency value is converted to the enum and then to its localized
                // text. Any failure is swallowed, so the cell keeps the value the grid supplied.
                if (e.Field.MappingName == FIELD_FREQUENCY_NAME)
                {
                    e.Value =
                        ResourceEnumConverter.ConvertToString(
                            Converter.ConvertTo<JobScheduleFrequency>(e.Record.GetValue(FIELD_FREQUENCY).ToString()));
                }
            }
            catch (Exception)
            {
            }
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            // The handler is attached on every request, so selection changes posted back are
            // handled.
            JobDropDown.SelectedIndexChanged += JobDropDown_SelectedIndexChanged;

            if (!IsPostBack)
            {
                Master.SetSelectedPageIndex(TAB_STRIP_PAGE_INDEX);
                JobDropDown.DataBind();

                // On first load the handler is called directly with null arguments, which binds
                // the grid and the viewer to the initial selection.
                JobDropDown_SelectedIndexChanged(null, null);
            }
        }

        protected void JobSchedulesGrid_ExceptionRaised(object sender, ExceptionRaisedEventArgs e)
        {
            // Grid exceptions are cancelled here. The save and delete handlers report database
            // failures themselves through ErrorSaveCallback.
            e.Cancel = true;
        }

        protected void JobDropDown_SelectedIndexChanged(object sender, EventArgs e)
        {
            var integrationId = string.Empty;

            // With an empty dropdown the id stays empty. The grid then binds to schedules whose
            // JobId is an empty string, and the viewer receives an empty id.
            if (JobDropDown.Items.Count > 0)
                integrationId = JobDropDown.SelectedItem.Value;

            BindConnectionToDataSources(integrationId);

            // Assigning JobId also queues the client script that clears the shown results.
            JobViewer.JobId = integrationId;
        }

        protected List<KeyValuePair<string, string>> GetAllowedUserJobs()
        {
            // Each pair holds an integration id as key and its description as value.
            return
                GetAllowedJobs()
                    .Select(i => new KeyValuePair<string, string>(i.IntegrationId, i.Description))
                    .ToList();
        }

        protected bool PauseSchedules
        {
            get
            {
                // When no job is allowed there is no selection to read, so false is returned
                // before SelectedIntegration is touched.
                if (!HasSchedulesAssigned) return false;

                return SelectedIntegration.IsPaused;
            }
        }


        protected void JobSchedulesGrid_PreRender(object sender, EventArgs e)
        {
            if (JobSchedulesGrid.FormEditCell != null)
            {
                var lblExceptions = (Label) JobSchedulesGrid.FormEditCell.FindControl(EDIT_CTL_EXCEPTION_LBL);
            }
        }

        protected void PauseSchedulesChkBox_CheckedChanged(object sender, EventArgs e)
        {
            // The checked state is written to the integration and saved immediately, with no grid
            // involvement.
            SelectedIntegration.IsPaused = PauseSchedulesChkBox.Checked;
            SelectedIntegration.Update();
        }

        /// <summary>
        /// Handles add, save and cancel commands
        /// </summary>
        protected void JobSchedulesGrid_BarButtonItemClicked(object source, ButtonBarItemClickEventArgs e)
        {
            if (e.ButtonBarItem.ButtonBarItemType == ButtonBarItemType.Save)
            {
                //  retrieve job schedule setup control from form container
                var mgmtCtl =
                    (JobScheduleSetup) JobSchedulesGrid.FormEditCell.FindControl(JOB_SCHED_SETUP_CTL);
                // CurrentEditRecord is null while a new row is being added, and in that case the
                // else branch uses CurrentAddNewRecord.
                var record = JobSchedulesGrid.FormEditCell.CurrentEditRecord;

                //  set current record data
                if (record != null)
                {
                    //  need to set ID value so we can retrieve the corresponding entity
                    record.SetValue(FIELD_ID, mgmtCtl.JobSchedule.Id);
                }
                else
                {
                    //  new record, get record from inline edit new record property
                    record = JobSchedulesGrid.FormEditCell.CurrentAddNewRecord;
                }

                //  update record
                if (JobSchedulesGrid.FormEditCell != null)
                {
                    // Values are written between BeginEdit and EndEdit, and EndEdit commits the
                    // record. The database write happens in Table_CurrentRecordContextChange on
                    // SaveRecord, as described there.
                    JobSchedulesGrid.Table.BeginEdit();
                    // Returns the schedule as edited in the setup control, and its values are
                    // copied field by field into the record.
                    var jobSchedule = mgmtCtl.GetSaved();

                    record.SetValue(FIELD_DESC, jobSchedule.Description);
                    record.SetValue(FIELD_FREQUENCY, jobSchedule.Frequency);
                    record.SetValue(FIELD_SECOND, jobSchedule.SecondInterval);
                    record.SetValue(FIELD_MINUTE, jobSchedule.MinuteInterval);
                    record.SetValue(FIELD_HOUR, jobSchedule.HourInterval);
                    record.SetValue(FIELD_DAY, jobSchedule.DayInterval);
                    record.SetValue(FIELD_WEEK, jobSchedule.WeekInterval);
                    record.SetValue(FIELD_MONTH, jobSchedule.MonthInterval);
                    record.SetValue(FIELD_YEAR, jobSchedule.YearInterval);
                    record.SetValue(FIELD_START, jobSchedule.StartDate);
                    record.SetValue(FIELD_END, jobSchedule.EndDate);
                    // The job id comes from the dropdown rather than the setup control, which ties
                    // the schedule to the selected integration.
                    record.SetValue(FIELD_JOBID, JobDropDown.SelectedValue);
                    record.SetValue(FIELD_USER, jobSchedule.LogonUser);
                    // The password is cleared first and set only when a logon user is given, so a
                    // schedule without a user stores an empty password.
                    record.SetValue(FIELD_PASS, string.Empty);

                    if (!string.IsNullOrEmpty(jobSchedule.LogonUser))
                        record.SetValue(FIELD_PASS, jobSchedule.Password);

                    JobSchedulesGrid.Table.EndEdit();

                    // For a run-now schedule the viewer's current results are cleared.
                    if (jobSchedule.Frequency == JobScheduleFrequency.Now)
                        JobViewer.ClearJobResults();

                    //  indicate that we handled this event, no more processing needed
                    e.Handled = true;
                }

                //  grid will not display for some reason after a save - need to explicitly re-bind
                BindConnectionToDataSources(JobDropDown.SelectedItem.Value);
            }

            if (e.ButtonBarItem.ButtonBarItemType == ButtonBarItemType.Cancel)
            {
                // Discards the edit form's changes without touching the database.
                JobSchedulesGrid.Table.CancelEdit();

                //  indicate that we handled this event, no more processing needed
                e.Handled = true;
            }

            //  some button actions cause the update panel to not update - the following just reloads the grid
            //  data anyway
            if (e.ButtonBarItem.ButtonBarItemType == ButtonBarItemType.Refresh)
            {
                // Refresh reloads the schedules from the database for the current selection.
                BindConnectionToDataSources(JobDropDown.SelectedItem.Value);
                e.Handled = true;
            }
        }

        protected void Table_CurrentRecordContextChange(object sender, CurrentRecordContextChangeEventArgs e)
        {
            try
            {
                //  need to do any DB stuff here because anything else won't update settings to the
                //  AppDomain until its too late and jobs end up running with the old settings
                if (e.Action == CurrentRecordAction.SaveRecord)
                {
                    //  get data associated with this record
                    var record = e.Record.GetRecord();

                    // The record's Id selects the existing entity. If nothing matches, the check
                    // below starts a new one.
                    var jobSchedule = HibernateQuery.Retrieve<JobSchedule>(SessionBuilderFactory.CurrentBuilder,
                        record.GetValue(FIELD_ID));
                    var frequency = Converter.ConvertTo<JobScheduleFrequency>(record.GetValue(FIELD_FREQUENCY));

                    // A run-now frequency always saves as a new JobSchedule. Each run-now save
                    // therefore adds a row and leaves any existing schedule with that Id
                    // unchanged, and a missing entity is handled the same way.
                    if (jobSchedule == null || frequency == JobScheduleFrequency.Now)
                        jobSchedule = new JobSchedule();

                    jobSchedule.Description = record.GetValue(FIELD_DESC).ToString();
                    jobSchedule.Frequency = frequency;
                    // Every interval goes through Convert.ToInt32. A value that cannot be
                    // converted throws, which lands in the catch and cancels the save.
                    jobSchedule.SecondInterval = Convert.ToInt32(record.GetValue(FIELD_SECOND));
                    jobSchedule.MinuteInterval = Convert.ToInt32(record.GetValue(FIELD_MINUTE));
                    jobSchedule.HourInterval = Convert.ToInt32(record.GetValue(FIELD_HOUR));
                    jobSchedule.DayInterval = Convert.ToInt32(record.GetValue(FIELD_DAY));
                    jobSchedule.WeekInterval = Convert.ToInt32(record.GetValue(FIELD_WEEK));
                    jobSchedule.MonthInterval = Convert.ToInt32(record.GetValue(FIELD_MONTH));
                    jobSchedule.YearInterval = Convert.ToInt32(record.GetValue(FIELD_YEAR));
                    jobSchedule.StartDate = Convert.ToDateTime(record.GetValue(FIELD_START));
                    jobSchedule.EndDate = Convert.ToDateTime(record.GetValue(FIELD_END));
                    jobSchedule.JobId = record.GetValue(FIELD_JOBID).ToString();
                    // LogonUser may be null, because null-conditional access keeps a missing user
                    // as null rather than throwing.
                    jobSchedule.LogonUser = record.GetValue(FIELD_USER)?.ToString();
                    jobSchedule.Password = record.GetValue(FIELD_PASS).ToString();
                    // LastEdit is stamped with the server's local time.
                    jobSchedule.LastEdit = DateTime.Now;

                    //  update job schedule in database
                    jobSchedule.Update();
                }
            }
            catch (Exception ex)
            {
                // The failure message is formatted into the general grid-to-SQL message, and
                // cancelling stops the grid from keeping the save.
                ErrorSaveCallback.AddError(string.Format(Exceptions.GENERAL_GRID_TO_SQL_EXCEPTION, ex.Message));
                e.Cancel = true;
            }
        }

        protected void JobSchedulesGrid_RecordDeleting(object sender, RecordEventArgs e)
        {
            try
            {
                var schedule = HibernateQuery.Retrieve<JobSchedule>(SessionBuilderFactory.CurrentBuilder,
                    e.Record.GetValue(FIELD_ID));
                // The entity is refreshed from the database before it is deleted. An unknown Id
                // gives null, and the resulting exception is caught, reported and cancels the
                // delete.
                schedule.Refresh();
                schedule.Delete();
            }
            catch (Exception ex)
            {
                ErrorSaveCallback.AddError(string.Format(Exceptions.GENERAL_GRID_TO_SQL_EXCEPTION, ex.Message));
                e.Cancel = true;
            }
        }

        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);

            RegisterScript();
        }

        private void RegisterScript()
        {
            // Runs the mediator request synchronously to load the current user's record. Mediator
            // must be assigned before pre-render, because this class never sets it.
            var userDto = AsyncHelpers.RunSync(async () =>
                await Mediator.Send(new GetByUserIdRequest(MembershipHelper.GetCurrentUserId())));

            Pelrobex.IManWebUI.Controls.ScriptUtils.RegisterClientScript(this, "/jscript/UserOptions.js");

            // The options string is encoded for a single-quoted JavaScript literal. The || guard
            // keeps any _userOptions that already exists on the page.
            var script = $"var _userOptions = _userOptions || new UserOptions('..', '{HttpUtility.JavaScriptStringEncode(userDto.Options)}');";
            ScriptManager.RegisterStartupScript(this, typeof(IntManAdmin), "userOptsStartup", script, true);

            Pelrobex.IManWebUI.Controls.ScriptUtils.RegisterClientScript(this, "/jscript/ScreenDivider.js");

            // Produces var screenDivider = screenDivider || new
            // ScreenDivider('Scheduler.Separator', 60);, which also reuses an existing instance.
            var sep = string.Format("var screenDivider = screenDivider || new ScreenDivider('{0}', {1});", "Scheduler.Separator", 60);
            ScriptManager.RegisterStartupScript(this, typeof(JobScheduleSetup), "screenDivider", sep, true);
        }

        protected object GetRecordValue(string fieldId)
        {
            // Reads FormEditCell without a null check. It returns null when no existing record is
            // being edited, for example while adding.
            var currentEditRecord = JobSchedulesGrid.FormEditCell.CurrentEditRecord;

            if (currentEditRecord != null)
                return currentEditRecord.GetValue(fieldId);

            return null;
        }

        protected JobSchedule GetJobSchedule(GridFormEditCell container)
        {
            // An Id of 0 means a new, unsaved schedule. Any other Id is loaded from the database.
            var dbId = Convert.ToInt32(GetFieldValue(FIELD_ID, container));

            if (dbId == 0)
                return new JobSchedule();
            return HibernateQuery.Retrieve<JobSchedule>(SessionBuilderFactory.CurrentBuilder, dbId);
        }

        protected string GetFieldValue(string fieldName, GridFormEditCell container)
        {
            // A null record and a null value both map to an empty string.
            var record = container.CurrentRecord;
            if (record == null)
                return string.Empty;
            var value = record.GetValue(fieldName);
            if (value == null)
                return string.Empty;
            return value.ToString();
        }

        private IEnumerable<IntegrationInstance> GetAllowedJobs()
        {
            // Admins see every integration. Other users see only those where the role provider
            // grants the schedule role for that integration id.
            var user = (PelrobexMembershipUser) System.Web.Security.Membership.GetUser();
            var roleProvider = Roles.Provider as PelrobexRoleProvider;

            // Take runs before Where, so the license cap is applied to all integrations in
            // retrieval order before the permission filter. For example, with MaxJobs 3 and only
            // the fourth integration permitted, a non-admin sees none.
            return HibernateQuery.RetrieveAll<IntegrationInstance>(SessionBuilderFactory.CurrentBuilder)
                .Take(MaximuumLicenseJobCount())
                .Where(i =>
                    user.IsAdmin ||
                    roleProvider.IsUserInRole(user.UserName, eSecurityRoles.eScheduleJob.ToString(), i.IntegrationId));
        }

        private int MaximuumLicenseJobCount()
        {
            // Without a license provider, without a restrictor, or when not activated, the cap is
            // int.MaxValue, so Take limits nothing.
            if (HttpSessionHelper.LicenseProvider == null || HttpSessionHelper.LicenseProvider.Restrictor == null ||
                !HttpSessionHelper.LicenseProvider.IsActivated)
                return int.MaxValue;
            return HttpSessionHelper.LicenseProvider.Restrictor.MaxJobs;
        }

        private void BindConnectionToDataSources(string jobId)
        {
            // All schedules are loaded and then filtered in memory by exact JobId match.
            var schedules = HibernateQuery.RetrieveAll<JobSchedule>(SessionBuilderFactory.CurrentBuilder)
                .Where(i => i.JobId == jobId).ToList();

            JobSchedulesGrid.DataSource = schedules;
            JobSchedulesGrid.DataBind();

            // Rebinding the checkbox re-evaluates its data-binding expressions for the current
            // selection.
            PauseSchedulesChkBox.DataBind();
        }
    }
}
