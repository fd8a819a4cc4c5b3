/*
 * Wraps a date picker as the eDateTime kind of dynamic field, keeping its date format as text in
 * the inherited _properties bag (default "dd/mm/yy"). It serves two paths. As a composite control,
 * CreateChildControls builds one picker with a fixed ID, and Value reads and writes it. As a
 * generator, GenerateControl adds a picker inside a given PlaceHolder, and GetControlValue and
 * SetControlValue later find that picker again by its derived ID. Both paths hand the new picker
 * to the base class's GenerateFormattedControl.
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
        private const String DATE_PICK_INIT_ARRAY_ID = "jqGridDatePickerInit";

        private const String DATE_TIME_CTL_ID = "DateTimePicker";
        private const String PROP_FLD_FORMAT = "format";

        private const String CTL_ID = "dateTimeTb";

        /// <summary>
        /// Both constructors apply this, so Format holds a value before any setup code replaces it.
        /// </summary>
        private const String DEFAULT_FORMAT = "dd/mm/yy";

        private DateTimePicker _dateTimeControl;

        public DateTimeUIControl(DynamicField fieldSetup) : base(fieldSetup)
        {
            Format = DEFAULT_FORMAT;
        }

        public DateTimeUIControl(DynamicFieldType fieldType)
            : base(fieldType)
        {
            Format = DEFAULT_FORMAT;
        }

        public override object Value
        {
            get
            {
                // The DateTimePicker getter calls EnsureChildControls first, so the picker is
                // built on demand; Decimal.Zero comes back only if that still leaves it null.
                return DateTimePicker == null ? Decimal.Zero : DateTimePicker.Value;
            }

            set
            {
                EnsureChildControls();
                // The value must not be null, since ToString is called on it; its string form is
                // then passed through ConvertTo<DateTime>.
                DateTimePicker.Value = value.ToString().ConvertTo<DateTime>();
            }
        }

        public string Format
        {
            // The format lives in the _properties bag under the key "format" rather than in a
            // field of this class.
            get { return _properties[PROP_FLD_FORMAT]; }
            set { _properties[PROP_FLD_FORMAT] = value; }
        }

        public override DynamicFieldType FieldType
        {
            get { return DynamicFieldType.eDateTime; }
        }

        public override string JQGridControlArrayId
        {
            get { return DATE_PICK_INIT_ARRAY_ID; }
        }

        public override ControlCollection Controls
        {
            get
            {
                // Reading the collection builds the child controls first, so callers never see it
                // before the picker exists.
                EnsureChildControls();
                return base.Controls;
            }
        }
        
        private DateTimePicker DateTimePicker
        {
            get
            {
                EnsureChildControls();
                return _dateTimeControl;
            }
        }

        public override void GenerateControl(PlaceHolder placeholder)
        {
            var textCtl = new DateTimePicker()
                              {
                                  Format = Format, 
                                  CssClass = "textfield small"
                              };

            // The ID is derived from the placeholder, e.g. placeholder "fld3" gives
            // "fld3dateTimeTb", which GetEmbeddedTBCtl searches for; each placeholder holds one
            // picker.
            textCtl.ID = placeholder.ID + CTL_ID;

            GenerateFormattedControl(placeholder, textCtl);
        }

        public override object GetControlValue(PlaceHolder placeholder)
        {
            return GetEmbeddedTBCtl(placeholder).Value;
        }

        public override void SetControlValue(PlaceHolder placeholder, object value)
        {
            // GenerateControl must have run on this placeholder, or the lookup gives null; value
            // must be a boxed DateTime, or the cast throws InvalidCastException.
            GetEmbeddedTBCtl(placeholder).Value = (DateTime)value;
        }

        private DateTimePicker GetEmbeddedTBCtl(PlaceHolder placeholder)
        {
            return placeholder.FindControl(placeholder.ID + CTL_ID) as DateTimePicker;
        }

        protected override void CreateChildControls()
        {
            // Clearing first means a rebuild does not leave a second picker beside the first.
            Controls.Clear();

            base.CreateChildControls();

            InitializeComponent();
        }

        /// <summary>
        /// Format and Enabled are copied when the picker is created, so later changes to them do
        /// not reach an existing picker.
        /// </summary>
        private void InitializeComponent()
        {
            _dateTimeControl = new DateTimePicker
                                   {
                                       ID = DATE_TIME_CTL_ID,
                                       Format = Format,
                                       CssClass = "textfield small",
                                       Enabled = Enabled
                                   };

            GenerateFormattedControl(this, _dateTimeControl);
        }

        protected override void Render(HtmlTextWriter writer)
        {
            if (Page != null)
            {
                // VerifyRenderingInServerForm throws when the control is not inside a server-side
                // form.
                Page.VerifyRenderingInServerForm(this);
            }

            base.Render(writer);
        }

        /// <summary>
        /// The state is a Pair with the base state in First and null in Second; LoadViewState reads
        /// only First, so both methods must keep this shape.
        /// </summary>
        protected override object SaveViewState()
        {
            // Start with the base ViewState.

            object baseState = base.SaveViewState();

            // return the initial view state.

            return new Pair(baseState, null);
        }

        protected override void LoadViewState(object savedState)
        {
            // Load the initial view state.

            var myState = (Pair)savedState;

            // Load the base view state.

            base.LoadViewState(myState.First);

            EnsureChildControls();
        }

        /// <summary>
        /// These empty overrides drop the wrapper element, so only the child picker is written out.
        /// </summary>
        public override void RenderBeginTag(HtmlTextWriter writer)
        {
        }

        public override void RenderEndTag(HtmlTextWriter writer)
        {
        }
    }
}
