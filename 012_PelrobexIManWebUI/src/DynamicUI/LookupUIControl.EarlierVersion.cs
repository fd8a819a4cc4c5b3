/*
 * Presents a lookup field as a read-only ASP.NET TextBox whose click runs a lookup script from
 * JQGridHelper. The script's table, id column and text column settings are kept as named
 * properties through GetProperty and SetProperty. Value works on an internal child textbox created
 * on demand. GenerateControl adds a separate textbox to a caller's PlaceHolder under the
 * placeholder's ID plus "LookupTextBox". GetControlValue and SetControlValue find that box again
 * by the same ID and exchange its text.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using Pelrobex.Data.Repository.Lookup;
using Pelrobex.IManWebUI.Controls;
using Pelrobex.IManWebUI.Resources;
using Pelrobex.Resources;
using Pelrobex.Utils;
using Pelrobex.Utils.OM;

namespace Pelrobex.IManWebUI.DynamicUI
{
    public class LookupUIControl : UIControl
    {
        internal LookupUIControl(DynamicField fieldSetup)
            : base(fieldSetup) { }

        internal LookupUIControl(DynamicFieldType fieldType)
            : base(fieldType) { }

        public override object Value
        {
            get
            {
                // Unlike the sibling controls, a missing textbox reads as an empty string rather
                // than null.
                if (LookupTextBox == null)
                {
                    return String.Empty;
                }
                return LookupTextBox.Text;
            }
            set
            {
                // Writing is skipped silently when there is no textbox. Otherwise the text becomes
                // value.ToString().
                if (LookupTextBox != null)
                {
                    LookupTextBox.Text = value.ToString();
                }
            }
        }

        public string TableName
        {
            // Lookup settings live in the base property store under the keys below, so they follow
            // whatever persistence that store uses.
            get { return GetProperty<string>(PROP_FLD_TABLE_NAME); }
            set { SetProperty(PROP_FLD_TABLE_NAME, value); }
        }

        public string IdColumnName
        {
            get { return GetProperty<string>(PROP_FLD_ID_COLUMN_NAME); }
            set { SetProperty(PROP_FLD_ID_COLUMN_NAME, value); }
        }

        public string TextColumnName
        {
            get { return GetProperty<string>(PROP_FLD_TEXT_COLUMN_NAME); }
            set { SetProperty(PROP_FLD_TEXT_COLUMN_NAME, value); }
        }

        public override DynamicFieldType FieldType
        {
            get { return DynamicFieldType.Lookup; }
        }

        public override string JQGridControlArrayId
        {
            get { return LOOKUP_INIT_ARRAY_ID; }
        }

        /// <summary>
        /// Overridden so that any access to the collection first builds the child textbox.
        /// </summary>
        public override ControlCollection Controls
        {
            get
            {
                EnsureChildControls();
                return base.Controls;
            }
        }

        #region private properties
        private TextBox LookupTextBox
        {
            get
            {
                EnsureChildControls();
                return _lookupTBControl;
            }
        }
        #endregion

        #region public methods
        public override void GenerateControl(PlaceHolder placeholder)
        {
            // With ReadOnly set, ASP.NET does not take a posted text change back into Text. The
            // value changes only through the onclick script and server code.
            var lookupTBCtl = new TextBox {CssClass = "textfield", ID = placeholder.ID + LOOKUP_TB_CTL_ID, ReadOnly = true};
            // RegisterLookupScript receives the placeholder, and the script it returns runs when
            // the box is clicked.
            lookupTBCtl.Attributes["onclick"] = new JQGridHelper().RegisterLookupScript(placeholder);

            GenerateFormattedControl(placeholder, lookupTBCtl);
        }

        public override object GetControlValue(PlaceHolder placeholder)
        {
            var ctl = GetLookupTBCtl(placeholder);
            return ctl.Text;
        }

        public override void SetControlValue(PlaceHolder placeholder, object value)
        {
            var ctl = GetLookupTBCtl(placeholder);
            ctl.Text = value.ToString();
        }
        #endregion

        #region private methods
        private TextBox GetLookupTBCtl(PlaceHolder placeholder)
        {
            // First looks for the composed ID inside the placeholder. If nothing is found and the
            // placeholder's parent holds a control with the placeholder's own ID, the placeholder
            // is searched again; otherwise null comes back.
            var tb = placeholder.FindControl(placeholder.ID + LOOKUP_TB_CTL_ID);
            if (tb == null)
            {
                tb = placeholder.Parent.FindControl(placeholder.ID);
                if (tb != null)
                {
                    return (TextBox)placeholder.FindControl(placeholder.ID + LOOKUP_TB_CTL_ID);
                }
            }
            return tb as TextBox;
        }
        #endregion

        #region control methods
        protected override void CreateChildControls()
        {
            // Clearing first stops a repeated call from adding a second lookup box.
            Controls.Clear();
            base.CreateChildControls();
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            _lookupTBControl = new TextBox {ID = LOOKUP_TB_CTL_ID, Enabled = Enabled, CssClass = "textfield"};
            GenerateFormattedControl(this, _lookupTBControl);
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
            // Only the base state is saved. The null second slot is ignored on load, and the
            // lookup settings go through the base property store.
            return new Pair(base.SaveViewState(), null);
        }

        protected override void LoadViewState(object savedState)
        {
            var state = (Pair)savedState;
            base.LoadViewState(state.First);
            // The child textbox must exist before its own state is restored.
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
        private const string LOOKUP_TB_CTL_ID = "LookupTextBox";
        private const string PROP_FLD_TABLE_NAME = "LookupTableName";
        private const string PROP_FLD_ID_COLUMN_NAME = "LookupIdColumnName";
        private const string PROP_FLD_TEXT_COLUMN_NAME = "LookupTextColumnName";
        private const string LOOKUP_INIT_ARRAY_ID = "jqGridLookupInit";
       
        private TextBox _lookupTBControl;    
        #endregion
    }
}
