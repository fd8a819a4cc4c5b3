/*
 * Sends the structure and current values of a transform's records to client script and takes them
 * back on postback. On PreRender it walks TransformDefinition's record tree into a flat list of
 * DependencyRecord objects. That list is registered as a JavaScript array, along with the hidden
 * field's client ID, a read-only flag and an inline-post flag, and a submit statement that calls
 * contextHandler.serialiseData() is added. On postback, LoadPostData reads the hidden child
 * field's posted value and deserialises it into the same list, which then replaces the one built
 * from the definition. The page supplies ReadOnly, Transaction and WorkflowInstance, which shape
 * the flags and the seeded values.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Web.Script.Serialization;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using Pelrobex.IManWebUI.Schedule;
using Pelrobex.JobDefinition;
using Pelrobex.Resources;
using Pelrobex.Utils;
using Pelrobex.Utils.Entities;
using Pelrobex.Utils.OM;

namespace Pelrobex.IManWebUI.DynamicUI
{
    /// <summary>
    /// ParseChildren(true) makes inner markup set properties instead of adding child controls, and
    /// PersistChildren(false) matches that choice at design time.
    /// </summary>
    [PersistChildren(false)]
    [ParseChildren(true)]
    [Themeable(true)]
    public class FieldDependencyHandler : CompositeControl, IPostBackDataHandler, INamingContainer
    {
        private const String INIT_ARRAY = "dependencyHandlerDTO";
        private const String INIT_HIDDEN_CTL_ARRAY = "dependencyHandlerHiddenCtlArray";
        private const String INIT_READONLY_FLAG = "dependencyHandlerReadOnly";
        private const String INIT_INLINE_POST_FLAG = "dependencyHandlerInlinePost";
        private const String HIDDEN_CTL_ID = "dependencyHandlerHiddenCtl";
        private const string ON_SUBMIT_REG_STATEMENT = "onsubmitRegisterStatement";

        /// <summary>
        /// This list is filled either by DeserialisePostBackData or by InitialiseDependencyDTO, and
        /// the latter keeps an existing list. LoadPostData runs before PreRender, so on a postback
        /// the client's records are the ones registered again.
        /// </summary>
        private List<DependencyRecord> _dependencyRecords;
        private HtmlInputHidden _hiddenField;

        public TransformDefinition TransformDefinition { get; set; }

        public bool ReadOnly { get; set; }

        public Pelrobex.Data.Transform.Transaction Transaction { get; set; }

        public WorkflowInstance WorkflowInstance { get; set; }

        private HtmlInputHidden InputControl
        {
            get
            {
                EnsureChildControls();
                return _hiddenField;
            }
        }

        #region Instance Methods
        protected virtual void RegisterScript()
        {
            if (Page != null)
            {
                // This must come before the array declaration below, because _dependencyRecords is
                // serialised there.
                InitialiseDependencyDTO();

                Pelrobex.IManWebUI.Controls.ScriptUtils.RegisterClientScript(Page, "/DynamicUI/fieldDependencyHandler.js", false);
                Pelrobex.IManWebUI.Controls.ScriptUtils.RegisterClientScript(Page, "/DynamicUI/inlineTransactionProcessor.js", false);

                Pelrobex.IManWebUI.Controls.ScriptUtils.RegisterClientScript(Page, "/DynamicUI/jsFunctions.js", false);

                ScriptManager.RegisterStartupScript(this, typeof (FieldDependencyHandler), "fldDependencyInitScript",  "fldDependencyInit();", true);

                // contextHandler.serialiseData() is called on every submit of the page's form.
                ScriptManager.RegisterOnSubmitStatement(this, typeof(FieldDependencyHandler), ON_SUBMIT_REG_STATEMENT, "contextHandler.serialiseData();");
                
                ScriptManager.RegisterArrayDeclaration(this, INIT_ARRAY, new JavaScriptSerializer().Serialize(_dependencyRecords));
                ScriptManager.RegisterArrayDeclaration(this, INIT_HIDDEN_CTL_ARRAY, new JavaScriptSerializer().Serialize(_hiddenField.ClientID));

                // bool.ToString gives "True" or "False", lowercased to a JavaScript literal, e.g.
                // "var dependencyHandlerReadOnly = true;".
                ScriptManager.RegisterClientScriptBlock(this, typeof(FieldDependencyHandler), INIT_READONLY_FLAG, String.Format("var dependencyHandlerReadOnly = {0};", ReadOnly.ToString().ToLower()), true);
                
                // Inline posting is on only when a workflow instance is set and its PostInterval
                // is InlinePost; with no WorkflowInstance the flag is false.
                var isPostEnabled = WorkflowInstance != null && WorkflowInstance.PostInterval == WorkflowInstancePost.InlinePost;

                ScriptManager.RegisterClientScriptBlock(this, typeof(FieldDependencyHandler), INIT_INLINE_POST_FLAG, String.Format("var dependencyHandlerInlinePosting = {0};", isPostEnabled.ToString().ToLower()), true);

                if (isPostEnabled)
                {
                    Pelrobex.IManWebUI.Controls.ScriptUtils.RegisterClientScript(this, "/Schedule/ViewerScript.js", true);

                    // Audit log captions from GlobalResources are handed to client script as the
                    // "localRes" array.
                    var localRes = new LocalResources
                    {
                        ProcDateRsrc = GlobalResources.AUD_LOG_ENTRY_PROC_DATE, 
                        ProcIdRsrc = GlobalResources.AUD_LOG_ENTRY_PROC_ID, 
                        ResultCodeRsrc = GlobalResources.AUD_LOG_ENTRY_RESULT, 
                        ResultRsnRsrc = GlobalResources.AUD_LOG_ENTRY_REASON, 
                        ResultSrcRsrc = GlobalResources.AUD_LOG_ENTRY_SOURCE
                    };

                    ScriptManagerUtils.RegisterArrayDeclaration(this, "localRes", localRes, true);
                }
            }
        }
        #endregion

        #region IPostBackDataHandler Members

        public bool LoadPostData(string postDataKey, NameValueCollection postCollection)
        {
            // The key is this control's unique ID plus "$dependencyHandlerHiddenCtl", e.g.
            // "ctl00$handler$dependencyHandlerHiddenCtl", which is the form name of the hidden
            // child.
            postDataKey += "$" + HIDDEN_CTL_ID;
            
            var postedData = String.Empty;

            // Any exception, including a wrapped one from DeserialisePostBackData, is caught here.
            // The list is assigned only after Deserialize succeeds, so a bad payload leaves
            // _dependencyRecords unchanged.
            try
            {
                postedData = postCollection[postDataKey];

                if (!String.IsNullOrEmpty(postedData))
                {
                    DeserialisePostBackData(postedData);
                }
            }
            catch (Exception)
            {
            }

            // Returning false means ASP.NET never calls RaisePostDataChangedEvent.
            return false;
        }

        public void RaisePostDataChangedEvent()
        {
        }

        /// <summary>
        /// This instance method is used to create your child controls
        /// and customize the behavior of your composite control.
        /// </summary>
        protected override void CreateChildControls()
        {
            Controls.Clear();

            base.CreateChildControls();

            InitializeComponent();
        }

        private void InitializeComponent()
        {
            _hiddenField = new HtmlInputHidden();

            _hiddenField.ID = HIDDEN_CTL_ID;
            
            Controls.Add(_hiddenField);
        }

        protected override void OnPreRender(EventArgs e)
        {
            if (Page != null)
            {
                // No form field carries this control's own ID, so without this registration the
                // page would not call LoadPostData on postback.
                Page.RegisterRequiresPostBack(this);
            }

            base.OnPreRender(e);

            // Scripts are registered after the base PreRender, once postback data has already been
            // loaded.
            RegisterScript();
        }

        protected override Object SaveViewState()
        {
            // Start with the base ViewState.

            Object baseState = base.SaveViewState();

            // return the initial view state.

            return new Pair(baseState, null);
        }

        /// <summary>
        /// This expects the Pair from SaveViewState and restores only its First part.
        /// </summary>
        protected override void LoadViewState(Object savedState)
        {
            // Load the initial view state.

            Pair myState = (Pair)savedState;

            // Load the base view state.

            base.LoadViewState(myState.First);

            EnsureChildControls();
        }

        /// <summary>
        /// This instance method is used to produce the HTML markup for displaying
        /// your composite control and its contents.
        /// </summary>
        protected override void Render(HtmlTextWriter writer)
        {
            if (Page != null)
            {
                Page.VerifyRenderingInServerForm(this);
            }

            base.Render(writer);
        }

        public override void RenderBeginTag(HtmlTextWriter writer)
        {
        }

        public override void RenderEndTag(HtmlTextWriter writer)
        {
        }

        private void InitialiseDependencyDTO()
        {
            // TransformDefinition must be set before PreRender, since it is read even when the
            // list already exists.
            var topRecDef = TransformDefinition.TopRecordDefinition;

            if(_dependencyRecords == null)
            {
                _dependencyRecords = new List<DependencyRecord>();

                GenerateDependencyRecord(topRecDef, _dependencyRecords);
            }
        }

        private DependencyRecord GenerateDependencyRecord(TransformRecordDefinition recDef, List<DependencyRecord> records)
        {
            var depRec = new DependencyRecord { RecordId = recDef.RecordId, ParentId = recDef.ParentRecordId };
            
            var depFields = new List<DependencyField>();

            int fldIndex = 0;

            // The top record is the one whose ParentRecordId is the empty string; only its fields
            // take values from Transaction, and only it adds the SystemValues record.
            var isTopLevel = recDef.ParentRecordId == String.Empty;

            foreach (TransformRecordField recFld in recDef)
            {
                var fieldId = recFld.Name;
                // Fields for which the factory returns null are skipped and use no index, so Index
                // counts only fields with a UI control: for fields A, B (no control) and C, A gets
                // 0 and C gets 1.
                var uiField = DynamicUIFactory.GenerateUIInstance(new TransformRecordFieldDynamicField(recFld));

                if (uiField != null)
                {
                    // The context ID joins record and field, e.g. record "R1" and field "Amount"
                    // give "R1-Amount". A field is read-only when its UI control is disabled or
                    // when the whole handler is ReadOnly.
                    var depField = new DependencyField{Index = fldIndex, 
                                                       FieldId = fieldId, 
                                                       FieldType = recFld.Type,
                                                       UniqueClientContextID = String.Format("{0}-{1}", recDef.RecordId, fieldId),
                                                       Formula = uiField.Formula,
                                                       ReadOnly = (!uiField.Enabled || ReadOnly), MustSelect = uiField.MustSelect, DependencyGroup = uiField.DependencyGroup, ForceUpdate = uiField.ForceUpdate};
                    
                    // Transaction is read only for top-level records and must then be non-null;
                    // fields of child records always get a null context value.
                    if (isTopLevel && Transaction.IsFieldSet(fieldId))
                    {
                        var recFieldValue = Transaction.GetValue(fieldId).ToString();

                        if(depField.FieldType == IntManFieldTypeEnum.eDate)
                        {
                            var dt = new DateTime();

                            // A date the parser accepts is rewritten as "yyyy-MM-ddTHH:mm:ssZ".
                            // The Z is literal text in the format, not a conversion to UTC. A
                            // value the parser rejects is sent as its raw string.
                            if(FuzzyDateTimeParser.TryParse(recFieldValue, out dt))
                            {
                                recFieldValue = dt.ToString("yyyy-MM-ddTHH:mm:ssZ");
                            }
                        }

                        depField.ContextValue = recFieldValue;
                    }
                    else
                    {
                        depField.ContextValue = null;
                    }

                    depFields.Add(depField);

                    fldIndex++;
                }
            }

            depRec.Fields = depFields.ToArray();

            var childrenIds = new List<String>();

            // Children are added before their parent, so the list is in post-order: top record T
            // with children A (which has child A1) and B gives [A1, A, B, T, SystemValues].
            foreach (var childRec in recDef.ChildrenRecords)
            {
                var chldDepRec = GenerateDependencyRecord(childRec, records);
                
                childrenIds.Add(chldDepRec.RecordId);
            }

            depRec.ChildrenIds = childrenIds.ToArray();

            records.Add(depRec);

            if (isTopLevel)
            {
                records.Add(CreateSystemValuesRecord());
            }

            return depRec;
        }

        /// <summary>
        /// Only RecordId is set on this marker record that follows the top record.
        /// </summary>
        private DependencyRecord CreateSystemValuesRecord()
        {
            var serialData = new DependencyRecord();

            serialData.RecordId = "SystemValues";
            
            return serialData;
        }

        private void DeserialisePostBackData(String serializeData)
        {
            try
            {
                var serializer = new JavaScriptSerializer();

                // The converter is registered so the client JSON is rebuilt into DependencyRecord
                // objects.
                serializer.RegisterConverters(new JavaScriptConverter[] {new DependencyRecordConverter()});
                
                _dependencyRecords = serializer.Deserialize<List<DependencyRecord>>(serializeData);

                WriteDebug();
            }
            catch (Exception ex)
            {
                // Only the inner message is carried into the new exception; LoadPostData then
                // catches it.
                throw new Exception(String.Format("Could not deserialise the postback dependency records. {0}", ex.Message));
            }
        }

        private void WriteDebug()
        {
            foreach (var record in _dependencyRecords)
            {
                foreach (var field in record.Fields)
                {

                }
            }
        }

        #endregion
    }
}
