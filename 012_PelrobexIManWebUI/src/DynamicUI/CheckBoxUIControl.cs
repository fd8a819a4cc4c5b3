/*
 * Renders a check box field and carries its state between the browser and the server. During the
 * page lifecycle, CreateChildControls builds an HtmlInputCheckBox with ID "checkbox". PreRender
 * then asks for post data and registers a shared script plus one JSON options entry per instance
 * in a client array. On postback, LoadPostData reads the posted field and feeds it into Value.
 * Separately, GenerateControl, GetControlValue and SetControlValue build and reach a WebControls
 * CheckBox inside a caller's placeholder, mapping its checked state to the TrueValue and
 * FalseValue strings. _internalValue carries the last known state from Value to the client
 * options.
 */
using System;
using System.Linq;
using Pelrobex.Resources;
using Pelrobex.IManWebUI.Controls;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Pelrobex.Utils;
using System.Web.UI;
using System.Collections.Specialized;
using Pelrobex.IManWebUI.ClientScripts;

namespace Pelrobex.IManWebUI.DynamicUI
{
    /// <summary>
    /// Creates the check box UI control.
    /// </summary>
    public class CheckBoxUIControl : UIControl, IPostBackDataHandler, INamingContainer
    {
        private const string JS_SCRIPT_PATH = "/DynamicUI/CheckBoxScript.js";
        private const string INIT_ARRAY = "CheckBoxInitialisation";
        private const string CHK_BOX_INIT_ARRAY_ID = "jqGridChkBoxInit";
        /// <summary>
        /// Serves as the child check box ID, the suffix of placeholder-based IDs, the grid array ID
        /// and the last segment of the posted field name read in LoadPostData.
        /// </summary>
        private const string CHK_BOX_CTL_ID = "checkbox";

        //constants relating to the available properties
        private const string FALSE_VALUE = "falseval";
        private const string TRUE_VALUE = "trueval";

        #region Properties
        public CheckBoxUIControl(Pelrobex.Utils.OM.DynamicField fieldSetup) : base(fieldSetup) { }
        public CheckBoxUIControl(DynamicFieldType fieldType) : base(fieldType) { }

        private HtmlInputCheckBox _chkBoxControl;
        /// <summary>
        /// Holds the state last read or assigned through Value; RegisterScript sends it to the
        /// client as InitialValue.
        /// </summary>
        private bool _internalValue;

        /// <summary>
        /// Reading refreshes _internalValue from the child check box and returns it. Writing stores
        /// the value's string form converted by Converter into _internalValue, with null giving
        /// false.
        /// </summary>
        public override object Value { get
        {
            if (CheckBox != null)
            {
              _internalValue = CheckBox.Checked;
              return _internalValue; 
            
            }
            else
            {
              return false;
            }
        } 
            
            set {
                if (value != null)
                {
                    _internalValue = Converter.ConvertTo<bool>(value.ToString());
                }
                else
                {
                    _internalValue = false;
                }
            } }

        /// <summary>
        /// TrueValue and FalseValue are the strings GetControlValue returns for the checked and
        /// unchecked states. They live in the base _properties map under "trueval" and "falseval"
        /// and default to "True" and "False" when absent.
        /// </summary>
        public string FalseValue
        {
            set { _properties[FALSE_VALUE] = value; }
            get { return _properties.ContainsKey(FALSE_VALUE) ?  _properties[FALSE_VALUE] : Boolean.FalseString; }
        }

        public string TrueValue
        {
            set { _properties[TRUE_VALUE] = value; }
            get { return _properties.ContainsKey(TRUE_VALUE) ? _properties[TRUE_VALUE] : Boolean.TrueString; }
        }

        /// <summary>
        /// Kept in ViewState so it survives postbacks; a missing entry, or one of another type,
        /// reads as null.
        /// </summary>
        [System.ComponentModel.Category("Context")]
        [System.ComponentModel.Description("Gets or sets Context Object.")]
        public virtual Controls.ContextOptions ContextOptions
        {
            set { ViewState["ContextOptions"] = value; }
            get {
                object savedCtx = ViewState["ContextOptions"];
                if (savedCtx == null)
                {
                    return null;
                }
                else
                {
                    return savedCtx as Controls.ContextOptions;
                }
            }
        }
        
        public override DynamicFieldType FieldType
        {
            get { return DynamicFieldType.eCheckBox; }
        }

        public override string JQGridControlArrayId
        {
            get { return CHK_BOX_CTL_ID; }
        }

        /// <summary>
        /// Child creation is forced before returning, so callers get the collection as it stands
        /// after CreateChildControls has run.
        /// </summary>
        public override System.Web.UI.ControlCollection Controls
        {
            get
            {
                EnsureChildControls();
                return base.Controls;
            }
        }

        private HtmlInputCheckBox CheckBox
        {
            get {
                EnsureChildControls();
                return _chkBoxControl; }
        }
        #endregion

        /// <summary>
        /// Builds the placeholder variant: for a placeholder with ID "ph1" the check box gets ID
        /// "ph1checkbox", the same ID that GetEmbeddedTBCtl searches for later.
        /// </summary>
        public override void GenerateControl(PlaceHolder placeholder)
        {
            CheckBox chkBox = new CheckBox();
            chkBox.ID = placeholder.ID + CHK_BOX_CTL_ID;

            GenerateFormattedControl(placeholder, chkBox);
        }

        public override object GetControlValue(PlaceHolder placeholder)
        {
            return GetEmbeddedTBCtl(placeholder).Checked ? TrueValue : FalseValue;
        }

        public override void SetControlValue(PlaceHolder placeholder, object value)
        {
            // The match against TrueValue is exact and case-sensitive. With the default "True", a
            // bool true (ToString gives "True") checks the box, while the string "true" unchecks
            // it. A null value throws on ToString.
            GetEmbeddedTBCtl(placeholder).Checked = value.ToString() == TrueValue ? true : false;
        }

        private CheckBox GetEmbeddedTBCtl(PlaceHolder placeholder)
        {
            // Yields null when the placeholder has no such CheckBox, so GenerateControl must have
            // been run on the same placeholder before values are read or set.
            return placeholder.FindControl(placeholder.ID + CHK_BOX_CTL_ID) as CheckBox;
        }

        #region Child Control Methods
        /// <summary>
        /// Clearing first means a repeated child creation rebuilds from nothing instead of adding a
        /// second check box.
        /// </summary>
        protected override void CreateChildControls()
        {
            this.Controls.Clear();
            base.CreateChildControls();
            InitializeComponent();
        }

        /// <summary>
        /// The HTML check box is disabled whenever this control is not enabled. It is handed to the
        /// base GenerateFormattedControl with this control as the container.
        /// </summary>
        private void InitializeComponent()
        {
            _chkBoxControl = new HtmlInputCheckBox();
            _chkBoxControl.ID = CHK_BOX_CTL_ID;
            _chkBoxControl.Disabled = !this.Enabled;

            GenerateFormattedControl(this, _chkBoxControl);
        }
        #endregion

        #region Rendering/Posting
        /// <summary>
        /// RegisterRequiresPostBack makes ASP.NET call LoadPostData on every postback. This matters
        /// because a browser posts no field at all for an unchecked box.
        /// </summary>
        protected override void OnPreRender(EventArgs e)
        {
            if (this.Page != null)
            {
                this.Page.RegisterRequiresPostBack(this);
            }

            base.OnPreRender(e);
            RegisterScript();
        }

        /// <summary>
        /// VerifyRenderingInServerForm throws unless the control sits inside a server-side form.
        /// </summary>
        protected override void Render(HtmlTextWriter writer)
        {
            if (this.Page != null)
            {
                this.Page.VerifyRenderingInServerForm(this);
            }
            base.Render(writer);  
        }
        #endregion

        #region ViewState
        /// <summary>
        /// The base state is wrapped in a Pair with an empty second slot; LoadViewState must unpack
        /// the same shape.
        /// </summary>
        protected override object SaveViewState()
        {
            return new Pair(base.SaveViewState(), null);
        }

        /// <summary>
        /// After the state is restored, the child check box is built so it exists before post data
        /// is loaded.
        /// </summary>
        protected override void LoadViewState(object savedState)
        {
            base.LoadViewState(((Pair)savedState).First);
            EnsureChildControls();
        }
        #endregion

        #region Render Helpers
        /// <summary>
        /// The empty override writes no outer tag, so only the child markup appears.
        /// </summary>
        public override void RenderBeginTag(HtmlTextWriter writer)
        {
            // Not wanted as renders checkbox twice... expects use of labelControl parameter
        }

        public override void RenderEndTag(HtmlTextWriter writer)
        {
            // Not wanted as renders checkbox twice... expects use of labelControl parameter
        }
        #endregion

        #region ClientScript Registration
        /// <summary>
        /// Serialises options to JSON and adds it as one element of the client array named
        /// initArray, so each instance on the page contributes its own entry.
        /// </summary>
        public void RegisterInitScript(Control registeringControl, ControlOptions options,
            string initArray)
        {
            ScriptManager.RegisterArrayDeclaration(registeringControl, initArray,
                                    new System.Web.Script.Serialization.JavaScriptSerializer().Serialize(options)); 
        }

        /// <summary>
        /// The startup script is registered under a fixed type and key, so the page gets one
        /// checkBoxInit() call however many instances exist, while each instance still adds its own
        /// options. ClientControl reads _chkBoxControl directly, so the child must already exist.
        /// </summary>
        protected virtual void RegisterScript()
        {
            if (this.Page != null)
            {
                //Register the UI specific json script that is common to all UI control instances. Idempotent
                Pelrobex.IManWebUI.Controls.ScriptUtils.RegisterClientScript(this, JS_SCRIPT_PATH, false);

               //Non-Idempotent (only one compilation per script block exists - (global observer)
                ScriptManager.RegisterStartupScript(this, typeof(CheckBoxUIControl),
                                                    "checkBoxInitScript", "checkBoxInit();", true);
                //Finally set the array options for the checkBox
                ControlOptions options = new ControlOptions()
                {   ClientControl = _chkBoxControl.ClientID,
                    Enabled = this.Enabled,
                    InitialValue = _internalValue.ToString(),
                    ContextOptions = CreateContextOptions()
                };
                RegisterInitScript(this, options, INIT_ARRAY);
            }
        }
        #endregion
        #region IPostBackDataHandler Members

        /// <summary>
        /// The posted field belongs to the child check box, whose name is this control's key plus
        /// "$checkbox"; for example, "grid$fld1" becomes "grid$fld1$checkbox". postedText starts as
        /// the current value's text and is replaced by the posted entry. A true return asks ASP.NET
        /// to call RaisePostDataChangedEvent.
        /// </summary>
        public bool LoadPostData(string postDataKey, NameValueCollection postCollection)
        {
            postDataKey += "$checkbox"; //For some reason, this control doesn't work like the others where it doesn't append $checkbox?!!
            string postedText = Value.ToString();
            try
            {
                //To stop crashing when the ctl does not appear on the browser.
                postedText = postCollection[postDataKey];
            }
            catch (Exception) { }

            bool stateChanged = Value as string != postedText;
            Value = postedText;

            return stateChanged;
        }

        /// <summary>
        /// The body is empty, so a reported change raises no server-side event.
        /// </summary>
        public void RaisePostDataChangedEvent()
        {
        }

        #endregion
    }
}
