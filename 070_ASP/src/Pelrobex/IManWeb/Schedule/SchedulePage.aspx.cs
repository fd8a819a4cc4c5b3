/*
 * Builds the schedule administration page entirely in code, without markup. FrameworkInitialize
 * picks the master page, culture, title and request-validation mode, then registers
 * BuildMainContent as the content of the master's main placeholder. That content puts a
 * conditional UpdatePanel (job drop-down, pause check box and a Syncfusion grouping grid) above an
 * error callback control and a job viewer user control. The built controls are stored in members
 * this class does not declare, so the base page owns them and their event handlers. Their
 * DataBinding handlers read values such as the allowed jobs, HasSchedulesAssigned, PauseSchedules
 * and the edited schedule, so the controls show state only once DataBind runs.
 */
using Pelrobex.IManWebUI.Base;
using Pelrobex.IManWebUI.Enums;
using Pelrobex.IManWebUI.Schedule;
using Syncfusion.Grouping;
using Syncfusion.Web.UI.WebControls.Grid.Grouping;
using Syncfusion.Web.UI.WebControls.Grid.Grouping.Common;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

namespace Pelrobex.IManWeb.Schedule
{
    /// <summary>
    /// Adds only control construction and data-binding hooks; values and event handlers come from
    /// the base SchedulePage.
    /// </summary>
    public class SchedulePage : Pelrobex.IManWebUI.Schedule.SchedulePage
    {
        #region Initialisation Code

        /// <summary>
        /// Runs ahead of the page lifecycle events, so the master page and content template are in
        /// place before the master is applied.
        /// </summary>
        protected override void FrameworkInitialize()
        {
            base.FrameworkInitialize();
            MasterPageFile = "~/IntManAdmin.Master";
            InitializeCulture();
            // The key must match a ContentPlaceHolder ID in IntManAdmin.Master, or the content has
            // no place to render.
            AddContentTemplate("MainContentPlaceHolder", new CompiledTemplateBuilder(BuildMainContent));
            // Convert.ToString turns a missing resource (null) into an empty string rather than
            // throwing.
            Title = Convert.ToString(GetGlobalResourceObject("IManAdmin", "PAGE_NAME_SCHEDULE"), CultureInfo.CurrentCulture);
            // Disabled here, request validation is also off for child controls left at the Inherit
            // mode.
            ValidateRequestMode = ValidateRequestMode.Disabled;
        }

        private void BuildMainContent(Control container)
        {
            container.Controls.Add(new LiteralControl("\r\n    <div id=\"formlayout\">\r\n        <div class=\"schedulecontent\">\r\n            "));
            container.Controls.Add(BuildSchedulesUpdatePanel());
            container.Controls.Add(new LiteralControl("\r\n            "));

            // The out parameter hands the loaded control back through the ErrorSaveCallback
            // member, so it is set before ClientObjectID is assigned.
            LoadUserControl("~/SaveCallBack/SaveCallBackControl.ascx", "ErrorSaveCallback", out ErrorSaveCallback);
            ErrorSaveCallback.ClientObjectID = "errorReport";
            container.Controls.Add(ErrorSaveCallback);

            container.Controls.Add(new LiteralControl("\r\n        </div>\r\n        <div class=\"schedulecontent\">\r\n            "));

            LoadUserControl("~/Schedule/JobViewer.ascx", "JobViewer", out JobViewer);
            container.Controls.Add(JobViewer);

            container.Controls.Add(new LiteralControl("\r\n        </div>\r\n    </div>\r\n"));
        }

        /// <summary>
        /// The cast throws InvalidCastException if the .ascx does not produce a T, and the ID is
        /// given before the control joins the tree.
        /// </summary>
        private void LoadUserControl<T>(string virtualPath, string id, out T control) where T : Control
        {
            control = (T)LoadControl(virtualPath);
            control.ID = id;
        }

        /// <summary>
        /// Conditional mode refreshes the panel only for its own triggers, postbacks from its
        /// children or an explicit Update call, not for every partial postback on the page.
        /// </summary>
        private UpdatePanel BuildSchedulesUpdatePanel()
        {
            SchedulesUpdatePanel = new UpdatePanel();
            SchedulesUpdatePanel.ContentTemplate = new CompiledTemplateBuilder(BuildScheduleContent);
            SchedulesUpdatePanel.UpdateMode = UpdatePanelUpdateMode.Conditional;
            SchedulesUpdatePanel.ID = "SchedulesUpdatePanel";
            return SchedulesUpdatePanel;
        }

        /// <summary>
        /// The UpdatePanel instantiates this template into its content container, so the drop-down,
        /// check box and grid all sit inside the partial-update region.
        /// </summary>
        private void BuildScheduleContent(Control container)
        {
            container.Controls.Add(new LiteralControl("\r\n                    <h3>Job Setup</h3>\r\n                    <p>\r\n                        <span class=\"inputname\">Job Id</span>\r\n                        "));
            container.Controls.Add(BuildJobDropDown());
            container.Controls.Add(new LiteralControl("\r\n                    </p>\r\n                    <p>\r\n                        <span class=\"inputname\">Pause Schedules</span>\r\n                        "));
            container.Controls.Add(BuildPauseSchedulesChkBox());
            container.Controls.Add(new LiteralControl("\r\n                    </p>\r\n                    "));
            container.Controls.Add(BuildJobSchedulesGrid());
            container.Controls.Add(new LiteralControl("\r\n                "));
        }

        /// <summary>
        /// AutoPostBack makes each new selection post back and raise SelectedIndexChanged.
        /// Key/Value as the bound fields fit a source of key/value pairs.
        /// </summary>
        private DropDownList BuildJobDropDown()
        {
            JobDropDown = new DropDownList();
            JobDropDown.ApplyStyleSheetSkin(this);
            JobDropDown.ID = "JobDropDown";
            JobDropDown.DataValueField = "Key";
            JobDropDown.AutoPostBack = true;
            JobDropDown.DataTextField = "Value";
            JobDropDown.DataBinding += OnJobDropDownDataBinding;
            JobDropDown.SelectedIndexChanged += JobDropDown_SelectedIndexChanged;
            return JobDropDown;
        }

        /// <summary>
        /// DataBinding is raised before the list reads its source, so assigning DataSource here
        /// takes effect in the same bind. The job list is fetched only when DataBind is called.
        /// </summary>
        private void OnJobDropDownDataBinding(object sender, EventArgs e)
        {
            DropDownList dropDown = (DropDownList)sender;
            dropDown.DataSource = GetAllowedUserJobs();
        }

        private CheckBox BuildPauseSchedulesChkBox()
        {
            PauseSchedulesChkBox = new CheckBox();
            PauseSchedulesChkBox.ApplyStyleSheetSkin(this);
            PauseSchedulesChkBox.ID = "PauseSchedulesChkBox";
            PauseSchedulesChkBox.AutoPostBack = true;
            PauseSchedulesChkBox.DataBinding += OnPauseSchedulesChkBoxDataBinding;
            PauseSchedulesChkBox.CheckedChanged += PauseSchedulesChkBox_CheckedChanged;
            return PauseSchedulesChkBox;
        }

        /// <summary>
        /// With no schedules assigned the box is shown but disabled, and its checked state still
        /// mirrors PauseSchedules.
        /// </summary>
        private void OnPauseSchedulesChkBoxDataBinding(object sender, EventArgs e)
        {
            CheckBox checkBox = (CheckBox)sender;
            checkBox.Enabled = HasSchedulesAssigned;
            checkBox.Checked = PauseSchedules;
        }

        /// <summary>
        /// Callbacks are off, so grid actions use ordinary postbacks, which the surrounding
        /// UpdatePanel turns into partial updates. A row double-click also posts back.
        /// </summary>
        private GridGroupingControl BuildJobSchedulesGrid()
        {
            JobSchedulesGrid = new GridGroupingControl();
            JobSchedulesGrid.ApplyStyleSheetSkin(this);
            JobSchedulesGrid.EnableCallbacks = false;
            JobSchedulesGrid.ID = "JobSchedulesGrid";
            JobSchedulesGrid.AutoFormat = "VS 2008";
            JobSchedulesGrid.ShowGroupDropArea = false;
            // The bound data is cached in the server-side session so the grid can rebuild records on
            // postback without re-querying; large schedule lists grow the session size.
            JobSchedulesGrid.DataSourceCachingMode = DataSourceCachingMode.Session;
            JobSchedulesGrid.PostBackOnRowDblClick = true;
            BuildTableDescriptor(JobSchedulesGrid.TableDescriptor);
            BuildButtonBars(JobSchedulesGrid.ButtonBars);
            JobSchedulesGrid.DataBinding += OnJobSchedulesGridDataBinding;
            JobSchedulesGrid.BarButtonItemClicked += JobSchedulesGrid_BarButtonItemClicked;
            JobSchedulesGrid.PreRender += JobSchedulesGrid_PreRender;
            JobSchedulesGrid.ExceptionRaised += JobSchedulesGrid_ExceptionRaised;
            JobSchedulesGrid.RecordDeleting += JobSchedulesGrid_RecordDeleting;
            return JobSchedulesGrid;
        }

        /// <summary>
        /// The grid still renders when HasSchedulesAssigned is false, but disabled, so its button
        /// bar and editing cannot be used.
        /// </summary>
        private void OnJobSchedulesGridDataBinding(object sender, EventArgs e)
        {
            GridGroupingControl grid = (GridGroupingControl)sender;
            grid.Enabled = HasSchedulesAssigned;
        }

        /// <summary>
        /// Add, edit and remove are all allowed, and editing opens a dialog built from
        /// BuildScheduleForm rather than inline cells.
        /// </summary>
        private void BuildTableDescriptor(GridTableDescriptor table)
        {
            table.FormModeTemplate = new CompiledTemplateBuilder(BuildScheduleForm);
            table.AllowNew = true;
            table.AllowEdit = true;
            table.AllowRemove = true;
            table.FormEditMode = TableEditMode.DialogForm;
            // The top-level group caption is emptied and hidden, so no group header row appears
            // above the records.
            table.TopLevelGroupOptions.CaptionText = "";
            table.TopLevelGroupOptions.ShowCaption = false;

            // Every record field gets a descriptor, but only the two listed in VisibleColumns
            // below are displayed.
            AddColumn(table.Columns, "Id", "Id", "Id", 300);
            AddColumn(table.Columns, "Description", "Description", "Description", 300);
            AddColumn(table.Columns, "Frequency", "Frequency", "Schedule Type", 200);
            // A null name makes AddColumn leave Name at the descriptor's default; only the mapping
            // and header are set.
            AddColumn(table.Columns, null, "FrequencyName", "Frequency Type", 200);
            AddColumn(table.Columns, "SecondInterval", "SecondInterval", "SecondInterval", 300);
            AddColumn(table.Columns, "MinuteInterval", "MinuteInterval", "MinuteInterval", 300);
            AddColumn(table.Columns, "HourInterval", "HourInterval", "HourInterval", 300);
            AddColumn(table.Columns, "DayInterval", "DayInterval", "DayInterval", 300);
            AddColumn(table.Columns, "WeekInterval", "WeekInterval", "WeekInterval", 300);
            AddColumn(table.Columns, "MonthInterval", "MonthInterval", "MonthInterval", 300);
            AddColumn(table.Columns, "YearInterval", "YearInterval", "YearInterval", 300);
            AddColumn(table.Columns, "LogonUser", "LogonUser", "LogonUser", 300);
            AddColumn(table.Columns, "Password", "Password", "Password", 300);
            AddColumn(table.Columns, "UniqueClientId", "UniqueClientId", "UniqueClientId", 300);
            AddColumn(table.Columns, "StartDate", "StartDate", "StartDate", 300);
            AddColumn(table.Columns, "EndDate", "EndDate", "EndDate", 300);
            AddColumn(table.Columns, "LastEdit", "LastEdit", "LastEdit", 300);
            AddColumn(table.Columns, "LastRunDate", "LastRunDate", "LastRunDate", 300);

            // A non-empty VisibleColumns list limits display to Description and FrequencyName. Id,
            // intervals, logon data and dates stay off screen.
            table.VisibleColumns.Add(new GridVisibleColumnDescriptor { Name = "Description" });
            table.VisibleColumns.Add(new GridVisibleColumnDescriptor { Name = "FrequencyName" });

            // Repeats DialogForm in EditFormSettings so both settings agree on dialog editing.
            table.EditFormSettings = new EditFormSettings { FormEditMode = TableEditMode.DialogForm };
            table.CurrentRecordContextChange += Table_CurrentRecordContextChange;
        }

        /// <summary>
        /// When name is null the assignment is skipped. For example, ("Id", "Id", "Id", 300) sets
        /// all four properties, but (null, "FrequencyName", ...) sets only the last three.
        /// </summary>
        private static void AddColumn(GridColumnDescriptorCollection columns, string name, string mappingName, string headerText, int width)
        {
            GridColumnDescriptor column = new GridColumnDescriptor();
            if (name != null)
                column.Name = name;
            column.MappingName = mappingName;
            column.HeaderText = headerText;
            column.Width = width;
            columns.Add(column);
        }

        /// <summary>
        /// The grid instantiates this template each time a record is added or edited. The setup
        /// control and an empty ExceptionLabel are placed inside the dialog.
        /// </summary>
        private void BuildScheduleForm(Control container)
        {
            container.Controls.Add(new LiteralControl("\r\n                                <div>\r\n                                    "));

            JobScheduleSetup setup = (JobScheduleSetup)LoadControl("~/Schedule/JobScheduleSetup.ascx");
            setup.ID = "JobScheduleSetup";
            setup.DataBinding += OnJobScheduleSetupDataBinding;
            container.Controls.Add(setup);

            container.Controls.Add(new LiteralControl("\r\n                                </div>\r\n                                "));

            Label exceptionLabel = new Label();
            exceptionLabel.ApplyStyleSheetSkin(this);
            exceptionLabel.ID = "ExceptionLabel";
            exceptionLabel.Text = "";
            container.Controls.Add(exceptionLabel);

            container.Controls.Add(new LiteralControl("\r\n                            "));
        }

        /// <summary>
        /// The template's binding container is the grid's GridFormEditCell, and the cast throws if
        /// the control is bound anywhere else. GetJobSchedule turns that cell into the schedule
        /// shown in the form.
        /// </summary>
        private void OnJobScheduleSetupDataBinding(object sender, EventArgs e)
        {
            JobScheduleSetup setup = (JobScheduleSetup)sender;
            GridFormEditCell cell = (GridFormEditCell)setup.BindingContainer;
            setup.JobSchedule = GetJobSchedule(cell);
        }

        /// <summary>
        /// Static because it touches only the collection passed in. The array order is the order of
        /// the buttons on the single navigator bar.
        /// </summary>
        private static void BuildButtonBars(ButtonBarCollection buttonBars)
        {
            NavigatorBar navigator = new NavigatorBar();
            navigator.ButtonBackColor = SystemColors.Control;

            ButtonBarItemType[] itemTypes =
            {
                ButtonBarItemType.First,
                ButtonBarItemType.Separator,
                ButtonBarItemType.AddNew,
                ButtonBarItemType.Edit,
                ButtonBarItemType.Delete,
                ButtonBarItemType.Update,
                ButtonBarItemType.Cancel
            };
            // Each item type becomes one button, so the bar holds seven items including the
            // separator.
            foreach (ButtonBarItemType itemType in itemTypes)
                navigator.BarItems.Add(new ButtonBarItem { ButtonBarItemType = itemType });

            buttonBars.Add(navigator);
        }

        #endregion
    }
}
