/*
 * Displays a text field in the dynamic UI. On a page, it builds a Label with ID "label" during
 * child creation, Value reads or sets its text, and PreRender adds a 5px bottom margin. For
 * placeholders, GenerateControl creates a Label whose ID is the placeholder ID plus "label" and
 * passes it to the base GenerateFormattedControl. GetControlValue and SetControlValue find that
 * Label again by the same ID.
 */
using System;
using Pelrobex.Utils;
using Pelrobex.IManWebUI.Controls;
using Pelrobex.Resources;
using System.Web.Script.Serialization;
using System.Web.UI.WebControls;
using System.Web.UI;
using Pelrobex.Utils.OM;


namespace Pelrobex.IManWebUI.DynamicUI
{
    /// <summary>
    /// UI Control that contains a label.
    /// </summary>
    public class LabelUIControl : UIControl
    {
        private const string JQGRID_INIT_ARRAY = "jqGridLabelInit";
        /// <summary>
        /// Used as the child label's ID and as the suffix of placeholder-based IDs.
        /// </summary>
        private const string CHK_BOX_CTL_ID = "label";
        private Label _labelControl;

        #region Properties
        public LabelUIControl(DynamicField fieldSetup)
            : base(fieldSetup)
        {
        }
        public LabelUIControl(DynamicFieldType fieldType)
            : base(fieldType)
        {
        }

        /// <summary>
        /// Reading returns the label text, or false when the label is null. Writing builds the
        /// children first and stores value.ToString(), so a null value throws.
        /// </summary>
        public override object Value
        {
            get
            {
                if (Label != null)
                    return Label.Text;
                else
                    return false;
            }
            set
            {
                EnsureChildControls();
                Label.Text = value.ToString();
            }
        }

        public override DynamicFieldType FieldType
        {
            get { return DynamicFieldType.eLabel; }
        }

        public override string JQGridControlArrayId
        {
            get { return JQGRID_INIT_ARRAY; }
        }


        public override System.Web.UI.ControlCollection Controls
        {
            get
            {
                EnsureChildControls();//seems to be automatic, but ensure very much creates the ctl if not initialised!
                return base.Controls;
            }
        }

        private Label Label
        {
            get
            {
                EnsureChildControls();
                return _labelControl;
            }
        }
        #endregion

        public override void GenerateControl(PlaceHolder placeholder)
        {
            Label label = new Label();
            // For example, placeholder "ph1" yields "ph1label", the ID that GetEmbeddedTBCtl looks
            // for.
            label.ID = placeholder.ID + CHK_BOX_CTL_ID;

            GenerateFormattedControl(placeholder, label);
        }

        public override object GetControlValue(PlaceHolder placeholder)
        {
            return GetEmbeddedTBCtl(placeholder).Text;
        }

        public override void SetControlValue(PlaceHolder placeholder, object value)
        {
            GetEmbeddedTBCtl(placeholder).Text = value.ToString();
        }

        private Label GetEmbeddedTBCtl(PlaceHolder placeholder)
        {
            // Yields null when the placeholder holds no such Label, and the two value methods then
            // throw on the member access.
            return placeholder.FindControl(placeholder.ID + CHK_BOX_CTL_ID) as Label;
        }

        #region Child Control Methods
        /// <summary>
        /// Clearing first keeps a repeated build from adding a second label.
        /// </summary>
        protected override void CreateChildControls()
        {
            this.Controls.Clear();
            base.CreateChildControls();
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            _labelControl = new Label();
            _labelControl.ID = CHK_BOX_CTL_ID;

            GenerateFormattedControl(this, _labelControl);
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
        protected override object SaveViewState()
        {
            return new Pair(base.SaveViewState(), null);
        }

        /// <summary>
        /// The Pair unpacked here has the shape SaveViewState writes; the children are then built
        /// so Value can reach the label.
        /// </summary>
        protected override void LoadViewState(object savedState)
        {
            base.LoadViewState(((Pair)savedState).First);
            EnsureChildControls();
        }
        #endregion

        /// <summary>
        /// RegisterStyle runs after base.OnPreRender and uses _labelControl directly, so the label
        /// must already exist by this point.
        /// </summary>
        protected override void OnPreRender(EventArgs e)
        {
          base.OnPreRender(e);
          RegisterStyle();
        }
        
        #region Render Helpers
        /// <summary>
        /// These empty overrides write no outer tag, so only the label's own markup is rendered.
        /// </summary>
        public override void RenderBeginTag(HtmlTextWriter writer)
        {
           
        }

        public override void RenderEndTag(HtmlTextWriter writer)
        {
            
        }
      #endregion

        #region Style & JS Setup
      /// <summary>
      /// Adds margin-bottom: 5px to the label's inline style attribute.
      /// </summary>
      private void RegisterStyle()
      {
          _labelControl.Style.Add(HtmlTextWriterStyle.MarginBottom, "5px");
      }
        #endregion
    }
}
