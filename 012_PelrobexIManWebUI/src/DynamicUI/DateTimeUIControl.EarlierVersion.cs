/*
 * Presents a date as a read-only ASP.NET TextBox that the page's datepicker script fills, and
 * works as a dynamic field control in two separate ways. Value uses an internal child textbox that
 * EnsureChildControls creates on demand. It reads the text back as a string and accepts only a
 * DateTime when writing. GenerateControl instead adds a new textbox to a caller's PlaceHolder
 * under the placeholder's ID plus "DateTextBox". GetControlValue and SetControlValue then find
 * that box again by the same ID and move plain strings in and out of it.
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
    public class DateTimeUIControl : UIControl
    {
        #region public constructors
        internal DateTimeUIControl(DynamicField fieldSetup)
            : base(fieldSetup) { }

        internal DateTimeUIControl(DynamicFieldType fieldType)
            : base(fieldType) { }
        #endregion

        #region public properties
        public override object Value
        {
            get
            {
                // DateTextBox already calls EnsureChildControls, so the text of the internal child
                // is returned and not anything typed in a placeholder copy.
                if (DateTextBox != null)
                {
                    return DateTextBox.Text;
                }

                return null;
            }
            set
            {
                EnsureChildControls();
                // The value must be a boxed DateTime or the cast throws. ToString writes the
                // current culture's date and time, not a date-only form.
                DateTextBox.Text = ((DateTime)value).ToString();
            }
        }

        public override DynamicFieldType FieldType
        {
            get { return DynamicFieldType.DateTime; }
        }

        public override string JQGridControlArrayId
        {
            get { return DATETIME_INIT_ARRAY_ID; }
        }

        #region private properties
        private TextBox DateTextBox
        {
            get
            {
                EnsureChildControls();
                return _dateTBControl;
            }
        }
        #endregion
        #endregion

        #region public methods
        /// <summary>
        /// The placeholder ID prefix lets several date fields share one page; for example,
        /// placeholder "Fld2" holds "Fld2DateTextBox".
        /// </summary>
        public override void GenerateControl(PlaceHolder placeholder)
        {
            // MaxLength 10 and the readonly attribute limit input to what the picker writes; the
            // attribute, unlike ReadOnly, still lets the posted date be read.
            var dateTBCtl = new TextBox {ID = placeholder.ID + DATE_TB_CTL_ID, CssClass = "textfield datepicker", Width = new Unit(75, UnitType.Pixel), MaxLength = 10 };
            dateTBCtl.Attributes["readonly"] = "readonly";
            GenerateFormattedControl(placeholder, dateTBCtl);
        }

        public override object GetControlValue(PlaceHolder placeholder)
        {
            var ctl = GetDateTBCtl(placeholder);
            return ctl.Text;
        }

        public override void SetControlValue(PlaceHolder placeholder, object value)
        {
            var ctl = GetDateTBCtl(placeholder);
            // The text is written as value.ToString() gives it, with no date parsing or
            // formatting. A null value throws.
            ctl.Text = value.ToString();
        }
        #endregion

        #region private methods
        private TextBox GetDateTBCtl(PlaceHolder placeholder)
        {
            var tb = placeholder.FindControl(placeholder.ID + DATE_TB_CTL_ID);
            // Returns null when nothing under that ID is a TextBox.
            return tb as TextBox;
        }
        #endregion

        #region control methods
        protected override void CreateChildControls()
        {
            // Clearing first stops repeated creation from leaving two date boxes in Controls.
            Controls.Clear();
            base.CreateChildControls();
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            _dateTBControl = new TextBox
            {
                ID = DATE_TB_CTL_ID,
                CssClass = "textfield datepicker",
                Width = new Unit(75, UnitType.Pixel),
                MaxLength = 10
            };
            _dateTBControl.Attributes["readonly"] = "readonly";

            GenerateFormattedControl(this, _dateTBControl);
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
            // Only the base state is kept; the null second slot is ignored on load.
            return new Pair(base.SaveViewState(), null);
        }

        protected override void LoadViewState(object savedState)
        {
            var state = (Pair)savedState;
            base.LoadViewState(state.First);
            // The child textbox must exist before ASP.NET restores its posted text and state.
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
        private const string DATE_TB_CTL_ID = "DateTextBox";
        private const string DATETIME_INIT_ARRAY_ID = "jqGridDateTimeInit";
        private TextBox _dateTBControl; 
        #endregion
    }
}
