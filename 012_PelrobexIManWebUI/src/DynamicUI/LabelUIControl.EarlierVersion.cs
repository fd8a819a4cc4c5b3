/*
 * Shows a dynamic field's value as read-only text in an ASP.NET Label with the "textfield" style.
 * Value reads and writes the text of an internal child label that EnsureChildControls creates on
 * demand. GenerateControl instead puts a new label into a caller's PlaceHolder under the
 * placeholder's ID plus "LabelUICtl". GetControlValue and SetControlValue find that label again by
 * the same ID and move its text as strings.
 */
using System.Web.UI;
using System.Web.UI.WebControls;
using Pelrobex.IManWebUI.Resources;
using Pelrobex.Resources;
using Pelrobex.Utils;
using Pelrobex.Utils.OM;

namespace Pelrobex.IManWebUI.DynamicUI
{
    public class LabelUIControl : UIControl
    {
        #region public constructors
        internal LabelUIControl(DynamicField fieldSetup)
            : base(fieldSetup) { }

        internal LabelUIControl(DynamicFieldType fieldType)
            : base(fieldType) { }
        #endregion

        #region public properties

        public override object Value
        {
            get
            {
                // LabelCtl calls EnsureChildControls, so this reads the internal child's text.
                if (LabelCtl != null)
                {
                    return LabelCtl.Text;
                }

                return null;
            }
            set
            {
                EnsureChildControls();
                // The text becomes value.ToString(), and a null value throws.
                LabelCtl.Text = value.ToString();
            }
        }

        public override DynamicFieldType FieldType
        {
            get { return DynamicFieldType.Label; }
        }

        public override string JQGridControlArrayId
        {
            get { return LABEL_INIT_ARRAY_ID; }
        }
        #region private properties
        private Label LabelCtl
        {
            get
            {
                EnsureChildControls();
                return _labelControl;
            }
        }
        #endregion
        #endregion

        #region public methods
        public override void GenerateControl(PlaceHolder placeholder)
        {
           // Unlike the other controls here, the new label is not kept in a field. It is reached
           // again only through GetLabelCtl.
           var label = new Label{ID = placeholder.ID + LABEL_CTL_ID, CssClass = "textfield"};

           GenerateFormattedControl(placeholder, label);
        }

        public override object GetControlValue(PlaceHolder placeholder)
        {
            var lbl = GetLabelCtl(placeholder);
            // A missing label makes GetLabelCtl return null, and reading Text then throws.
            return lbl.Text;
        }

        public override void SetControlValue(PlaceHolder placeholder, object value)
        {
            var lbl = GetLabelCtl(placeholder);
            lbl.Text = value.ToString();
        }
        #endregion

        #region private methods
        private Label GetLabelCtl(PlaceHolder placeholder)
        {
            var lbl = placeholder.FindControl(placeholder.ID + LABEL_CTL_ID);
            // Returns null when nothing under that ID is a Label.
            return lbl as Label;
        }
        #endregion

        #region control methods
        protected override void CreateChildControls()
        {
            // Clearing first stops a repeated call from adding a second label.
            Controls.Clear();
            base.CreateChildControls();
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            _labelControl = new Label { ID = LABEL_CTL_ID, CssClass = "textfield" };
            GenerateFormattedControl(this, _labelControl);
        }

        protected override void Render(HtmlTextWriter writer)
        {
            if (Page != null)
            {
                // VerifyRenderingInServerForm throws when this control is not inside a server-side
                // form.
                Page.VerifyRenderingInServerForm(this);
            }

            base.Render(writer);
        }

        protected override object SaveViewState()
        {
            // Only the base state is saved; LoadViewState reads just First.
            return new Pair(base.SaveViewState(), null);
        }

        protected override void LoadViewState(object savedState)
        {
            var state = (Pair)savedState;
            base.LoadViewState(state.First);
            // Rebuilds the label so that it exists when its own state is restored.
            EnsureChildControls();
        }

        public override void RenderBeginTag(HtmlTextWriter writer)
        {
            //Do not render
        }

        public override void RenderEndTag(HtmlTextWriter writer)
        {
            //Do not render
        }
        #endregion

        #region private fields
        private const string LABEL_CTL_ID = "LabelUICtl";
        private const string LABEL_INIT_ARRAY_ID = "jqGridLabelInit";
        private Label _labelControl;
        #endregion
    }
}
