/*
 * Provides a hidden-value dynamic field with two separate paths. As a page control, it builds a
 * HiddenCtl with ID "hidden" inside a div whose class is UniqueClientContextID, and Value reads or
 * writes that control's value. For placeholders, GenerateControl adds a HiddenCtl whose ID is the
 * placeholder ID plus "hidden", and GetControlValue and SetControlValue find it again by that ID.
 */
using System.Linq;
using System.Web.UI.WebControls;
using System.Web.UI;
using Pelrobex.Resources;

using Pelrobex.Utils;
using Pelrobex.Utils.OM;


namespace Pelrobex.IManWebUI.DynamicUI
{
    /// <summary>
    /// UI Control that contains a hidden field.
    /// </summary>
    public class HiddenUIControl : UIControl
    {
        private const string JQGRID_HIDDEN_INIT_ARRAY = "jqGridHiddenInit";
        private const string HIDDEN_CTL_ID = "hidden";
        private Controls.HiddenCtl _hiddenControl;

        #region Properties
        public HiddenUIControl(DynamicField fieldSetup) : base(fieldSetup) {}
        public HiddenUIControl(DynamicFieldType fieldType) : base(fieldType) {}
        
        /// <summary>
        /// Reading returns the hidden control's value, or false when that control is null. Writing
        /// builds the children first and stores value.ToString(), so a null value throws.
        /// </summary>
        public override object Value
        {
            get
            {
                if (HiddenControl != null)
                    return HiddenControl.Value;
                else
                    return false;
            }
            set
            {
                EnsureChildControls();
                HiddenControl.Value = value.ToString();                
            }
        }
        
        public override DynamicFieldType FieldType
        {
            get { return DynamicFieldType.eHidden; }
        }

        public override string JQGridControlArrayId
        {
            get { return JQGRID_HIDDEN_INIT_ARRAY; }
        }


        public override System.Web.UI.ControlCollection Controls
        {
            get
            {
                EnsureChildControls();//seems to be automatic, but ensure very much creates the ctl if not initialised!
                return base.Controls;
            }
        }

        private Controls.HiddenCtl HiddenControl
        {
            get {  EnsureChildControls();
                return _hiddenControl;
            }
        }
        #endregion

        #region Render Helpers
        /// <summary>
        /// This creates a HiddenCtl with the placeholder-based ID and adds it to the
        /// placeholder.
        /// </summary>
        public override void GenerateControl(PlaceHolder placeholder)
        {
            Controls.HiddenCtl hiddenCtl = new Controls.HiddenCtl();
            // For example, placeholder "ph1" yields "ph1hidden", the ID that GetEmbeddedTBCtl
            // looks for.
            hiddenCtl.ID = placeholder.ID + HIDDEN_CTL_ID;
            placeholder.Controls.Add(hiddenCtl);
        }

        public override object GetControlValue(PlaceHolder placeholder)
        {
            return GetEmbeddedTBCtl(placeholder).Value;
        }

        public override void SetControlValue(PlaceHolder placeholder, object value)
        {
            GetEmbeddedTBCtl(placeholder).Value = value.ToString();
        }

        private Controls.HiddenCtl GetEmbeddedTBCtl(PlaceHolder placeholder)
        {
            // Yields null when the placeholder holds no such HiddenCtl, and the two value methods
            // then throw on the member access.
            return placeholder.FindControl(placeholder.ID + HIDDEN_CTL_ID) as Controls.HiddenCtl;
        }
        #endregion

        #region Child Control Methods
        /// <summary>
        /// Clearing before building stops a second run from leaving two hidden controls behind.
        /// </summary>
        protected override void CreateChildControls()
        {
            this.Controls.Clear();
            base.CreateChildControls();
            InitializeComponent();
        }

        /// <summary>
        /// The hidden control gets the context options from CreateContextOptions. The div's class
        /// gives client script a selector for this field.
        /// </summary>
        private void InitializeComponent()
        {
            //Standard Control Setup
            _hiddenControl = new Controls.HiddenCtl();
            _hiddenControl.ID = HIDDEN_CTL_ID;
            _hiddenControl.ContextOptions = this.CreateContextOptions();

            System.Web.UI.HtmlControls.HtmlGenericControl label = new System.Web.UI.HtmlControls.HtmlGenericControl("div");
            label.Attributes.Add("class", this.UniqueClientContextID);
            label.Controls.Add(_hiddenControl);
            this.Controls.Add(label);
        }
        #endregion

        #region Rendering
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
        /// LoadViewState must unpack this same Pair shape; it then builds the children so Value can
        /// be set afterwards.
        /// </summary>
        protected override object SaveViewState()
        {
            return new Pair(base.SaveViewState(), null);
        }

        protected override void LoadViewState(object savedState)
        {
            base.LoadViewState(((Pair)savedState).First);
            EnsureChildControls();
        }
        #endregion

        #region Render Helpers
        /// <summary>
        /// These empty overrides write no outer tag of this control's own, so only the div and its
        /// hidden control are rendered.
        /// </summary>
        public override void RenderBeginTag(HtmlTextWriter writer)
        {
           
        }

        public override void RenderEndTag(HtmlTextWriter writer)
        {
            
        }
        #endregion
    }
}
