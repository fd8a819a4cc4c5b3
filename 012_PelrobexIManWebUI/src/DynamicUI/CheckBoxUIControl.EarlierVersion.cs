/*
 * Wraps one ASP.NET CheckBox as a dynamic field control and offers two separate ways to use it.
 * Through Value, the control builds its own child checkbox on demand through EnsureChildControls
 * and reports it as the string "1" or "0". Through GenerateControl, GetControlValue and
 * SetControlValue, a fresh checkbox is placed in a caller's PlaceHolder under the placeholder's ID
 * plus a fixed suffix. It is later found again by that same composed ID, and its value is
 * exchanged as a boolean.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using Pelrobex.IManWebUI.Resources;
using Pelrobex.Resources;
using Pelrobex.Utils;
using Pelrobex.Utils.OM;

namespace Pelrobex.IManWebUI.DynamicUI
{
    public class CheckBoxUIControl : UIControl
    {
        #region public constructors
        internal CheckBoxUIControl(DynamicField fieldSetup)
            : base(fieldSetup) { }

        internal CheckBoxUIControl(DynamicFieldType fieldType)
            : base(fieldType) { }
        #endregion

        #region public properties

        public override object Value
        {
            get
            {
                if (CheckBox != null)
                {
                    return CheckBox.Checked ? "1" : "0";
                }

                return null;
            }
            set
            {
                EnsureChildControls();
                // Any value whose string form is not exactly "0" checks the box, so "1", "True"
                // and "False" all check it. A null value throws.
                CheckBox.Checked = value.ToString() != "0";
            }
        }

        public override DynamicFieldType FieldType
        {
            get { return DynamicFieldType.CheckBox; }
        }

        public override string JQGridControlArrayId
        {
            get { return DATETIME_INIT_ARRAY_ID; }
        }
        #region private properties
        private CheckBox CheckBox
        {
            get
            {
                EnsureChildControls();
                return _ctlControl;
            }
        }
        #endregion
        #endregion

        #region public methods
        public override void GenerateControl(PlaceHolder placeholder)
        {
            // The ID must match the one GetCheckBoxCtl composes. For example, placeholder "Fld3"
            // gives "Fld3CheckBoxUICtl". The new box is also kept in _ctlControl, but Value reads
            // through EnsureChildControls, which replaces it with the internal child if children
            // were not yet created.
            _ctlControl = new CheckBox { ID = placeholder.ID + CHK_BOX_CTL_ID };
            GenerateFormattedControl(placeholder, _ctlControl);
        }

        public override object GetControlValue(PlaceHolder placeholder)
        {
            var ctl = GetCheckBoxCtl(placeholder);
            return ctl.Checked;
        }

        public override void SetControlValue(PlaceHolder placeholder, object value)
        {
            var ctl = GetCheckBoxCtl(placeholder);
            // Convert.ToBoolean takes a bool or the strings "True"/"False". A string such as "1"
            // throws FormatException, and null gives false.
            ctl.Checked = Convert.ToBoolean(value);
        }
        #endregion

        #region private methods
        private CheckBox GetCheckBoxCtl(PlaceHolder placeholder)
        {
            var tb = placeholder.FindControl(placeholder.ID + CHK_BOX_CTL_ID);
            // Returns null when nothing under that ID is a CheckBox.
            return tb as CheckBox;
        }
        #endregion

        #region control methods
        protected override void CreateChildControls()
        {
            // Clearing first stops a repeated call from adding a second child checkbox.
            Controls.Clear();
            base.CreateChildControls();
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            _ctlControl = new CheckBox { ID = CHK_BOX_CTL_ID, Enabled = Enabled, CssClass = "textfield" };
            GenerateFormattedControl(this, _ctlControl);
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
            // Only the base state is saved. The second slot is always null, and LoadViewState
            // reads just First.
            return new Pair(base.SaveViewState(), null);
        }

        protected override void LoadViewState(object savedState)
        {
            var state = (Pair)savedState;
            base.LoadViewState(state.First);
            // Rebuilds the child checkbox so that it exists when its own state is restored.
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
        private const string CHK_BOX_CTL_ID = "CheckBoxUICtl";
        private const string DATETIME_INIT_ARRAY_ID = "jqGridCheckBoxInit";
        private CheckBox _ctlControl; 
        #endregion
    }
}
