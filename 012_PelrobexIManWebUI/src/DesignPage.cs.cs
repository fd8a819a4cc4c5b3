/*
 * Drives the job designer page, where a user creates, opens, edits, saves and deletes job
 * definitions and edits their options, report groups, alert group and per-role user permissions.
 * On every request PageLoad restores the working definition into _jobDef from HttpSessionHelper,
 * and each handler changes that object or the controls bound to it. SaveJob copies control values
 * back, commits permissions and report group edits, persists through JobDefinitionLoader and sends
 * an add/update command through ControlQueueSender. Some actions would discard unsaved changes or
 * meet an open or auto-saved copy; these store a LoadJobDefinitionState in a SaveCallBackControl's
 * Tag and show a prompt, and the confirm handlers read that Tag to finish the deferred step.
 * Page_PreRender registers the startup scripts that create the client tab control and load the
 * diagram model.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Web.UI.WebControls;
using System.Web.Security;
using Newtonsoft.Json.Linq;
using Pelrobex.Data.Repository.Integration;
using Pelrobex.JobDefinition;
using Pelrobex.JobDefinition.TransformConfig;
using Pelrobex.Utils;
using System.Web.UI;
using Pelrobex.Utils.AsyncUtils;
using Pelrobex.Utils.Collections;
using Pelrobex.Utils.Exceptions;
using Pelrobex.Utils.Xml;
using Pelrobex.Data.Repository;
using EmailGroup = Pelrobex.Data.Repository.EmailGrp;
using Pelrobex.Data.Repository.HttpListenerEndpoints;
using Pelrobex.IManWebUI.Design;
using Pelrobex.Log;
using Pelrobex.Membership;
using Pelrobex.Resources;
using Pelrobex.IManWebUI.Controls;
using SF = Pelrobex.IManWebUI.Resources.IManAdmin;
using Pelrobex.IManWebUI.Resources;
using Pelrobex.JobDefinition.Update;
using System.Threading;
using Pelrobex.Data.Transform.HttpListener;
using Pelrobex.Data.Transform.HttpListener.Interchange.Control;
using Pelrobex.Data.Repository.Integration.Designer;
using MediatR;

namespace Pelrobex.IManWebUI;

using JobDefinition = Pelrobex.JobDefinition.JobDefinition;
using JobDefinitionOpenFileType = Pelrobex.JobDefinition.JobDefinitionOpenFileType;

public class DesignPage : Page
{
    /// <summary>
    /// Control fields that the page framework fills from the markup by matching control IDs; the
    /// handlers below read and write them directly rather than looking controls up.
    /// </summary>
    protected UpdatePanel JobHeaderUpdatePanel;
    protected TextBox NewJobIdTextBox;
    protected Button AddNewJobButton;
    protected DropDownList JobIdDD;
    protected Button EditJobButton;
    protected DeleteWithConfirmButton RemoveJobButton;
    protected Button UploadJobButton;
    protected Panel JobOptionsPanel;
    protected TextBox DescriptionTextBox;
    protected NumericTextbox ConcurrentInstancesNumTextBox;
    protected TextBox CommentTextBox;
    protected SaveCallBackControl JobSaveCallBack;
    protected SaveCallBackControl OpenAutoSaveCallBack;
    protected UpdatePanel SaveButtonUpdatePanel;
    protected Button SaveButtonP1;
    protected SaveCallBackControl ConfirmDeleteCallBack;
    protected UpdatePanel TransformDesignUpdatePanel;
    protected Button SaveButtonP2;
    protected UpdatePanel AuditPageUpdatePanel;
    protected TextBox ReportGrpTextBox;
    protected Button AddNewRptGrpButton;
    protected DropDownList ReportGroupDropDown;
    protected DeleteWithConfirmButton RemoveRptGrpButton;
    protected Panel ReportGroupPanel;
    protected DropDownList EmailGroupDropDown;
    protected TextBox EmailSubjectTextBox;
    protected Panel AlertPanel;
    protected DropDownList AlertGroupDropDown;
    protected Panel AuditReportGroup;
    protected CheckBox ContinueNoDataChkBox;
    protected DropDownList SendAuditReportDropDown;
    protected Panel DefaultBehaviourPanel;
    protected DropDownList TfmErrorActionDropDown;
    protected DropDownList TfmFailActionDropDown;
    protected Panel DebugPanel;
    protected CheckBox WriteDebugDataChkBox;
    protected UpdatePanel SecurityUpdatePanel;
    protected DropDownList PermissionDropDown;
    protected DualList JobSecurityDualList;
    protected SaveCallBackControl ErrorSaveCallback;

    /// <summary>
    /// Passed to Master.SetSelectedPageIndex on the first request so the master's tab strip shows
    /// this page as selected.
    /// </summary>
    private const int TAB_STRIP_PAGE_INDEX = 0;
    /// <summary>
    /// Every session key below shares this prefix, e.g. the selected permission is stored under
    /// "DesignPageSelectedPermission".
    /// </summary>
    private const string SESSION_VAR_PREFIX = @"DesignPage";
    private const string SESSION_VAR_SELECTED_PERMISSION = SESSION_VAR_PREFIX + "SelectedPermission";


    /// <summary>
    /// Key for a Dictionary mapping role name to the users edited for that role but not yet
    /// committed; SaveUsers writes it, GetAuthenticatedUsers prefers it, CommitPermittedUsers
    /// writes it to the role provider, ClearJobControls drops it.
    /// </summary>
    private const string SESSION_VAR_PERMS_TMP_STORE = SESSION_VAR_PREFIX + "PermissionTmpStore";
    private const string SESSION_VAR_SHOW_DEL_DIALOG = SESSION_VAR_PREFIX + "ShowDeleteDialog";
    /// <summary>
    /// Errors queued in the session under this key are shown by Page_PreRender and then removed, so
    /// each is displayed once.
    /// </summary>
    private const string SESSION_VAR_ERR_LIST = SESSION_VAR_PREFIX + "ErrorList";

    /// <summary>
    /// ViewState key holding the hash of the report group whose values currently sit in the edit
    /// controls; it survives postbacks so SaveReportGroup writes back to the group that was loaded.
    /// </summary>
    private const string VIEWSTATE_VAR_RPTGRP_DDVAL = "ReportGroupDropDownValue";

    /// <summary>
    /// Re-types the master page so the designer can call SetSelectedPageIndex, InvokeEventCallback
    /// and subscribe to MasterPageEvent.
    /// </summary>
    public new IntManAdmin Master => (IntManAdmin)base.Master;

    /// <summary>
    /// Role whose users the dual list is currently showing; it yields an empty string when nothing
    /// is stored, and SaveUsers files the list's right-hand items under this role.
    /// </summary>
    private string SelectedSecurityPermission
    {
        get
        {
            object value = HttpSessionHelper.GetSessionVariable(SESSION_VAR_SELECTED_PERMISSION);
            return value == null ? string.Empty : value.ToString();
        }
        set => HttpSessionHelper.SetSessionVariable(this, SESSION_VAR_SELECTED_PERMISSION, value);
    }

    /// <summary>
    /// Injected services; call sites use the null-forgiving operator, so these must be set before
    /// any handler runs or a NullReferenceException follows.
    /// </summary>
    public IMediator? Mediator { get; set; }

    public JobDefinitionLoader? JobDefinitionLoader { get; set; }

    public JobDefinitionUpdater? JobDefinitionUpdater { get; set; }

    public ControlQueueSender? ControlQueueSender { get; set; }

    /// <summary>The designer sessions' open jobs (the auto-saver's store), per tenant.</summary>
    public InMemoryJobDefinitionStore? JobDefinitionStore { get; set; }

    public Pelrobex.Tenancy.Model.ITenantProvider? TenantProvider { get; set; }

    protected void AddNewJobButton_Click(object sender, EventArgs e)
    {
        AddNewJob();
    }

    /// <summary>
    /// Validates and trims the typed id; an empty id does nothing except clear the box. If the
    /// current definition has unsaved changes, creation is deferred behind the save prompt with a
    /// NewJob state, and JobSave later calls AddNewJob(string) with the stored id.
    /// </summary>
    private void AddNewJob()
    {
        var newJobId = NewJobIdTextBox.Text.Trim();
        var invalidChars = ValidateNoPathCharacters(newJobId.ToCharArray());

        if (invalidChars == null)
        {
            if (!string.IsNullOrEmpty(newJobId))
            {
                if (_jobDef == null 
                    || !AsyncHelpers.RunSync(async () => await JobDefinitionLoader!.IsModified(_jobDef)))
                {
                    AddNewJob(NewJobIdTextBox.Text.Trim());
                }
                else
                {
                    JobSaveCallBack.Tag = new LoadJobDefinitionState
                    {
                        Event = SaveCallbackEvent.NewJob,
                        NewJobId = newJobId
                    };
                    JobSaveCallBack.ShowSave();
                }
            }
            NewJobIdTextBox.Text = string.Empty;
        }
        else
        {
            // A rejected id leaves the text box unchanged so the user can correct it; e.g.
            // "Orders/2" reports "/" as invalid.
            HandleError("Windows path characters not allowed in JobId: " + invalidChars + " is invalid.");
        }
    }

    /// <summary>
    /// Joins the invalid path and invalid file name character sets into one array and returns the
    /// first set member found anywhere in the input, or null when none occurs. The order of the
    /// result follows the set, not the input.
    /// </summary>
    private string? ValidateNoPathCharacters(char[] chars)
    {
        char[] invalidCharsFile = new char[Path.GetInvalidPathChars().Length + Path.GetInvalidFileNameChars().Length];
        Path.GetInvalidPathChars().CopyTo(invalidCharsFile, 0);
        Path.GetInvalidFileNameChars().CopyTo(invalidCharsFile, Path.GetInvalidPathChars().Length);

        foreach (char item in invalidCharsFile)
        {
            if (chars.Contains(item))
                return item.ToString();
        }

        return null;
    }

    protected void EditJobButton_Click(object? sender, EventArgs e)
    {
        EditButton();
    }

    /// <summary>
    /// Checks run in a fixed order: an empty selection returns; unsaved changes in the current job
    /// raise the save prompt (LoadJob state) before anything is replaced; a copy already open in
    /// the store raises the SessionOpen prompt; otherwise the job is opened with the Undefined file
    /// type, which can raise IntegrationHasAutoSavedException and lead to the AutoSaveOpen prompt.
    /// </summary>
    private void EditButton()
    {
        try
        {
            // Load definition from db
            var jobId = JobIdDD.SelectedValue;
            if (string.IsNullOrWhiteSpace(jobId))
            {
                return;
            }

            // first check the current definition for modification
            if (_jobDef != null && AsyncHelpers.RunSync(async () => await JobDefinitionLoader!.IsModified(_jobDef)))
            {
                // the currnet definition has been modified. create click prompt to save or 
                JobSaveCallBack.Tag = new LoadJobDefinitionState
                {
                    Event = SaveCallbackEvent.LoadJob,
                    NewJobId = jobId
                };
                JobSaveCallBack.ShowSave();
                return;
            }

            // Answering open on this prompt reaches OpenAutoSaveCallBackSave, which takes the
            // definition out of the store with GetAndRemoveOpenedJobDefinition and loads it.
            if (JobDefinitionStore!.IsJobDefinitionOpen(TenantProvider!, jobId))
            {
                // The differed question gets asked when the job is selected and autosaved data exists...
                // If it Only gets asked when the user selects edit then the logic for toggling the tabs and panels needs to occur in the javascript (messy)...
                // Not sure what the best option is...
                // I have opted to ask them when they select open in the call back , fairly standard in visual studio (not so much in chrome)

                OpenAutoSaveCallBack.Tag = new LoadJobDefinitionState
                {
                    Event = SaveCallbackEvent.SessionOpen,
                    NewJobId = jobId
                };
                OpenAutoSaveCallBack.ConfirmationTitle = SF.DESIGN_PAGE_INTEGRATION_ALREADY_OPEN_TITLE;
                OpenAutoSaveCallBack.ConfirmationText = string.Format(SF.DESIGN_PAGE_INTEGRATION_ALREADY_OPEN, jobId);
                OpenAutoSaveCallBack.SaveButtonText = SF.DESIGN_PAGE_INTEGRATION_ALREADY_OPEN_OPEN_BTN;
                OpenAutoSaveCallBack.CancelButtonText = SF.DESIGN_PAGE_INTEGRATION_ALREADY_OPEN_CANCEL_BTN;

                OpenAutoSaveCallBack.ShowSave();
                return;
            }
            try
            {
                var integrationInstance = RetrieveIntegrationInstance(jobId);
                var jobDefinition = AsyncHelpers.RunSync(async () => await JobDefinitionLoader!.OpenJobDefinition(integrationInstance, JobDefinitionOpenFileType.Undefined));
                LoadJob(jobDefinition);
            } 
            catch (Pelrobex.JobDefinition.Model.IntegrationHasAutoSavedException ex)
            {
                var saveMsg = string.Format(SF.DESIGN_PAGE_INTEGRATION_HAS_AUTOSAVED_VERSION, ex.AutoSavedDate, ex.SavedDate);

                //  prevent XSS in exception message
                var safeMsg = Server.HtmlEncode(saveMsg).Replace(Environment.NewLine, "<br />");
                // Encoding runs before the newline replacement, so the inserted <br /> tags stay
                // markup while the dates and message text are shown as plain text.
                OpenAutoSaveCallBack.ConfirmationText = safeMsg;
                OpenAutoSaveCallBack.Tag = new LoadJobDefinitionState
                {
                    Event = SaveCallbackEvent.AutoSaveOpen,
                    NewJobId = jobId
                };
                OpenAutoSaveCallBack.ShowSave();
            }
        }
        catch (Exception ex)
        {
            HandleError(ex);
        }
    }

    protected void RemoveJobButton_Click(object? sender, EventArgs e)
    {
        RemoveJobAsync();
    }


    /// <summary>
    /// Acts on the job chosen in the picker. Presenters are closed first because CloseMetaPresenter
    /// reads _jobDef, which is cleared afterwards; the definition is then deleted and the listeners
    /// told to drop the integration. The session copy is removed, controls disabled and the picker
    /// rebound so the deleted id disappears.
    /// </summary>
    private void RemoveJobAsync()
    {
        try
        {
            CloseMetaPresenter();
            AsyncHelpers.RunSync(async () => 
                await JobDefinitionLoader!.DeleteDefinition(JobIdDD.SelectedValue.Trim()));
            
            // now tell the listeners to remove the integration
            AsyncHelpers.RunSync(async () => await Mediator!.Send(new DisassociateJobCommand(JobIdDD.SelectedValue), CancellationToken.None));
            
            HttpSessionHelper.RemoveSessionVariable(SF.SESS_VAR_JOB_DEFINITION);
            _jobDef = null;
            ResetControls(false);
            NewJobIdTextBox.Text = string.Empty;
            BindJobIdDD();
            JobHeaderUpdatePanel.Update();
        }
        catch (Exception ex)
        {
            HandleError(ex);
        }
    }

    /// <summary>
    /// Any exception from the null check, licence validation, option conversion or persistence is
    /// shown through HandleError instead of propagating.
    /// </summary>
    protected void SaveButton_Click(object sender, EventArgs e)
    {
        Validate();

        try
        {
            SaveJob();
        }
        catch (Exception ex)
        {
            HandleError(ex);
        }
    }

    protected void JobSaveCallBack_Confirm(object sender, SaveCallBackEventArgs e)
    {
        JobSave(e);
    }

    /// <summary>
    /// Runs for both answers of the save prompt: when the user chose save, the current job is saved
    /// first, and either way the deferred action stored in the Tag then runs. SessionOpen and
    /// AutoSaveOpen states never arrive here; OpenAutoSaveCallBackSave handles them.
    /// </summary>
    private void JobSave(SaveCallBackEventArgs e)
    {
        try
        {
            if (e.CallBackType == SaveCallBackEventTypeEnum.CallBackSave)
            {
                CheckJobDefinitionValid();
                SaveJob();
            }

            var args = (LoadJobDefinitionState)e.Tag;
            switch (args.Event)
            {
                case SaveCallbackEvent.MasterPageEvent:
                    // The page is unloaded before the cancelled master page event is replayed, so
                    // the next page starts without this job in the session.
                    ClearAndUnloadPage();
                    // This doesnt fully fire the event (it looses the sender and event ingo)... should be rewritten... 
                    Master.InvokeEventCallback(args.Tag as MasterPageEventArgs);
                    break;
                case SaveCallbackEvent.LoadJob:
                    var integrationInstance = RetrieveIntegrationInstance(args.NewJobId);
                    // Uses PelrobexFile, not PelrobexFileNoAutoSave, so this path never raises the
                    // auto-saved prompt that EditButton shows.
                    LoadJob(AsyncHelpers.RunSync(async () => await JobDefinitionLoader!.OpenJobDefinition(integrationInstance, JobDefinitionOpenFileType.Saved)));
                    break;
                case SaveCallbackEvent.NewJob:
                    AddNewJob(args.NewJobId);
                    break;
            }
        }
        catch (Exception ex)
        {
            HandleError(ex);
        }
    }

    /// <summary>
    /// Clears the controls, adopts the definition, moves its load errors into the error display and
    /// clears them so later calls such as RemoveRptGrpButton_Click do not show them again. It then
    /// stores the definition in the session, enables and binds the controls, selects the job in the
    /// picker and queues the diagram script. The final Update calls make these UpdatePanels
    /// re-render in a partial postback.
    /// </summary>
    private void LoadJob(JobDefinition jobDefinition)
    {
        ClearJobControls();

        ArrayList errList = new ArrayList();
        _jobDef = jobDefinition;

        // Handle errors
        HandleErrorList(new ArrayList(_jobDef.Errors.ToArray()));
        _jobDef.Errors.Clear();
        // Display the job definition
        HttpSessionHelper.SetSessionVariable(this, SF.SESS_VAR_JOB_DEFINITION, _jobDef);
        ResetControls(true);
        SetPageTitle(jobDefinition);

        // Select item in job id picker
        ControlHelperFunctions.SetDropDownSelectedItem(JobIdDD, jobDefinition.JobId);
        //Load the diagram scripts
        InitialiseDiagramScript();

        // Display any errors encountered
        if (errList.Count != 0)
        {
            HandleErrorList(errList);
        }

        RemoveJobButton.Enabled = true;
        JobHeaderUpdatePanel.Update();
        AuditPageUpdatePanel.Update();
        SecurityUpdatePanel.Update();
        SaveButtonUpdatePanel.Update();
    }

    /// <summary>
    /// E.g. job id "ORD01" with name "Orders import" gives "&lt;page name&gt; - ORD01 - Orders
    /// import".
    /// </summary>
    private void SetPageTitle(JobDefinition jobDefinition)
    {
        Page.Title = SF.PAGE_NAME_DESIGN + " - " + jobDefinition.JobId + " - " + jobDefinition.JobName;
    }

    /// <summary>
    /// Travels in a callback control's Tag from the prompt to its confirm handler: Event chooses
    /// the deferred action, NewJobId names the target job, and Tag carries the cancelled
    /// MasterPageEventArgs for MasterPageEvent.
    /// </summary>
    class LoadJobDefinitionState
    {
        public SaveCallbackEvent Event { get; set; }
        public string NewJobId { get; set; }
        public string ExistingJobId { get; set; }
        public object Tag { get; set; }
    }
    
    /// <summary>
    /// Serialised to JSON and handed to the client-side DiagramMgr constructor or its loadModel
    /// call.
    /// </summary>
    class DiagramModelOptions
    { 
        public PaletteModel PaletteModel { get; set; }  
        public JObject DiagramModel { get; set; }   
    }

    /// <summary>
    /// SessionOpen and AutoSaveOpen are set on OpenAutoSaveCallBack and handled by
    /// OpenAutoSaveCallBackSave; LoadJob, NewJob and MasterPageEvent are set on JobSaveCallBack and
    /// handled by JobSave.
    /// </summary>
    private enum SaveCallbackEvent
    {
        SessionOpen,
        AutoSaveOpen,
        LoadJob,
        NewJob,
        MasterPageEvent
    }

    /// <summary>
    /// Called from LoadJob and from Page_PreRender; does nothing when no job is loaded. The
    /// generated script reuses an existing _diagrammer and only constructs one when none exists, so
    /// repeated registration reloads the model instead of creating a second diagram.
    /// </summary>
    private void InitialiseDiagramScript()
    {
        if(_jobDef == null)
        {
            return;
        }
        
        // Invoke the diagramming logic and offer it the palette and job definition
        Pelrobex.IManWebUI.Controls.ScriptUtils.RegisterClientScript(this, "/Design/Diagrammer.js", true);
        var diagramOptions = new DiagramModelOptions();
        diagramOptions.PaletteModel = PaletteModel.GenerateModel();
        diagramOptions.DiagramModel = JobDefinitionJSONTransformer.ToJSON(_jobDef);
        Pelrobex.IManWebUI.Controls.ScriptUtils.RegisterClientScript(this, "/jscript/ej2.min.js", false);
        Pelrobex.IManWebUI.Controls.ScriptUtils.RegisterClientScript(this, "/jscript/bootstrap.min.js", false);

        var sDiagramOptions = JSONConverter.SerializeObject(diagramOptions);
        var serialiseDiagram = "if (_diagrammer) { _diagrammer.loadModel(" + sDiagramOptions + ") } else { var _diagrammer = new DiagramMgr(" + sDiagramOptions + "); }";
        // A fresh Guid in the key keeps ScriptManager, which ignores a second registration with
        // the same type and key, from dropping this script when it is registered twice in one
        // request.
        System.Web.UI.ScriptManager.RegisterStartupScript(this.Page, typeof(Page), this.ClientID + Guid.NewGuid().ToString(), serialiseDiagram, true);
    }

    /// <summary>
    /// Rebinding on every render keeps the picker in step with added and deleted jobs and
    /// re-evaluates the licence limit that enables AddNewJobButton.
    /// </summary>
    protected void JobHeaderUpdatePanel_PreRender(object sender, EventArgs e)
    {
        BindJobIdDD();
    }

    /// <summary>
    /// Presenters are closed and controls cleared before the existence check; on a duplicate the
    /// controls are left cleared and disabled and the thrown message is shown through HandleError.
    /// </summary>
    private void AddNewJob(string newJobId)
    {
        try
        {
            CloseMetaPresenter();
            ClearJobControls();
            if (AsyncHelpers.RunSync(async () => await JobDefinitionLoader!.JobExists(newJobId)))
            {
                ResetControls(false);
                throw new Exception(Resources.Exceptions.DESIGN_PAGE_DUPLICATE_JOB_NAME);
            }

            _jobDef = new JobDefinition { JobId = newJobId };
            // The empty definition is saved at once, so it exists in storage when LoadJob runs and
            // when the picker is rebound.
            AsyncHelpers.RunSync(async () => await JobDefinitionLoader!.SaveDefinition(_jobDef));
            HttpSessionHelper.SetSessionVariable(this, SF.SESS_VAR_JOB_DEFINITION, _jobDef);

            LoadJob(_jobDef);
            BindJobIdDD();
            JobHeaderUpdatePanel.Update();
        }
        catch (Exception ex)
        {
            HandleError(ex);
        }
    }

    /// <summary>
    /// Steps run in order: null check; licence validation, only when a provider with a restrictor
    /// exists and is activated; copying options from the controls; committing role membership;
    /// writing back the loaded report group; persisting; refreshing the title; and sending an
    /// AddUpdateCommand built from the stored integration record. Role changes are written by the
    /// provider before SaveDefinition runs, so they remain even if that save throws.
    /// </summary>
    private void SaveJob()
    {
        CheckJobDefinitionValid();
        if (HttpSessionHelper.LicenseProvider != null)
        {
            if (HttpSessionHelper.LicenseProvider.Restrictor != null 
                && HttpSessionHelper.LicenseProvider.IsActivated)
            {
                HttpSessionHelper.LicenseProvider.Restrictor.ValidateJob(_jobDef);
            }
        }
        SaveOptions();
        CommitPermittedUsers();
        SaveReportGroup(false);

        AsyncHelpers.RunSync(async () => await JobDefinitionLoader!.SaveDefinition(_jobDef));
        SetPageTitle(_jobDef);
        var sqlModel = RetrieveIntegrationInstance(_jobDef.JobId);
            
        Pelrobex.Data.Repository.Integration.AddUpdateCommand c = new Pelrobex.Data.Repository.Integration.AddUpdateCommand(sqlModel);
        ControlQueueSender.Send(c);
    }

    /// <summary>
    /// Fetches the stored integration record for a job id through the mediator, blocking until it
    /// completes.
    /// </summary>
    private IntegrationInstanceDto RetrieveIntegrationInstance(string? jobId)
    {
        return AsyncHelpers.RunSync(async () => await Mediator!.Send(new Pelrobex.Data.Repository.Integration.GetByIdRequest(jobId!, true), CancellationToken.None));
    }

    /// <summary>
    /// Starts with an empty entry so the picker can show no selection. All integrations are
    /// fetched, then only the first licence-limited count is kept; e.g. a MaxJobs of 5 with 8
    /// integrations shows the empty entry plus the first 5. Each entry shows "id - description";
    /// ToDictionary throws if two integrations share an id.
    /// </summary>
    protected void BindJobIdDD()
    {
        Dictionary<string, string> dict = new Dictionary<string, string>() { { string.Empty, string.Empty } };

        var integrations = AsyncHelpers.RunSync(async () => await Mediator!.Send(new Pelrobex.Data.Repository.Integration.GetAllRequest(int.MaxValue), CancellationToken.None));
                    
        dict.AddRange(integrations
            .Take(SetLicenseGetMaximumLicenseJobCount())
            .ToDictionary(intInstance => intInstance.IntegrationId, intInstance => intInstance.IntegrationId + " - " + intInstance.Description), DictionaryExtensions.DuplicateItemHandling.Stop);

        JobIdDD.DataSource = dict;
        JobIdDD.DataBind();
        JobIdDD.SelectedValue = _jobDef is null ? string.Empty : _jobDef.JobId;
        JobIdDD.DataBind();
    }

    /// <summary>
    /// These getters fall back to defaults when no job is loaded, e.g. JobConcurrentInstances gives
    /// 0 and JobHasMonitor false, so reading them before a job is open does not throw.
    /// </summary>
    protected string JobDescription
    {
        get
        {
            if (_jobDef == null)
                return string.Empty;

            return _jobDef.JobName;
        }
    }

    protected string JobComment
    {
        get
        {
            if (_jobDef == null)
                return string.Empty;

            return _jobDef.Comment;
        }
    }

    protected int JobConcurrentInstances
    {
        get
        {
            if (_jobDef == null)
                return 0;

            return _jobDef.ConcurrentInstances;
        }
    }

    protected bool JobHasMonitor
    {
        get
        {
            if (_jobDef == null)
                return false;

            return _jobDef.HasMonitor;
        }
    }

    /// <summary>
    /// Besides returning the limit, it sets AddNewJobButton's state: with an activated licence and
    /// MaxJobs 5, a job count of 5 disables the button and 4 enables it. Without an activated
    /// licence it returns int.MaxValue, which leaves Take in BindJobIdDD unlimited.
    /// </summary>
    private int SetLicenseGetMaximumLicenseJobCount()
    {
        var maxLicenseJobs = int.MaxValue;
        var canAddJob = HttpSessionHelper.LicenseProvider?.Restrictor is {  } && HttpSessionHelper.LicenseProvider.IsActivated;
        if (canAddJob)
        {
            maxLicenseJobs = HttpSessionHelper.LicenseProvider.Restrictor.MaxJobs;
            var jobCount = AsyncHelpers.RunSync(async () => await JobDefinitionLoader!.JobCount());
            AddNewJobButton.Enabled = maxLicenseJobs > jobCount;
        }
        else
        {
            AddNewJobButton.Enabled = true;
        }

        return maxLicenseJobs;
    }

    /// <summary>
    /// Copies the option controls into _jobDef. Enum.Parse throws if a dropdown value is not a
    /// member name of the enum, which aborts the save. The alert group is taken from the item text,
    /// so the blank first item stores an empty name. Checkbox options are stored as "True" or
    /// "False" strings, and the audit send option as its integer value in text form.
    /// </summary>
    private void SaveOptions()
    {
        _jobDef.JobName = DescriptionTextBox.Text;
        _jobDef.ConcurrentInstances = Convert.ToInt32(ConcurrentInstancesNumTextBox.Value);
        _jobDef.Comment = CommentTextBox.Text;
        _jobDef.TransformFailAction = (eTransformFailure)Enum.Parse(typeof(eTransformFailure), TfmFailActionDropDown.SelectedValue);
        _jobDef.ErrorAction = (eTransformErrorAction)Enum.Parse(typeof(eTransformErrorAction), TfmErrorActionDropDown.SelectedValue);
        _jobDef.ExceptionReportGroup = AlertGroupDropDown.SelectedItem.Text;
        // job properties
        _jobDef.JobProperties.SetProperty(GlobalResources.XML_ATTR_TFM_COORD_CONTINUE_NO_DATE_OPT, ContinueNoDataChkBox.Checked.ToString(), false);
        _jobDef.JobProperties.SetProperty(GlobalResources.XML_ATTR_TFM_COORD_AUDIT_RPT_SEND_OPT, ((int) Converter.ConvertTo<eJobSendAuditReport>(SendAuditReportDropDown.SelectedValue)).ToString(), false);
        _jobDef.JobProperties.SetProperty(GlobalResources.XML_ATTR_TFM_COORD_WRITE_DEBUG_OPT, WriteDebugDataChkBox.Checked.ToString(), false);
    }

    /// <summary>
    /// JobOptionsPanel is always rebound; security and audit controls are bound only when enabling,
    /// because AuditPageDataBind and the property getters it triggers dereference _jobDef. The
    /// startup script changes the client tabs only if _tabCtl already exists.
    /// </summary>
    private void ResetControls(bool enableControls)
    {
        // binds the transform, handling and request transform values
        JobOptionsPanel.DataBind();

        if (enableControls)
        {
            JobSecurityDualList.DataBind();
            SecurityUpdatePanel.Update();
            AuditPageDataBind();
        }

        var script = "if (_tabCtl) { _tabCtl.enableTabs(" + enableControls.ToString().ToLowerInvariant() + "); };";
        ScriptManager.RegisterStartupScript(this.Page, typeof(Page), this.ClientID + Guid.NewGuid().ToString(), script, true);
        
        JobOptionsPanel.Enabled = enableControls;
        RemoveJobButton.Enabled = enableControls;
        SaveButtonP1.Enabled = enableControls;
    }

    /// <summary>
    /// Resets the permission picker to its first role and drops uncommitted permission edits so
    /// they are not carried to the next job; the dropdown must bind at least one item or Items[0]
    /// throws.
    /// </summary>
    private void ClearJobControls()
    {
        DescriptionTextBox.Text = string.Empty;
        CommentTextBox.Text = string.Empty;

        // then do security stuff
        PermissionDropDown.DataBind();
        PermissionDropDown.SelectedIndex = 0;
        SelectedSecurityPermission = PermissionDropDown.Items[0].Value;

        HttpSessionHelper.RemoveSessionVariable(SESSION_VAR_PERMS_TMP_STORE);

        ClearAuditControls();
    }

    /// <summary>
    /// An empty list shows nothing.
    /// </summary>
    private void HandleErrorList(ArrayList errs)
    {
        if (errs.Count > 0)
        {
            ErrorSaveCallback.AddError(errs);
        }
    }

    /// <summary>
    /// With verbose UI logging the exception is written to the log and shown with its stack trace;
    /// otherwise only its message is shown.
    /// </summary>
    private void HandleError(Exception ex)
    {
        if (ConfigurationUtil.VerboseUILogging)
        {
            // log the exception
            UnhandledExceptionLogger.WriteExceptionToLog(ex);
            HandleError(ex.Message + Environment.NewLine + ex.StackTrace);
        }
        else
        {
            HandleError(ex.Message);
        }
    }

    /// <summary>
    /// Null or empty messages are ignored, so the error display never shows a blank entry.
    /// </summary>
    private void HandleError(string message)
    {
        if (!string.IsNullOrEmpty(message))
        {
            ErrorSaveCallback.AddError(message);
        }
    }

    /// <summary>
    /// SaveUsers runs before SelectedSecurityPermission changes, so the dual list's current
    /// contents are filed under the role that was shown, not the newly selected one; the rebind
    /// then shows the new role's users.
    /// </summary>
    protected void PermissionDropDown_SelectedIndexChanged(object sender, EventArgs e)
    {
        SaveUsers();
        SelectedSecurityPermission = PermissionDropDown.SelectedValue;
        JobSecurityDualList.DataBind();
    }

    protected MembershipUserCollection GetUsers()
    {
        return MembershipHelper.GetNonAdminUsers();
    }

    /// <summary>
    /// Uncommitted edits in the temporary store take precedence over the role provider, so users
    /// moved for a role survive switching roles and back. With no job loaded an empty collection is
    /// returned.
    /// </summary>
    protected ListItemCollection GetAuthenticatedUsers()
    {
        ListItemCollection users = new ListItemCollection();

        if (_jobDef != null && !string.IsNullOrEmpty(_jobDef.JobId))
        {
            string role = PermissionDropDown.SelectedValue;

            Dictionary<string, ListItemCollection> tmpStore = HttpSessionHelper.GetSessionVariable(SESSION_VAR_PERMS_TMP_STORE) as Dictionary<string, ListItemCollection>;

            if (tmpStore != null && tmpStore.ContainsKey(role))
            {
                return tmpStore[role];
            }

            PelrobexRoleProvider rp = Roles.Provider as PelrobexRoleProvider;
            string[] usersInRole = rp.GetUsersInRole(role, _jobDef.JobId);
            for (int i = 0; i <= usersInRole.GetUpperBound(0); i++)
            {
                users.Add(new ListItem(usersInRole[i]));
            }
            return users;
        }

        return users;
    }

    /// <summary>
    /// Copies the right-hand items into a new collection and files it under the currently shown
    /// role, creating the store on first use and replacing that role's earlier entry afterwards.
    /// </summary>
    private void SaveUsers()
    {
        ListItemCollection rightItems = JobSecurityDualList.RightItems;
        ListItemCollection usersToSave = new ListItemCollection();

        foreach (ListItem item in rightItems)
        {
            usersToSave.Add(new ListItem(item.Text, item.Value));
        }

        Dictionary<string, ListItemCollection> tmpStore = HttpSessionHelper.GetSessionVariable(SESSION_VAR_PERMS_TMP_STORE) as Dictionary<string, ListItemCollection>;

        if (tmpStore == null)
        {
            tmpStore = new Dictionary<string, ListItemCollection>();
            tmpStore.Add(SelectedSecurityPermission, usersToSave);
        }
        else
        {
            tmpStore[SelectedSecurityPermission] = usersToSave;
        }

        HttpSessionHelper.SetSessionVariable(SESSION_VAR_PERMS_TMP_STORE, tmpStore);
    }

    /// <summary>
    /// Replaces membership for every role in the temporary store: current users of the role for
    /// this job are removed, then the stored list is added. E.g. a role holding {a, b} with stored
    /// {b, c} ends as {b, c}. Roles never shown in the dual list are not touched. SaveUsers runs
    /// first so the store exists and holds the role on screen.
    /// </summary>
    private void CommitPermittedUsers()
    {
        SaveUsers();

        Dictionary<string, ListItemCollection> permissions = HttpSessionHelper.GetSessionVariable(SESSION_VAR_PERMS_TMP_STORE) as Dictionary<string, ListItemCollection>;

        PelrobexRoleProvider rp = Roles.Provider as PelrobexRoleProvider;
        string jobId = _jobDef.JobId;

        // Loop through all the permissions in the tmp store, and save them across
        foreach (string role in permissions.Keys)
        {

            // uses the job id and the role to retrive a list of users for the role, and deletes all those users for THAT job and THAT role
            string[] usersInRole = rp.GetUsersInRole(role, jobId);
            if (usersInRole.GetUpperBound(0) >= 0)
            {
                rp.RemoveUsersFromRoles(usersInRole, new[] { role }, jobId);
            }

            // Loop through all the users that are (now) in the permission group
            ListItemCollection itemsInRole = permissions[role];
            int count = itemsInRole.Count;
            if (count > 0)
            {
                string[] itemsToCommit = new string[count];
                for (int i = 0; i <= count - 1; i++)
                {
                    itemsToCommit[i] = itemsInRole[i].Value;
                }

                // Add the new users to the specified role and job
                rp.AddUsersToRoles(itemsToCommit, new[] { role }, jobId);
            }
        }
    }

    /// <summary>
    /// PageLoad wires this handler to both Save and Cancel; the callback type tells the two answers
    /// apart.
    /// </summary>
    private void OpenAutoSaveCallBack_Save(object sender, SaveCallBackEventArgs e)
    {
        OpenAutoSaveCallBackSave(e);
    }

    /// <summary>
    /// For SessionOpen, the save answer takes the open copy from the store and cancel does nothing.
    /// For AutoSaveOpen, the save answer opens the auto-saved version and cancel opens the saved
    /// version, so both answers load the job.
    /// </summary>
    private void OpenAutoSaveCallBackSave(SaveCallBackEventArgs e)
    {
        var callbackState = (LoadJobDefinitionState)e.Tag;
        if (callbackState.Event == SaveCallbackEvent.SessionOpen)
        {
            if (e.CallBackType == SaveCallBackEventTypeEnum.CallBackSave) //Edit
            {
                LoadJob(JobDefinitionStore!.GetAndRemoveOpenedJobDefinition(TenantProvider!, callbackState.NewJobId));
            }
        }
        else
        {
            var saveVersion = e.CallBackType == SaveCallBackEventTypeEnum.CallBackSave //Open Auto Save Version
                ? JobDefinitionOpenFileType.Autosaved
                : JobDefinitionOpenFileType.Saved;  //Open Saved Version
            var integrationInstance = RetrieveIntegrationInstance(callbackState.NewJobId);
            LoadJob(AsyncHelpers.RunSync(async () => await JobDefinitionLoader!.OpenJobDefinition(integrationInstance, saveVersion)));
        }
    }

    /// <summary>
    /// Kept in ViewState so it survives postbacks; an empty value means no group has been loaded,
    /// and SaveReportGroup then writes nothing.
    /// </summary>
    private string ReportGroupDropDownValue
    {
        get
        {
            object ddvalue = ViewState[VIEWSTATE_VAR_RPTGRP_DDVAL];
            if (ddvalue != null)
            {
                return (string)ddvalue;
            }
            return string.Empty;
        }
        set => ViewState[VIEWSTATE_VAR_RPTGRP_DDVAL] = value;
    }

    /// <summary>
    /// Returns the dropdown index of the job's error action, or 0 with no job; FindByValue yields
    /// null when no item matches, and IndexOf then gives -1.
    /// </summary>
    protected int JobTransformErrorIndex()
    {
        if (_jobDef == null)
        {
            return 0;
        }
        return TfmErrorActionDropDown.Items.IndexOf(
            TfmErrorActionDropDown.Items.FindByValue(_jobDef.ErrorAction.ToString()));
    }

    protected int JobTransformFailure()
    {
        if (_jobDef == null)
        {
            return 0;
        }
        return TfmFailActionDropDown.Items.IndexOf(
            TfmFailActionDropDown.Items.FindByValue(_jobDef.TransformFailAction.ToString()));
    }

    /// <summary>
    /// Dereferences _jobDef without a null check, so it is only valid while a job is loaded;
    /// ResetControls binds the checkboxes only when enabling.
    /// </summary>
    protected bool ContinueJobNoData => _jobDef.JobProperties.GetProperty<bool>(GlobalResources.XML_ATTR_TFM_COORD_CONTINUE_NO_DATE_OPT);


    protected bool WriteDebugData => _jobDef.JobProperties.GetProperty<bool>(GlobalResources.XML_ATTR_TFM_COORD_WRITE_DEBUG_OPT); 

    /// <summary>
    /// Requires a loaded job. Resets selections to the first item, binds the report groups and
    /// loads the first group's values into the edit controls, binds the alert group and checkboxes,
    /// then selects the audit send option stored in the job properties.
    /// </summary>
    private void AuditPageDataBind()
    {
        TfmFailActionDropDown.SelectedIndex = 0;
        TfmErrorActionDropDown.SelectedIndex = 0;
        ReportGroupDropDown.DataBind();
        ReportGroupDropDown.SelectedIndex = 0;
        EnableReportGroupDeleteButton();

        EmailGroupDropDown.DataBind();
        EmailGroupDropDown.SelectedIndex = 0;

        LoadReportGroup(ReportGroupDropDown.SelectedValue);
        BindAndLoadAlertGroup();

        ContinueNoDataChkBox.DataBind();
        WriteDebugDataChkBox.DataBind();
        DefaultBehaviourPanel.DataBind();

        AuditPageUpdatePanel.Update();

        SendAuditReportDropDown.DataBind();
        ControlHelperFunctions.SetDropDownSelectedItem(SendAuditReportDropDown, _jobDef.JobProperties.GetProperty<eJobSendAuditReport>(GlobalResources.XML_ATTR_TFM_COORD_AUDIT_RPT_SEND_OPT).ToString());
    }

    /// <summary>
    /// E.g. with one group the button is disabled, so the last remaining group cannot be deleted
    /// through this page.
    /// </summary>
    private void EnableReportGroupDeleteButton()
    {
        RemoveRptGrpButton.Enabled = _jobDef.ReportGroups.Count > 1;
    }

    /// <summary>
    /// Runs after data binding so the blank item sits first; BindAndLoadAlertGroup clears the items
    /// before binding, so only one blank item exists.
    /// </summary>
    protected void AlertReportGroupDataBound(object sender, EventArgs e)
    {
        AlertGroupDropDown.Items.Insert(0, new ListItem(string.Empty, string.Empty)); // Add the 'None' option
    }

    /// <summary>
    /// Starts on the blank first item, then selects the job's exception report group by name.
    /// </summary>
    private void BindAndLoadAlertGroup()
    {
        AlertGroupDropDown.Items.Clear();
        AlertGroupDropDown.DataBind();
        AlertGroupDropDown.SelectedIndex = 0;
        ControlHelperFunctions.SetDropDownSelectedItem(AlertGroupDropDown, _jobDef.ExceptionReportGroup, true);
    }

    private void ClearAuditControls()
    {
        ReportGroupDropDown.Items.Clear();
        EmailSubjectTextBox.Text = string.Empty;
    }

    /// <summary>
    /// Item text is the group id and value is its hash; the report group dropdown's value is
    /// therefore the hash that LoadReportGroup and SaveReportGroup use as the key into
    /// _jobDef.ReportGroups.
    /// </summary>
    protected ListItemCollection ReportGroups()
    {
        ListItemCollection groups = new ListItemCollection();

        foreach (ReportGroup auditReportGroup in _jobDef.ReportGroups)
        {
            groups.Add(new ListItem(auditReportGroup.ReportGroupId, auditReportGroup.HashCode));
        }

        return groups;
    }

    /// <summary>
    /// Item value is the email group id, which LoadReportGroup matches against a report group's
    /// EmailGroup; the async call is run to completion before the list is returned.
    /// </summary>
    protected ListItemCollection EmailGroups()
    {
        ListItemCollection result = new ListItemCollection();
        AsyncHelpers.RunSync(async () =>
        {
            var emailGroups = await Mediator!.Send(new EmailGroup.GetAllRequest(), CancellationToken.None);
            foreach (SimpleEmailGroupDto grp in emailGroups)
            {
                result.Add(new ListItem(grp.Description, grp.Id));
            }
        });

        return result; 
    }

    protected int JobAuditSendIndex()
    {
        if (_jobDef == null)
        {
            return 0;
        }
        return TfmErrorActionDropDown.Items.IndexOf(
            TfmErrorActionDropDown.Items.FindByValue(_jobDef.ErrorAction.ToString()));
    }

    /// <summary>
    /// Looks the group up by the selected item's text, i.e. the group id rather than its hash.
    /// </summary>
    protected string EmailSubject()
    {
        return _jobDef.ReportGroups[ReportGroupDropDown.SelectedItem.Text].EmailSubject;
    }

    /// <summary>
    /// ReportGroupDropDownValue still holds the previously loaded hash at this point, so
    /// SaveReportGroup writes the edits to the old group before LoadReportGroup switches the
    /// controls and the stored hash to the new one.
    /// </summary>
    protected void ReportGroupDropDown_SelectedIndexChanged(object sender, EventArgs e)
    {
        try
        {
            CheckJobDefinitionValid();

            // save currently selected report group so that we can switch
            SaveReportGroup(false);

            // load the new selected report group
            LoadReportGroup(ReportGroupDropDown.SelectedValue);
        }
        catch (Exception ex)
        {
            HandleError(ex);
        }
    }

    /// <summary>
    /// Fills the edit controls from the group with the given hash, re-selects it in the dropdown
    /// and records the hash in ViewState for the next SaveReportGroup.
    /// </summary>
    private void LoadReportGroup(string rptGrpHash)
    {
        ReportGroup selectedGroup = _jobDef.ReportGroups[rptGrpHash];
        ReportGrpTextBox.Text = selectedGroup.ReportGroupId;
        EmailSubjectTextBox.Text = selectedGroup.EmailSubject;
        EmailGroupDropDown.SelectedIndex = EmailGroupDropDown.Items.IndexOf(EmailGroupDropDown.Items.FindByValue(selectedGroup.EmailGroup));
        ReportGroupDropDown.SelectedIndex = ReportGroupDropDown.Items.IndexOf(ReportGroupDropDown.Items.FindByValue(rptGrpHash));
        ReportGroupDropDownValue = rptGrpHash;
    }

    /// <summary>
    /// Writes the edit controls back into the group recorded in ViewState, not the dropdown's
    /// current selection. Renaming is skipped when adding: if "Daily" is loaded and the user types
    /// "Weekly" and clicks add, the text box holds the new group's name, and renaming would turn
    /// "Daily" into "Weekly". Subject and email group are saved in both cases.
    /// </summary>
    private void SaveReportGroup(bool isAddingGroup)
    {
        string rptGrpHash = ReportGroupDropDownValue;

        if (!string.IsNullOrEmpty(rptGrpHash))
        {
            ReportGroup reportgrp = _jobDef.ReportGroups[rptGrpHash];

            if (isAddingGroup == false && ReportGrpTextBox.Text != reportgrp.ReportGroupId)
            {
                _jobDef.ReportGroups.RenameGroup(rptGrpHash, ReportGrpTextBox.Text);
                ReportGroupDropDown.Items.FindByValue(rptGrpHash).Text = ReportGrpTextBox.Text;
            }

            reportgrp.EmailSubject = EmailSubjectTextBox.Text.Trim();
            reportgrp.EmailGroup = EmailGroupDropDown.SelectedValue.Trim();
        }
    }

    /// <summary>
    /// Saves the loaded group's subject and email group, then creates a group named after the text
    /// box if none exists and adds it to the dropdown; an existing name just selects that group.
    /// Loading it refreshes the edit controls and the ViewState hash.
    /// </summary>
    protected void AddNewRptGrpButton_Click(object sender, EventArgs e)
    {
        try
        {
            SaveReportGroup(true);

            // If the report group doesnt exist create it and add it to the drop down
            // if it does exist, change the selected item in the drop down.
            ReportGroups reportGrps = _jobDef.ReportGroups;
            string newReportGrp = ReportGrpTextBox.Text;
            string reportGrpHash = string.Empty;
            if (reportGrps[newReportGrp] == null)
            {
                reportGrpHash = reportGrps.CreateReportGroup(newReportGrp).HashCode;
                ReportGroupDropDown.Items.Add(new ListItem(newReportGrp, reportGrpHash));
            }
            else
            {
                reportGrpHash = ReportGroupDropDown.Items.FindByText(newReportGrp).Value;
            }

            // load report group which also re-sets dropdown values
            LoadReportGroup(reportGrpHash);

            // load pre/post alert group
            BindAndLoadAlertGroup();

            EnableReportGroupDeleteButton();
        }
        catch (Exception ex)
        {
            HandleError(ex);
        }
    }

    /// <summary>
    /// Deletes the selected group and clears the job's exception report group if it named the
    /// deleted group, so the alert setting does not point at a removed group. Rebinding then
    /// reloads the first remaining group into the controls.
    /// </summary>
    protected void RemoveRptGrpButton_Click(object sender, EventArgs e)
    {
        try
        {
            CheckJobDefinitionValid();
            var rptGrpName = _jobDef.ReportGroups[ReportGroupDropDown.SelectedValue].ReportGroupId;
            _jobDef.ReportGroups.DeleteGroup(ReportGroupDropDown.SelectedValue);
            if(_jobDef.ExceptionReportGroup == rptGrpName)
            {
                // remove exceptionreportgroup if report grp being deleted has been assigned
                _jobDef.ExceptionReportGroup = string.Empty;
            }
            
            HandleErrorList(new ArrayList(_jobDef.Errors.ToArray()));
            AuditPageDataBind();
        }
        catch (Exception ex)
        {
            HandleError(ex);
        }
    }

    protected void Page_Load(object sender, EventArgs e)
    {
        PageLoad();
    }

    /// <summary>
    /// Runs on every request: restores _jobDef first so the handlers that follow see the working
    /// definition. Only the first request selects the tab, binds the picker, disables the controls
    /// and reloads any job already held in the session. Event subscriptions are attached on every
    /// request because handlers added in code last only for the current page instance.
    /// </summary>
    private void PageLoad()
    {
        try
        {
            ControlHelperFunctions.AddCSS(this.Page, "~/css/DesignPageStyles.css");
            RetrieveJobVar();

            if (!IsPostBack)
            {
                Master.SetSelectedPageIndex(TAB_STRIP_PAGE_INDEX);

                BindJobIdDD();
                ResetControls(false);

                if (_jobDef != null)
                {
                    ControlHelperFunctions.SetDropDownSelectedItem(JobIdDD, _jobDef.JobId);
                    LoadJob(_jobDef);
                }
            }
            OpenAutoSaveCallBack.Save += new SaveEvalDelegate(OpenAutoSaveCallBack_Save);
            OpenAutoSaveCallBack.Cancel += new SaveEvalDelegate(OpenAutoSaveCallBack_Save);

            Master.MasterPageEvent += Master_PageMenuOnClick;
        }
        catch (Exception ex)
        {
            HandleError(ex);
            UnhandledExceptionLogger.WriteExceptionToLog(ex);
        }
    }

    private void Master_PageMenuOnClick(object sender, MasterPageEventArgs e)
    {
        MasterPageMeuClick(e);
    }

    /// <summary>
    /// Navigation away is cancelled when a new id has been typed or the definition has unsaved
    /// changes; the event args are kept in the callback Tag so JobSave can replay the navigation
    /// after the user saves or discards. Otherwise the page is unloaded and navigation proceeds.
    /// </summary>
    private void MasterPageMeuClick(MasterPageEventArgs e)
    {
        if (!string.IsNullOrEmpty(NewJobIdTextBox.Text.Trim()) 
            || (_jobDef != null && AsyncHelpers.RunSync(
                async () => await JobDefinitionLoader!.IsModified(_jobDef))))
        {
            e.Cancel = true;
            JobSaveCallBack.Tag = new LoadJobDefinitionState { Event = SaveCallbackEvent.MasterPageEvent, Tag = e };
            
            JobSaveCallBack.ShowSave();
        }
        else
        {
            // Clean up session
            ClearAndUnloadPage();
        }

        return;
    }
    
    
    /// <summary>
    /// Session-queued errors are shown once and then removed. The tab control script creates
    /// _tabCtl only if it does not already exist, starting enabled only when a job is loaded.
    /// </summary>
    protected void Page_PreRender(object sender, EventArgs e)
    {
        // Display any errors or messages
        ArrayList errors = HttpSessionHelper.GetSessionVariable(SESSION_VAR_ERR_LIST) as ArrayList;
        if (errors != null && errors.Count > 0)
        {
            HandleErrorList(errors);
            HttpSessionHelper.RemoveSessionVariable(SESSION_VAR_ERR_LIST);
        }

        Pelrobex.IManWebUI.Controls.ScriptUtils.RegisterClientScript(this, "/Design/UploadControl.js", true);
        
        var _js = "if (!_tabCtl) { _tabCtl = new tabControl(" + (_jobDef != null).ToString().ToLowerInvariant() + "); };";
        ScriptManager.RegisterStartupScript(this.Page, typeof(Page), this.ClientID + Guid.NewGuid().ToString(), _js, true);
        
        InitialiseDiagramScript();
    }

    private void RetrieveJobVar()
    {
        _jobDef = HttpSessionHelper.JobDefinition;
    }
    
    #region Code moved from Data Page / Presenter
    /// <summary>
    /// The working definition for this request; null when no job is open. CheckJobDefinitionValid
    /// throws the resource message when it is null, which callers use before touching it.
    /// </summary>
    private JobDefinition? _jobDef;
    private void CheckJobDefinitionValid()
    {
        if (_jobDef == null)
        {
            throw new Exception(string.Format(Resources.Exceptions.DESIGN_PAGE_COULD_NOT_SAVE_NULL_JOB_DEF, Environment.NewLine));
        }
    }
    #endregion

    /// <summary>
    /// CloseMetaPresenter and CancelAutosavedVersion both need the job id, so they must run before
    /// _jobDef and the session copy are cleared.
    /// </summary>
    private void ClearAndUnloadPage()
    {
        CloseMetaPresenter();

        if (_jobDef != null)
        {
            JobDefinitionLoader.CancelAutosavedVersion(_jobDef.JobId);
        }

        // clear the page of all job info
        _jobDef = null;
        HttpSessionHelper.RemoveSessionVariable(SF.SESS_VAR_JOB_DEFINITION);

        HttpSessionHelper.UnloadDesignerManager();
    }

    /// <summary>
    /// Closes the designer presenters belonging to the current job; does nothing when no job is
    /// loaded.
    /// </summary>
    private void CloseMetaPresenter()
    {
        if (_jobDef != null)
        {
            HttpSessionHelper.DesignerManager.MetaPresenterService.ClosePresentersByJob(_jobDef.JobId);
        }
    }
}
