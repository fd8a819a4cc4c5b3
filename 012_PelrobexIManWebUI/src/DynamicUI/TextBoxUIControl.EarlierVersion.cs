/*
 * Presents a free-text dynamic field as an ASP.NET TextBox styled "textfield". Value reads and
 * writes the text of an internal child textbox created on demand through EnsureChildControls, and
 * takes the control's Enabled state. GenerateControl adds a separate textbox to a caller's
 * PlaceHolder under the placeholder's ID plus "textBoxUICtl". GetControlValue and SetControlValue
 * find it again by that ID and move its text as strings.
 */
using System.Web.UI;
using System.Web.UI.WebControls;
using Pelrobex.IManWebUI.Resources;
using Pelrobex.Resources;
using Pelrobex.Utils;
using Pelrobex.Utils.OM;

namespace Pelrobex.IManWebUI.DynamicUI
{
    public class TextBoxUIControl : UIControl
    {
        #region public constructors
        internal TextBoxUIControl(DynamicField fieldSetup)
            : base(fieldSetup) { }

        internal TextBoxUIControl(DynamicFieldType fieldType)
            : base(fieldType) { }
        #endregion

        #region public properties

        public override object Value
        {
            get
            {
                // TextBoxCtl calls EnsureChildControls, so this reads the internal child's text.
                if (TextBoxCtl != null)
                {
                    return TextBoxCtl.Text;
                }

                return null;
            }
            set
            {
                EnsureChildControls();
                // The text becomes value.ToString(), so a null value throws.
                TextBoxCtl.Text = value.ToString();
            }
        }

        public override DynamicFieldType FieldType
        {
            get { return DynamicFieldType.TextBox; }
        }

        public override string JQGridControlArrayId
        {
            get { return TXT_INIT_ARRAY_ID; }
        }
        #region private properties
        private TextBox TextBoxCtl
        {
            get
            {
                EnsureChildControls();
                return _tbControl;
            }
        }
        #endregion
        #endregion

        #region public methods
        public override void GenerateControl(PlaceHolder placeholder)
        {
            // The composed ID must match the one in GetTextCtl. For example, placeholder "Fld1"
            // gives "Fld1textBoxUICtl".
            var txtCtl = new TextBox { ID = placeholder.ID + TXT_CTL_ID, CssClass = "textfield" };
            GenerateFormattedControl(placeholder, txtCtl);
        }

        public override object GetControlValue(PlaceHolder placeholder)
        {
            var ctl = GetTextCtl(placeholder);
            // A missing textbox makes GetTextCtl return null, and reading Text then throws.
            return ctl.Text;
        }

        public override void SetControlValue(PlaceHolder placeholder, object value)
        {
            var ctl = GetTextCtl(placeholder);
            ctl.Text = value.ToString();
        }
        #endregion

        #region private methods
        private TextBox GetTextCtl(PlaceHolder placeholder)
        {
            var tb = placeholder.FindControl(placeholder.ID + TXT_CTL_ID);
            // Returns null when nothing under that ID is a TextBox.
            return tb as TextBox;
        }
        #endregion

        #region control methods
        protected override void CreateChildControls()
        {
            // Clearing first stops a repeated call from adding a second textbox.
            Controls.Clear();
            base.CreateChildControls();
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            _tbControl = new TextBox { ID = TXT_CTL_ID, Enabled = Enabled, CssClass = "textfield" };
            GenerateFormattedControl(this, _tbControl);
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
            // Rebuilds the textbox so that it exists when its posted text and state are restored.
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
        private const string TXT_CTL_ID = "textBoxUICtl";
        private const string TXT_INIT_ARRAY_ID = "jqGridTxtInit";
        private TextBox  _tbControl; 
        #endregion
    }
}
