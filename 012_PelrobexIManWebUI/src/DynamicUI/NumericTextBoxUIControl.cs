/*
 * Presents a numeric dynamic field through the project's NumericTextbox, with decimal places,
 * minimum and maximum kept as named int properties. Those three settings are copied into each
 * textbox when it is built, either as the internal child that Value uses or as the copy
 * GenerateControl places in a caller's PlaceHolder under the placeholder's ID plus
 * "NumericTextBox". SetControlValue parses the incoming text and writes it only when it falls
 * inside the textbox's range. Unlike the sibling controls, the constructors here are public.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using Pelrobex.IManWebUI.Controls;
using Pelrobex.Resources;
using Pelrobex.Utils;
using Pelrobex.Utils.OM;

namespace Pelrobex.IManWebUI.DynamicUI
{
    public class NumericTextBoxUIControl : UIControl
    {
        public NumericTextBoxUIControl(DynamicField fieldSetup)
            : base(fieldSetup) { }

        public NumericTextBoxUIControl(DynamicFieldType fieldType)
            : base(fieldType) { }

        public override object Value
        {
            get
            {
                if (NumericTextBox != null)
                {
                    return NumericTextBox.Value;
                }

                // No textbox reads as zero rather than null.
                return decimal.Zero;
            }
            set
            {
                EnsureChildControls();
                // The value goes through its string form, and Converter.ConvertTo<decimal> then
                // turns it into a decimal. A null value throws at ToString.
                NumericTextBox.Value = Converter.ConvertTo<decimal>(value.ToString());
            }
        }

        public int DecimalPlaces
        {
            // Stored in the base property store under "decimals"; the stored setting is read when
            // a textbox is built, not on later reads.
            get { return GetProperty<int>(PROP_FLD_DEC_PLC); }
            set { SetProperty(PROP_FLD_DEC_PLC, value); }
        }

        public int MinimumValue
        {
            get { return GetProperty<int>(PROP_FLD_MIN_VAL); }
            set { SetProperty(PROP_FLD_MIN_VAL, value); }
        }

        public int MaximumValue
        {
            get { return GetProperty<int>(PROP_FLD_MAX_VAL); }
            set { SetProperty(PROP_FLD_MAX_VAL, value); }
        }

        public override DynamicFieldType FieldType
        {
            get { return DynamicFieldType.eNumericFld; }
        }

        public override string JQGridControlArrayId
        {
            get { return NUM_TB_INIT_ARRAY_ID; }
        }

        /// <summary>
        /// Overridden so that any access to the collection first builds the internal numeric
        /// textbox.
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
        private NumericTextbox NumericTextBox
        {
            get
            {
                EnsureChildControls();
                return _numTBControl;
            }
        }
        #endregion

        #region public methods
        public override void GenerateControl(PlaceHolder placeholder)
        {
            // The limits are copied at build time, so changing MinimumValue or MaximumValue later
            // does not affect a textbox already built.
            var numTB = new NumericTextbox
            {
                ID = placeholder.ID + NUM_TB_CTL_ID,
                Decimals = DecimalPlaces,
                Minimum = MinimumValue,
                Maximum = MaximumValue,
                CssClass = "textfield small"
            };

            GenerateFormattedControl(placeholder, numTB);
        }

        public override object GetControlValue(PlaceHolder placeholder)
        {
            var ctl = GetNumericTBCtl(placeholder);
            return ctl.Value;
        }

        public override void SetControlValue(PlaceHolder placeholder, object value)
        {
            decimal val;
            // TryParse uses the current culture. When parsing fails, val stays at 0 and is
            // range-checked like any other number.
            var tryParse = decimal.TryParse(value.ToString(), out val);

            var ctl = GetNumericTBCtl(placeholder);

            // The range is inclusive and comes from the placed textbox. For example, with Minimum
            // 0 and Maximum 100, "150" leaves the value unchanged, while "abc" parses to 0 and is
            // written.
            if (val >= ctl.Minimum && val <= ctl.Maximum)
            {
                ctl.Value = val;
            }
        }
        #endregion

        #region private methods
        private NumericTextbox GetNumericTBCtl(PlaceHolder placeholder)
        {
            var ctl = placeholder.FindControl(placeholder.ID + NUM_TB_CTL_ID);
            // Returns null when nothing under that ID is a NumericTextbox.
            return ctl as NumericTextbox;
        }
        #endregion

        #region control methods
        protected override void CreateChildControls()
        {
            // Clearing first stops a repeated call from adding a second numeric textbox.
            Controls.Clear();
            base.CreateChildControls();
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            _numTBControl = new NumericTextbox
            {
                ID = NUM_TB_CTL_ID,
                Enabled = Enabled,
                Decimals = DecimalPlaces,
                Minimum = MinimumValue,
                Maximum = MaximumValue,
                CssClass = "textfield small"
            };

            GenerateFormattedControl(this, _numTBControl);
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
            // Only the base state is saved; the null second slot is ignored on load.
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
        private const string NUM_TB_CTL_ID = "NumericTextBox";
        private const string PROP_FLD_DEC_PLC = "decimals";
        private const string PROP_FLD_MIN_VAL = "min";
        private const string PROP_FLD_MAX_VAL = "max";
        private const string NUM_TB_INIT_ARRAY_ID = "jqGridNumTBInit";
        private NumericTextbox _numTBControl;
        #endregion
    }
}
