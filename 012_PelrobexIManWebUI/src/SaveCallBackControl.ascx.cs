/*
 * Server side of a modal dialog that either asks the user to confirm a change or lists errors.
 * Callers set messages through AddError or SetMessages, or call ShowSave; at PreRender the control
 * emits a startup script that creates or reuses a client object and passes it the messages and
 * dialog settings. An async postback whose target is the hidden update panel's client id carries a
 * JSON argument naming the button pressed, and Page_Load turns it into a Save or Cancel event. A
 * control's old and new values travel in view state, and Tag is kept in session state. Handlers
 * must be attached before this control's Load runs, because both events fire there.
 */
using Newtonsoft.Json;
using Pelrobex.IManWebUI.Controls;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Web.UI;
using System.Web.UI.WebControls;
using Syncfusion.Web.UI.WebControls.Grid.Grouping;

namespace Pelrobex.IManWebUI
{
    public partial class SaveCallBackControl : UserControl, IErrorReport
    {
        #region Variables

        /// <summary>
        /// View state keys for the value before the change and the value after it.
        /// </summary>
        private const string CTL_INIT_VAL_VIEWSTATE_VAR = "SaveCallBackControlInitialValue";
        private const string CTL_NEW_VAL_VIEWSTATE_VAR = "SaveCallBackControlSaveNewValue";
        /// <summary>
        /// Session key, so every instance in the same session reads and writes the same Tag.
        /// </summary>
        private const string TAG_OBJ_SESSION_VAR = "SaveCallBackControlTag";

        private const string SESSION_VAR_RUN_CLI_SCRIPT = "";

        private const string TABLE_NAME = "Errors";
        private const string FIELD_ID = "ID";
        private const string FIELD_MSG = "Message";

        /// <summary>
        /// Rebuilt on every request; only messages set during the current request are sent to the
        /// browser.
        /// </summary>
        private List<string> _messages = new List<string>();

        #endregion

        #region Properties

        public string ConfirmationTitle { get; set; }
        public string ConfirmationText { get; set; }
        public string SaveButtonText { get; set; }
        public string CancelButtonText { get; set; }
        public bool CallbackToServer { get; set; }
        public bool IsSaveDialog { get; set; }
        public string ClientObjectID { get; set; }

        public object Tag
        {
            // Stored in session, so the value survives postbacks and is returned in the event
            // arguments for Save or Cancel.
            get => HttpSessionHelper.GetSessionVariable(TAG_OBJ_SESSION_VAR);
            set => HttpSessionHelper.SetSessionVariable(TAG_OBJ_SESSION_VAR, value);
        }

        public SaveCallBackControl()
        {
            // Defaults for a confirmation dialog; AddError later switches the dialog to error
            // mode.
            SaveButtonText = "Yes";
            CancelButtonText = "No";
            CallbackToServer = true;
            ClientObjectID = "saveCallBack";
        }

        public object Control
        {
            get => null;
            set
            {
                // Only TextBox, DropDownList, NumericTextBox and GridGroupingControl are accepted;
                // any other type throws NotSupportedException.
                if (IsSupported(value))
                {
                    SetViewStateValue(value);
                }
                else
                {
                    throw new NotSupportedException("Control type not supported.");
                }
            }
        }

        #endregion

        #region Events

        public event SaveEvalDelegate Save;
        public event SaveEvalDelegate Cancel;

        #endregion

        #region Event Handlers

        /// <summary>
        /// Postbacks are handled in Load, so Save and Cancel fire before the page's control events.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            ProcessPostBack();
        }

        protected void Page_PreRender(object sender, EventArgs e)
        {
            ScriptUtils.RegisterClientScript(Page, "/js/SaveCallBack.js", true);
            
            // The || form keeps an existing client object across async postbacks instead of
            // creating a new one.
            string jsCode = $"var {ClientObjectID} = {ClientObjectID} || new SaveCallBackGenerator(); ";

            // Nothing is shown unless there are messages or ShowSave was called in this request.
            if (_messages.Count > 0 || ShowWindow)
            {
                // Booleans are sent as the quoted strings "True" or "False", not as JSON booleans,
                // and every string is HTML-escaped JSON, for example a null title becomes "".
                jsCode +=
                    $"{ClientObjectID}.setMessages({JsonConvert.SerializeObject(_messages, ScriptStringSettings)}," +
                    $"{ToScriptString(IsSaveDialog.ToString())}, " +
                    $"{ToScriptString(ConfirmationText)}, " +
                    $"{ToScriptString(ConfirmationTitle)}, " +
                    $"{ToScriptString(SaveButtonText)}, " +
                    $"{ToScriptString(CancelButtonText)}, " +
                    $"{ToScriptString(CallbackToServer.ToString())}, " +
                    $"{ToScriptString(SaveCallbackHiddenUpdatePanel.ClientID)});";
            }

            // Keyed by ClientID, so each instance registers its own startup script once per
            // request.
            ScriptManager.RegisterStartupScript(
                Page,
                typeof(Page),
                ClientID,
                jsCode,
                true);

            // The empty block only marks that the scrollbar stylesheet and script were already
            // added, so several instances on a page add them once.
            if (!Page.ClientScript.IsClientScriptBlockRegistered("Real.jScrollPane"))
            {
                ControlHelperFunctions.AddCSS(Page, "/css/perfect-scrollbar.css");

                Page.ClientScript.RegisterClientScriptBlock(typeof(Page), "Real.jScrollPane", string.Empty);
                ScriptUtils.RegisterClientScript(this, "/js/perfect-scrollbar.min.js", false);
            }

            // Lets this control start partial-page postbacks.
            ScriptManager.GetCurrent(Page).RegisterAsyncPostBackControl(this);
        }

        #endregion

        /// <summary>
        /// Not kept in view state, so it is false at the start of every request.
        /// </summary>
        private bool ShowWindow { get; set; }

        private static readonly JsonSerializerSettings ScriptStringSettings =
            new JsonSerializerSettings { StringEscapeHandling = StringEscapeHandling.EscapeHtml };

        private static string ToScriptString(string value)
        {
            return JsonConvert.SerializeObject(value ?? string.Empty, ScriptStringSettings);
        }

        public void ClearHandlers()
        {
            // Drops every subscriber to both events.
            Save = null;
            Cancel = null;
        }

        public void AddError(string message)
        {
            AddError(new List<string> {message});
        }

        /// <summary>
        /// Replaces any earlier messages and switches the dialog to error mode, with the title
        /// "Errors".
        /// </summary>
        public void AddError(List<string> messages)
        {
            SetMessages(messages);

            ConfirmationTitle = TABLE_NAME;
            IsSaveDialog = false;
        }

        public void AddError(ArrayList errs)
        {
            // Each element is cast to Exception, so any other element type throws
            // InvalidCastException; each message is then passed to AddError(string) in turn.
            foreach (Exception err in errs)
                AddError(err.Message);
        }

        public void SetMessages(List<string> messages)
        {
            // Each call replaces the list; a carriage return becomes a line break, so "a\r\nb"
            // becomes "a<br />\nb".
            _messages = messages.Select(msg => msg.Replace("\r", "<br />")).ToList();
        }

        public void ShowSave(object control = null)
        {
            if (control != null)
            {
                // Passing a control records its current value as the new value before the dialog
                // opens.
                SetViewStateValue(control);
            }

            ShowWindow = true;
        }

        protected void ConfirmSave()
        {
            var eventArgs = GenerateEventArgs(SaveCallBackEventTypeEnum.CallBackSave);
            Save?.Invoke(this, eventArgs);
        }

        private void ProcessPostBack()
        {
            var scriptMgr = ScriptManager.GetCurrent(Page);
            // Full postbacks are ignored; only async postbacks can carry a dialog answer.
            if (!scriptMgr.IsInAsyncPostBack)
            {
                return;
            }

            var postBackTarget = Request.Params.Get("__EVENTTARGET");
            var postBackArg = Request.Params.Get("__EVENTARGUMENT");
            postBackTarget = postBackTarget == null ? string.Empty : postBackTarget;

            // Any postback aimed at another target is left to other controls.
            if (postBackTarget != SaveCallbackHiddenUpdatePanel.ClientID)
            {
                return;
            }

            // The argument is JSON such as {"EventType":"SaveClick"}.
            SaveButtonClickEvent saveClickEvent = JsonConvert.DeserializeObject<SaveButtonClickEvent>(postBackArg);
            ProcessCheckChanged(saveClickEvent);
        }

        private void ProcessCheckChanged(SaveButtonClickEvent saveClickEvent)
        {
            switch (saveClickEvent.EventType)
            {
                case SaveButtonClickEventType.CancelClick:
                    CancelSave();
                    break;
                case SaveButtonClickEventType.SaveClick:
                    ConfirmSave();
                    break;
            }

            // The dialog closes after any answer, including an event type that neither case
            // matches.
            ShowWindow = false;
        }

        private bool IsSupported(object ctl)
        {
            return ctl is TextBox || ctl is DropDownList || ctl is Syncfusion.Web.UI.WebControls.Shared.NumericTextBox || ctl is GridGroupingControl;
        }

        private void CancelSave()
        {
            SaveCallBackEventArgs eventArgs = GenerateEventArgs(SaveCallBackEventTypeEnum.CallBackCancel);

            // Runs after the event arguments are built, so Cancel still receives the rejected
            // value, while view state goes back to holding the initial value in both keys.
            ViewState[CTL_NEW_VAL_VIEWSTATE_VAR] = ViewState[CTL_INIT_VAL_VIEWSTATE_VAR];

            Cancel?.Invoke(this, eventArgs);
        }

        private SaveCallBackEventArgs GenerateEventArgs(SaveCallBackEventTypeEnum type)
        {
            // Passes the initial value, the new value and the session Tag in that order, then
            // clears the view state of child controls.
            var eventArgs = new SaveCallBackEventArgs(
                type,
                GetViewState(CTL_INIT_VAL_VIEWSTATE_VAR),
                GetViewState(CTL_NEW_VAL_VIEWSTATE_VAR),
                Tag);
            ClearChildViewState();
            return eventArgs;
        }

        private void SwapNewOldValues()
        {
            var val = GetViewState(CTL_NEW_VAL_VIEWSTATE_VAR);
            // With no new value stored yet, the initial value stays as it is, so on the first call
            // it stays null.
            if (val != null)
            {
                ViewState[CTL_INIT_VAL_VIEWSTATE_VAR] = val;
            }
        }

        /// <summary>
        /// The value stored before is kept as the initial value, and the control's value now
        /// becomes the new value, so a cancel can put the control back.
        /// </summary>
        private void SetViewStateValue(object control)
        {
            SwapNewOldValues();
            // For example a TextBox set to "A" and then "B" leaves "A" as the initial value and
            // "B" as the new value; any type other than TextBox or DropDownList is cast to
            // GridGroupingControl and its DataSource is stored.
            ViewState[CTL_NEW_VAL_VIEWSTATE_VAR] = control is TextBox textBox ? (object)textBox.Text
                : control is DropDownList dropDown ? dropDown.SelectedValue
                : ((GridGroupingControl)control).DataSource;
        }

        /// <summary>
        /// A cancelled change puts the drop-down back on the value it had before the change.
        /// </summary>
        public void RevertChangeCallback(DropDownList control, SaveCallBackEventArgs e)
        {
            ControlHelperFunctions.SetDropDownSelectedItem(control, e.OldValue as string);
        }

        public void RevertChangeCallback(TextBox control, SaveCallBackEventArgs e)
        {
            // A non-string old value clears the text box, because as yields null.
            control.Text = e.OldValue as string;
        }

        private object GetViewState(string viewStateId)
        {
            return ViewState[viewStateId];
        }
    }

    /// <summary>
    /// JSON shape of the postback argument sent by the dialog's buttons.
    /// </summary>
    public class SaveButtonClickEvent
    {
        public SaveButtonClickEventType EventType { get; set; }
    }
}
