/*
 * Holds a dynamic field's value in an ASP.NET HiddenField, so the value posts back without being
 * shown. As with the other dynamic controls, Value uses an internal child created on demand
 * through EnsureChildControls. GenerateControl adds a separate HiddenField to a caller's
 * PlaceHolder under the placeholder's ID plus "HiddenUICtl". GetControlValue and SetControlValue
 * find that field again by the same ID and exchange its value as a string.
 */
using System.Web.UI;
using System.Web.UI.WebControls;
using Pelrobex.IManWebUI.Resources;
using Pelrobex.Resources;
using Pelrobex.Utils;
using Pelrobex.Utils.OM;

namespace Pelrobex.IManWebUI.DynamicUI
{
    public class HiddenUIControl : UIControl
    {
        #region public constructors
        internal HiddenUIControl(DynamicField fieldSetup)
            : base(fieldSetup) { }

        internal HiddenUIControl(DynamicFieldType fieldType)
            : base(fieldType) { }
        #endregion

        #region public properties
        public override object Value
        {
            get
            {
                // HiddenControl runs EnsureChildControls, so the internal child exists before its
                // Value is read.
                if (HiddenControl != null)
                {
                    return HiddenControl.Value;
                }

                return null;
            }
            set
            {
                EnsureChildControls();
                // The value is stored as its ToString() text, so a null value throws here.
                HiddenControl.Value = value.ToString();
            }
        }

        public override DynamicFieldType FieldType
        {
            get { return DynamicFieldType.Hidden; }
        }

        public override string JQGridControlArrayId
        {
            // The script array name is returned as a literal here and not through a constant.
            get { return "jqGridInitHiddenUIControl"; }
        }

        #region private properties
        private HiddenField HiddenControl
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
            // The new field is also stored in _ctlControl, but the HiddenControl property calls
            // EnsureChildControls first. That can replace it with the internal child if children
            // have not yet been created.
            _ctlControl = new HiddenField { ID = placeholder.ID + HIDDEN_UI_CTL_ID };
            GenerateFormattedControl(placeholder, _ctlControl);
        }

        public override object GetControlValue(PlaceHolder placeholder)
        {
            var ctl = GetHiddenCtl(placeholder);
            return ctl.Value;
        }

        public override void SetControlValue(PlaceHolder placeholder, object value)
        {
            var ctl = GetHiddenCtl(placeholder);
            // Stores value.ToString(); a null value throws before anything is written.
            ctl.Value = value.ToString();
        }
        #endregion

        #region private methods
        private HiddenField GetHiddenCtl(PlaceHolder placeholder)
        {
            var tb = placeholder.FindControl(placeholder.ID + HIDDEN_UI_CTL_ID);
            // Returns null when nothing under that ID is a HiddenField.
            return tb as HiddenField;
        }
        #endregion

        #region control methods
        protected override void CreateChildControls()
        {
            // Clearing first stops a repeated call from adding a second hidden field.
            Controls.Clear();
            base.CreateChildControls();
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            _ctlControl = new HiddenField { ID = HIDDEN_UI_CTL_ID };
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
            // Only the base state is saved; the null second slot carries nothing.
            return new Pair(base.SaveViewState(), null);
        }

        protected override void LoadViewState(object savedState)
        {
            var state = (Pair)savedState;
            base.LoadViewState(state.First);
            // The internal hidden field must exist before its posted value and state are restored.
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
        private const string HIDDEN_UI_CTL_ID = "HiddenUICtl";
        private HiddenField _ctlControl;
        #endregion
    }
}
