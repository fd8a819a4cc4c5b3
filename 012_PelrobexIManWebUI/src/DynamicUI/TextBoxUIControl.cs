/*
 * A single-line text field for the dynamic UI that works in two ways. As a composite control it
 * builds a TextBoxCtl child, wrapped by GenerateFormattedControl, and exposes the child's text
 * through Value. As a generator it places a plain TextBox into a given PlaceHolder under the
 * placeholder's ID plus "textbox". GetControlValue and SetControlValue then find that TextBox
 * again by the same ID. Autocomplete defaults to on unless the field definition sets it.
 */
using Pelrobex.Utils.OM;
using Pelrobex.IManWebUI.Controls;
using Pelrobex.Resources;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Pelrobex.IManWebUI.DynamicUI
{
    public class TextBoxUIControl : UIControl
    {
        private const string TB_INIT_ARRAY_ID = "jqGridTBInit";

        const string PROP_AUTOCOMPLETE_FLD = "autocomplete";
        const string PROP_FLD_LEN = "length";

        const string TB_CTL_ID = "textbox";
        
        private TextBoxCtl _textBoxControl;

        /// <summary>
        /// A definition that already holds an autocomplete key keeps its value; otherwise
        /// autocomplete is stored as true.
        /// </summary>
        public TextBoxUIControl(DynamicField fieldSetup) : base(fieldSetup)
        {
            if(!_properties.ContainsKey(PROP_AUTOCOMPLETE_FLD))
            {
                AutoComplete = true;
            }
        }

        /// <summary>
        /// This constructor starts from an empty property set, so autocomplete is always set to
        /// true here.
        /// </summary>
        public TextBoxUIControl(DynamicFieldType fieldType) : base(fieldType)
        {
            if(!_properties.ContainsKey(PROP_AUTOCOMPLETE_FLD))
            {
                AutoComplete = true;
            }
        }

        public override object Value
        {
            get
            {
                // The TextBox property builds child controls first, so this branch is normally
                // taken; an empty string comes back only if that build left no child.
                if(TextBox != null)
                {
                    return TextBox.Value;
                }
                return string.Empty;
            }
            set
            {
                EnsureChildControls();
                TextBox.Value = value.ToString();
            }
        }

        public bool AutoComplete
        {
            get => GetProperty<bool>(PROP_AUTOCOMPLETE_FLD);
            set => SetProperty<bool>(PROP_AUTOCOMPLETE_FLD, value);
        }

        public int FieldLength
        {
            // A missing length reads as 0, which TextBox treats as no maximum length.
            get => GetProperty<int>(PROP_FLD_LEN);
            set => SetProperty<int>(PROP_FLD_LEN, value);
        }

        public override DynamicFieldType FieldType => DynamicFieldType.eStringFld;
        public override string JQGridControlArrayId => TB_INIT_ARRAY_ID;

        /// <summary>
        /// Makes sure children exist before anyone enumerates them, so the text box is present even
        /// if nothing else triggered its creation.
        /// </summary>
        public override ControlCollection Controls
        {
            get
            {
                EnsureChildControls();
                return base.Controls;
            }
        }

        private TextBoxCtl TextBox
        {
            get
            {
                EnsureChildControls();
                return _textBoxControl;
            }
        }
        
        /// <summary>
        /// Reads IsEnabled, while the composite path below reads Enabled. AutoComplete true maps to
        /// AutoCompleteType.None and false to Disabled. For example, placeholder "fld3" gives the
        /// ID "fld3textbox".
        /// </summary>
        public override void GenerateControl( PlaceHolder placeholder )
        {
            var textBox =
                new TextBox
                {
                    ID = placeholder.ID + TB_CTL_ID, MaxLength = FieldLength, AutoCompleteType = (AutoComplete) ? AutoCompleteType.None : AutoCompleteType.Disabled, 
                    CssClass = "textfield large", Enabled = IsEnabled
                };

            base.GenerateFormattedControl( placeholder, textBox );
        }

        public override object GetControlValue( PlaceHolder placeholder )
        {
            return GetEmbeddedTBCtl(placeholder).Text;
        }

        public override void SetControlValue( PlaceHolder placeholder, object value )
        {
            // The "as string" cast turns any non-string value, such as an int, into null.
            GetEmbeddedTBCtl( placeholder ).Text = value as string;
        }

        private TextBox GetEmbeddedTBCtl(PlaceHolder placeholder)
        {
            // Returns null when nothing with that ID is found or the control found is not a
            // TextBox.
            return placeholder.FindControl( placeholder.ID + TB_CTL_ID ) as TextBox;
        }

        protected override void CreateChildControls()
        {
            // Clearing first stops a repeated creation from adding a second text box.
            Controls.Clear();

            base.CreateChildControls();
            InitializeComponent();
        }

        /// <summary>
        /// FormatControlType must be set before this runs, otherwise GenerateFormattedControl
        /// throws DynamicUIConfigurationException.
        /// </summary>
        private void InitializeComponent()
        {
            _textBoxControl =
                new TextBoxCtl
                {
                    ID = TB_CTL_ID, MaxLength = this.FieldLength, CssClass = "textfield large", Enabled = this.Enabled,
                    AutoComplete = this.AutoComplete
                };

            GenerateFormattedControl(this,_textBoxControl);
        }

        protected override void Render(HtmlTextWriter writer)
        {
            if(Page != null)
            {
                Page.VerifyRenderingInServerForm(this);
            }
            base.Render(writer);
        }

        protected override object SaveViewState()
        {
            // Uses the same Pair layout as FormGrid: base state first, second slot null.
            return new Pair(base.SaveViewState(), null);
        }

        protected override void LoadViewState(object savedState)
        {
            var state = savedState as Pair;

            base.LoadViewState(state.First);
            EnsureChildControls();
        }

        /// <summary>
        /// No wrapper tag is written, so only the formatted row and its text box render.
        /// </summary>
        public override void RenderBeginTag(HtmlTextWriter writer)
        {}

        public override void RenderEndTag(HtmlTextWriter writer)
        {}
    }
}
