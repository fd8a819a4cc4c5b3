/*
 * Edits the filter condition of each record definition in a transform, one record at a time. A
 * drop-down lists the transform's record definitions, with the hash code of each as its value. The
 * VBScript evaluator shows and edits the filter text of the selected record. The host passes in
 * the transform and job definitions through ITransformUISetup, and Page_Load then hands the
 * transform to the child controls and fills the drop-down on first load. Switching record, saving
 * and refreshing each call VBScriptEvaluator.Save() first; when it returns false, the wanted
 * action is parked in session and VBScriptEvaluator_SaveCallBack later replays it.
 */
using System;
using System.Collections;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using Pelrobex.Data.Repository;
using Pelrobex.JobDefinition;
using Pelrobex.Resources;
using Pelrobex.Utils;
using System.Reflection;

using Pelrobex.Utils.Error;

namespace Pelrobex.IManWebUI
{
    public partial class FilterTransform : UserControl, ITransformUISetup
    {
        /// <summary>
        /// Supplies the validator run before a preview and the error list reported after a failed
        /// save.
        /// </summary>
        private Pelrobex.JobDefinition.JobDefinition _jobDef;
        private TransformDefinition _parentDef;
        private TransformDefinition _transformDef;
        private bool _isNewTransform;

        private const string SESSION_VAR_PREFIX = "FilterTransform";
        /// <summary>
        /// Session key holding the hash code of the record the user picked while the evaluator's
        /// save returned false, so the callback can move there afterwards.
        /// </summary>
        private const string SESSION_VAR_HEIR_DD_MOVE_TO_VAL = "FilterTransformHeirDDMoveToVal";
        /// <summary>
        /// Session key holding BTN_SAVE or BTN_REFRESH, naming which button action the save
        /// callback must replay.
        /// </summary>
        private const string SESSION_VAR_BTN_CLICKED = "FilterTransformBtnClicked";

        private const string BTN_SAVE = "Save";
        private const string BTN_REFRESH = "Refresh";

        private const string VIEWSTATE_VAR_HEIR_DD_VAL = "HeirarchyFieldDropDownValue";

        #region Properties

        /// <summary>
        /// Hash code of the record definition now being edited, kept in ViewState so it survives
        /// postbacks; it reads as an empty string until BindSettingsToControl first sets it.
        /// </summary>
        private string HeirarchyFieldDropDownValue
        {
            get
            {
                object rtn = ViewState[VIEWSTATE_VAR_HEIR_DD_VAL];
                if (rtn != null)
                {
                    return (string) rtn;
                }
                return string.Empty;
            }

            set { ViewState[VIEWSTATE_VAR_HEIR_DD_VAL] = value; }
        }

        public TableAdapterFactory TableAdapterFactory { get; set; }

        protected string FilterCondition
        {
            get
            {
                string rtn =
                    _transformDef.RecordDefByHash(HeirarchyFieldDropDownValue).Attributes.AttributeByName(
                        GlobalResources.XML_ATTR_TFM_FLTR_CONDITION);

                return rtn;
            }
        }

        #endregion

        #region Methods - event handlers

        /// <summary>
        /// Control fields do not persist between requests, so the transform has to be handed to
        /// every child control again on each request.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            TransformIdControl.TransformDefinition = _transformDef;
            DescriptionControl.TransformDefinition = _transformDef;
            AuditControl.AuditDefinition = _transformDef.AuditDefinition;
            VBScriptEvaluator.TransformDef = _transformDef;
            TransformPriorityControl.TransformDefinition = _transformDef;
            PreviewGridControl.TransformDefinition = _transformDef;

            if (!IsPostBack)
            {
                BindSettingsToControl();

                if (_transformDef != null) { DataBind(); }
                TranformModelSignaler.DataBind();
            }
            // Runs on first load as well; with no __EVENTTARGET present it does nothing.
            ProcessPostBack();
        }

        /// <summary>
        /// Page_Load runs before postback event handlers, so a postback raised by the field-mapping
        /// update panel stores the evaluator's text into the current record before any handler
        /// reads it.
        /// </summary>
        private void ProcessPostBack()
        {
            // A missing __EVENTTARGET is treated as empty, so the comparison below simply fails
            // and nothing is saved.
            string eventTarget = (Request.Params.Get("__EVENTTARGET") == null) ? string.Empty : Request.Params.Get("__EVENTTARGET");

            string eventArgument = Request.Params.Get("__EVENTARGUMENT");

            // Save dirty editing of filter expressions
            if (eventTarget == FieldMappingGridUpdatePanel.UniqueID)
            {
                SaveFilterStringToTransform(HeirarchyFieldDropDownValue);
            }
        }

        protected void Page_Unload(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// The description is saved whatever happens; the rest of the save goes ahead only once the
        /// evaluator accepts its text, and otherwise Save is parked for the callback.
        /// </summary>
        protected void SaveChangesButton_Click(object sender, EventArgs e)
        {
           
            DescriptionControl.Save();

            if (VBScriptEvaluator.Save())
            {
                SaveChangesToTransform();
                
                // Clears any earlier parked action, so a later callback does not save a second
                // time.
                HttpSessionHelper.RemoveSessionVariable(_transformDef, SESSION_VAR_BTN_CLICKED);
            }
            else
            {
                HttpSessionHelper.SetSessionVariable(_transformDef, SESSION_VAR_BTN_CLICKED, BTN_SAVE);
            }
        }

        /// <summary>
        /// Commits the edits to the in-memory definition and redraws the preview, but does not call
        /// CommitChanges. Any exception is shown through ErrorReport.
        /// </summary>
        protected void RefreshPreview_Click(object sender, EventArgs e)
        {
            try
            {
                if (VBScriptEvaluator.Save())
                {
                    CommitPendingChanges();
                    DisplayResults();
                }
                else
                {
                    HttpSessionHelper.SetSessionVariable(_transformDef, SESSION_VAR_BTN_CLICKED, BTN_REFRESH);
                }
            }
            catch (Exception ex)
            {
                HandleSingleError(ex.Message);
            }
        }

        protected void TransactionIdentifierDropDown_OnSelectedIndexChanged(object sender, EventArgs e)
        {
            if (VBScriptEvaluator.Save())
            {
                // The new value is read first, and CommitPendingChanges runs while
                // HeirarchyFieldDropDownValue still names the old record. If the order were
                // swapped, the old record's filter text would be written into the newly chosen
                // record.
                string heirDDValue = TransactionIdentifierDropDown.SelectedItem.Value;
                CommitPendingChanges();
                HeirarchyFieldDropDownValue = heirDDValue;
                SetFilterText();
            }
            else
            {
                string heirDDValue = TransactionIdentifierDropDown.SelectedItem.Value;
                HttpSessionHelper.SetSessionVariable(_transformDef, SESSION_VAR_HEIR_DD_MOVE_TO_VAL, heirDDValue);
                // Puts the drop-down back on the record still being edited until the callback
                // performs the move.
                TransactionIdentifierDropDown.SelectedIndex = HeirDDIndexValueFromHashCode(HeirarchyFieldDropDownValue);
            }
            // Runs on both paths, so the evaluator's record id always matches the record whose
            // text it now holds.
            VBScriptEvaluator.RecordId = HeirDDTextValueFromHashCode(HeirarchyFieldDropDownValue);
        }

        /// <summary>
        /// Example: the user edits record A and picks B, and Save returns false, so B's hash is
        /// parked and A stays selected. Here A's text is saved first, then B is selected, its text
        /// is loaded and the parked hash is removed.
        /// </summary>
        protected void VBScriptEvaluator_SaveCallBack(object sender, VBScriptSaveEventArgs e)
        {
            
            SaveFilterStringToTransform(HeirarchyFieldDropDownValue);

            // Handle saves that result from changing the heirachery field
            // drop down text
            object heirDDVal = HttpSessionHelper.GetSessionVariable(_transformDef, SESSION_VAR_HEIR_DD_MOVE_TO_VAL);
            if (heirDDVal != null)
            {
                string hashCode = heirDDVal.ToString();
                TransactionIdentifierDropDown.SelectedIndex = HeirDDIndexValueFromHashCode(hashCode);
                HeirarchyFieldDropDownValue = hashCode;
                VBScriptEvaluator.RecordId = HeirDDTextValueFromHashCode(HeirarchyFieldDropDownValue);
                SetFilterText();
                HttpSessionHelper.RemoveSessionVariable(_transformDef, SESSION_VAR_HEIR_DD_MOVE_TO_VAL);
            }

            // Handle saves that result from clicking the "Save" or "Refresh" buttons
            string btnClicked = HttpSessionHelper.GetSessionVariable(_transformDef, SESSION_VAR_BTN_CLICKED) as string;
            if (!string.IsNullOrEmpty(btnClicked))
            {
                if (btnClicked == BTN_SAVE)
                {
                    SaveChangesToTransform();
                }
                else if (btnClicked == BTN_REFRESH)
                {
                    CommitPendingChanges();
                    DisplayResults();
                }
                HttpSessionHelper.RemoveSessionVariable(_transformDef, SESSION_VAR_BTN_CLICKED);
            }
        }

        /// <summary>
        /// This handles the event that is caused as a result of clicking on a tab in the UI.
        /// It is intended to dirty edits being saved
        /// </summary>
        protected void TransformSetupTabStrip_OnClick(object sender, EventArgs e)
        {
            CommitPendingChanges();
        }

        #endregion

        /// <summary>
        /// Returns the record id text of the current record, or an empty string when its hash is
        /// not in the drop-down.
        /// </summary>
        protected string CurrentRecordId()
        {
            return HeirDDTextValueFromHashCode(HeirarchyFieldDropDownValue);
        }

        /// <summary>
        /// Both validator checks run on the job definition before the preview, which gets the error
        /// report and is refreshed for this transform's hash code.
        /// </summary>
        private void DisplayResults()
        {
            _jobDef.Validator.RecordIdsAreUnique();
            _jobDef.Validator.RecordsAreNonCyclical();
            PreviewGridControl.ErrorReport = ErrorReport;
            PreviewGridControl.Refresh(_transformDef.HashCode);
        }

        /// <summary>
        /// Each record definition becomes one item, with its RecordId as the text and its HashCode
        /// as the value; the items keep the order in which the transform enumerates its records.
        /// </summary>
        private void SetTransactionIdentifiers()
        {
            TransactionIdentifierDropDown.Items.Clear();
            foreach (TransformRecordDefinition recDef in _transformDef)
            {
                TransactionIdentifierDropDown.Items.Add(new ListItem(recDef.RecordId, recDef.HashCode));
            }
        }

        private void RetrieveSessionVars()
        {
           
        }

        private VBScriptEvaluatorControl GetEvalControl()
        {
            return VBScriptEvaluator;
        }

        #region Methods - transform definition access

        protected TransformDefinition GetTransformDef()
        {
            return _transformDef;
        }

        #endregion

        /// <summary>
        /// Copies the UI state into the in-memory transform without persisting it. The filter text
        /// goes to the record named by HeirarchyFieldDropDownValue, so callers must not change that
        /// value before calling this.
        /// </summary>
        private void CommitPendingChanges()
        {
            SaveTransformId();
            AuditControl.Save();
            TransformPriorityControl.Save();
            SaveOptions();
            SaveFilterStringToTransform(HeirarchyFieldDropDownValue);
        }

        /// <summary>
        /// CommitChanges is followed at once by BeginTransaction, so after each successful save the
        /// definition is left with a begun transaction.
        /// </summary>
        private void SaveChangesToTransform()
        {
            try
            {
                CommitPendingChanges();
                _transformDef.CommitChanges();
                _transformDef.BeginTransaction();
            }
            catch (Exception ex)
            {
                HandleTransformError(ex);
            }
        }

        private void SaveTransformId()
        {
            _transformDef.TransformId = TransformIdControl.TransformId;
        }

        private void SaveOptions()
        {
            // The checkbox is stored as "1" when checked and "0" when not.
            string value = Convert.ToInt32(VerboseLogCheckBox.Checked).ToString();
            _transformDef.Options.SetProperty(
                GlobalResources.XML_ATTR_TFM_MAP_VERBOSE_LOG_OPT, value,
                false);
        }

        /// <summary>
        /// Linear search over the drop-down items; returns -1 when no item carries the hash, for
        /// example the empty string before binding.
        /// </summary>
        private int HeirDDIndexValueFromHashCode(string hashCode)
        {
            int idx = 0;
            foreach (ListItem lstItem in TransactionIdentifierDropDown.Items)
            {
                if (lstItem.Value == hashCode)
                {
                    return idx;
                }
                idx++;
            }
            return -1;
        }

        private string HeirDDTextValueFromHashCode(string hashCode)
        {
            int idx = HeirDDIndexValueFromHashCode(hashCode);
            if (idx != -1)
            {
                return TransactionIdentifierDropDown.Items[idx].Text;
            }
            return string.Empty;
        }

        /// <summary>
        /// The hash passed in decides which record receives the evaluator's current text.
        /// </summary>
        private void SaveFilterStringToTransform(string hashCode)
        {
            string filterString = VBScriptEvaluator.EvalText;
            _transformDef.RecordDefByHash(hashCode).SetAttribute(GlobalResources.XML_ATTR_TFM_FLTR_CONDITION,
                                                                 filterString);
        }

        /// <summary>
        /// The reverse of SaveFilterStringToTransform: it loads the current record's filter
        /// condition into the evaluator.
        /// </summary>
        private void SetFilterText()
        {
            var recDef = _transformDef.RecordDefByHash(HeirarchyFieldDropDownValue);
            VBScriptEvaluator.EvalText = recDef.Attributes.AttributeByName(GlobalResources.XML_ATTR_TFM_FLTR_CONDITION);            
        }


        #region Methods - binding settings to controls

        private void BindSettingsToControl()
        {
            try
            {
                TransformRecordDefinition recDef = _transformDef.RecordDefByIndex(0);

                SetTransactionIdentifiers();
                // Straight after filling, the first item is the selected one. With no record
                // definitions SelectedItem is null, and the resulting exception is reported by the
                // catch block.
                HeirarchyFieldDropDownValue = TransactionIdentifierDropDown.SelectedItem.Value;
                SetFilterText();

                int verboseOption = 0;
                // The checkbox stays unchecked when the option is missing or not an integer; any
                // nonzero integer checks it, since Convert.ToBoolean treats nonzero as true.
                if (_transformDef.Options.HasProperty(GlobalResources.XML_ATTR_TFM_MAP_VERBOSE_LOG_OPT))
                 if (int.TryParse(_transformDef.Options.GetProperty(GlobalResources.XML_ATTR_TFM_MAP_VERBOSE_LOG_OPT),out verboseOption))
                    VerboseLogCheckBox.Checked = Convert.ToBoolean(verboseOption);

            }
            catch (Exception ex)
            {
                new JobDefinitionException("Error whilst loading transform definition.", ex);
                // Reported through ErrorReport together with the underlying message.
                HandleSingleError("Error whilst loading transform definition." + Environment.NewLine + ex.Message);
            }
        }

        #endregion

        /// <summary>
        /// When the job definition has collected errors, the whole list is reported instead of the
        /// exception message; the list is then cleared so it is not reported again on the next
        /// failure.
        /// </summary>
        private void HandleTransformError(Exception ex)
        {
            if (_jobDef.Errors.Count > 0)
            {
                // The ArrayList constructor copies the errors, so the Clear below does not empty
                // the reported list.
                HandleErrorList(new ArrayList(_jobDef.Errors));
            }
            else
            {
                HandleSingleError(ex.Message);
            }

            _jobDef.Errors.Clear();
        }

        private void HandleErrorList(ArrayList errs)
        {
            ErrorReport.AddError(errs);
        }

        private void HandleSingleError(string message)
        {
            ErrorReport.AddError(message);
        }

        #region Implementation - ITransform

        /// <summary>
        /// The host has to call this before Page_Load, which uses _transformDef straight away.
        /// </summary>
        void ITransformUISetup.Transform(TransformDefinition tranDef, bool isNew)
        {
            _transformDef = tranDef;
            _isNewTransform = isNew;
        }

        TransformDefinition ITransformUISetup.GetTransformDefinition()
        {
            return _transformDef;
        }

        void ITransformUISetup.PreviousTransform(TransformDefinition parentTranDef)
        {
            _parentDef = parentTranDef;
        }

        void ITransformUISetup.JobDefinition(Pelrobex.JobDefinition.JobDefinition jobDefinition)
        {
            _jobDef = jobDefinition;
        }

        #endregion
    }
}
