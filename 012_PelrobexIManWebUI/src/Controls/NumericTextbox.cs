/*
 * Holds a decimal in an input of type number inside a composite server control, with format,
 * decimals, limits and the enabled flag kept in view state. Setting Value, and again
 * pre-rendering, clamps the value to Minimum and Maximum and writes it to the input with min, max
 * and step attributes derived from Decimals. Pre-render then registers a startup call to
 * numericTextBoxInit() for this control, with its options embedded as JSON, and sets the input's
 * class and right alignment. On postback LoadPostData converts the child's posted field to a
 * decimal. View state saves only the base state in a Pair.
 */
using System;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Web.Script.Serialization;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using Pelrobex.Utils;

namespace Pelrobex.IManWebUI.Controls
{
    /// <summary>
    /// Extends ControlOptions with the numeric format, limits and decimals sent to the client
    /// script as JSON.
    /// </summary>
    public class NumericTextBoxOptions : ControlOptions
    {
        public string Format { get; set; }
        public string Formula { get; set; }
        public decimal Minimum { get; set; }
        public decimal Maximum { get; set; }
        public bool IsContextual { get; set; }
        public int Decimals { get; set; }
    }

    [PersistChildren(false), ParseChildren(true), Themeable(false)]
    public class NumericTextbox : CompositeControl, IPostBackDataHandler, INamingContainer
    {
        #region Constants and Fields

        private const string INPUT_CTL_ID = "inputCtl";
        /// <summary>
        /// Used when view state holds no Format; the Format getter rebuilds its decimal part from
        /// Decimals anyway.
        /// </summary>
        private const string FORMAT_DEFAULT = "0.00";
        private const int DECIMALS_DEFAULT = 2;
        private const bool _enabledDefault = true;


        private HtmlInputText _inputControl;
        /// <summary>
        /// Holds the last value set or posted; pre-render writes it to the input clamped, but sends
        /// it to the client unclamped as InitialValue.
        /// </summary>
        private decimal _internalValue;
        #endregion

        #region Public Properties

        [Category("Format"), DefaultValue(FORMAT_DEFAULT), Description("Gets or sets the format of the control.")]
        public virtual string Format
        {
            get
            {
                object obj = ViewState["Format"];

                string format = string.Empty;

                if (obj != null)
                {
                    format = obj.ToString();
                }
                else
                {
                    format = FORMAT_DEFAULT;
                }

                int decimals = Decimals;

                // Keeps everything up to and including the decimal point and appends Decimals
                // zeros. For example, "#,##0.000" with Decimals 2 gives "#,##0.00".
                int PosDecimalPoint = format.IndexOf('.');

                // A format without a point gets one appended, so "0" with Decimals 3 becomes "0."
                // and then "0.000".
                if (PosDecimalPoint < 0) { PosDecimalPoint = format.Length; format += "."; }

                format = format.Substring(0, PosDecimalPoint + 1);

                format = format.PadRight(format.Length + decimals, '0');

                return format;
            }

            set => ViewState["Format"] = value;
        }

        [Category("Appearance"), DefaultValue(_enabledDefault), Description("Enables/Disables the control.")]
        public override bool Enabled
        {
            get
            {
                object enabled = ViewState["Enabled"];
                // When nothing is stored this reads as _enabledDefault (true); a stored value is
                // read back through its string form.
                return enabled != null ? enabled.ToString().ConvertTo<bool>() : _enabledDefault;
            }

            set => ViewState["Enabled"] = value;
        }

        [Category("Format"), DefaultValue(DECIMALS_DEFAULT), Description("Gets or sets the number of decimals to accept. This overides the decimal places of the format.")]
        public virtual int Decimals
        {
            get
            {
                object obj = ViewState["Decimals"];

                if (obj != null)
                {
                    // Unboxing cast, so view state must hold an int under this key.
                    return (int) obj;
                }
                else
                {
                    return DECIMALS_DEFAULT;
                }
            }

            set => ViewState["Decimals"] = value;
        }

        [Category("Data"), Description("Returns whether the value for the control is a valid number/decimal.")]
        public virtual bool IsValid
        {
            get
            {
                // True only when the input text parses as a decimal under current-culture rules;
                // an empty input is not valid.
                return InputControl != null ? Decimal.TryParse(InputControl.Value, out var dummy) : false;
            }
        }

        [Category("Data"), Description("Gets or sets the value.")]
        public virtual decimal Value
        {
            get
            {
                if (InputControl != null)
                {
                    // On a failed parse TryParse sets _internalValue to 0, so empty or unreadable
                    // input reads as 0 and overwrites the stored copy.
                    Decimal.TryParse(InputControl.Value, out  _internalValue);
                    return _internalValue;
                }

                return 0;
            }

            set
            {
                _internalValue = value;
                // Also clamps the value and writes it to the input; _internalValue keeps the
                // unclamped number.
                SetValueToControl(value);
            }
        }

        [Category("Data"), Description("Gets or sets the Minimum.")]
        public virtual decimal Minimum
        {
            get
            {
                object obj = ViewState["Minimum"];

                if (obj != null)
                {
                    return (decimal) obj;
                }
                else
                {
                    // Unset limits span the whole decimal range, so clamping changes nothing until
                    // a limit is set.
                    return -Decimal.MaxValue;
                }
            }

            set => ViewState["Minimum"] = value;
        }

        [Category("Data"), Description("Gets or sets the Maximum.")]
        public virtual decimal Maximum
        {
            get
            {
                object obj = ViewState["Maximum"];

                if (obj != null)
                {
                    return (decimal) obj;
                }
                else
                {
                    // Unset maximum is Decimal.MaxValue, matching the open lower bound above.
                    return Decimal.MaxValue;
                }
            }

            set => ViewState["Maximum"] = value;
        }

        [Category("Context"), Description("Gets or sets Context Object.")]
        public virtual ContextOptions ContextOptions
        {
            get
            {
                object option = ViewState["ContextOptions"];
                if (option != null)
                {
                    return option as ContextOptions;
                }
                return null;
            }

            set => ViewState["ContextOptions"] = value;
        }

        /// <summary>
        /// EnsureChildControls creates the input on first access.
        /// </summary>
        private HtmlInputText InputControl
        {
            get
            {
                EnsureChildControls();
                return _inputControl;
            }
        }

        #endregion
                
        #region Methods

        protected virtual void RegisterScript()
        {
            if (Page != null)
            {
                // Format is the decimals-adjusted pattern from the getter; InitialValue is the
                // unclamped number in the current culture's string form.
                NumericTextBoxOptions options = new NumericTextBoxOptions
                                                {
                                                    ClientControl = _inputControl.ClientID,
                                                    Format = Format,
                                                    Enabled = Enabled,
                                                    InitialValue = _internalValue.ToString(),
                                                    Minimum = Minimum,
                                                    Maximum = Maximum,
                                                    Decimals = Decimals,
                                                    ContextOptions = ContextOptions
                                                };

                ScriptUtils.RegisterClientScript(this, "/js/jquery-ui-numeric.js", true);

                // The key includes the client ID, so each textbox gets its own numericTextBoxInit
                // call with its options embedded, rather than sharing a client array.
                ScriptManager.RegisterStartupScript(
                    this
                    , typeof(NumericTextbox)
                    , "numericTextBoxInitScript-" + _inputControl.ClientID
                    , "numericTextBoxInit(" + new JavaScriptSerializer().Serialize(options) + ");"
                    , true);
            }
        }


        private void RegisterStyle()
        {
            InputControl.Attributes.Add("class", CssClass);
            InputControl.Style.Add("text-align", "right");
        }
        #endregion

        #region Overrides of CompositeControl

        protected override void CreateChildControls()
        {
            Controls.Clear();
            base.CreateChildControls();
            InitializeComponent();
        }

        /// <summary>
        /// Passing "number" makes the child an input of type number, so the browser applies the
        /// min, max and step set later.
        /// </summary>
        private void InitializeComponent()
        {
            _inputControl = new HtmlInputText("number") { ID = INPUT_CTL_ID};

            
            Controls.Add(_inputControl);
        }

        protected override void OnPreRender(EventArgs e)
        {
            if (Page != null)
            {
                Page.RegisterRequiresPostBack(this);
            }
            base.OnPreRender(e);
            // Writes the stored value again just before rendering, so the input shows it clamped
            // to the current limits even if Minimum, Maximum or Decimals changed after Value was
            // set.
            SetValueToControl(_internalValue);
            RegisterScript();
            RegisterStyle();
        }

        private void SetValueToControl(decimal internalValue)
        {
            // For example, with Minimum 0 and Maximum 100, 150 becomes 100 and -5 becomes 0.
            decimal data = internalValue < Minimum ? Minimum : internalValue;
            data = data > Maximum ? Maximum : data;

            // Without an input nothing is written, while the caller's _internalValue still holds
            // the number.
            if (_inputControl == null)
            {
                return;
            }

            _inputControl.Value = data.ToString();
            _inputControl.Attributes.Add("min", Minimum.ToString());
            _inputControl.Attributes.Add("max", Maximum.ToString());
            if (Decimals > 0)
            {
                // Step is one unit in the last decimal place: Decimals 1 gives "0.1" and Decimals
                // 3 gives "0.001". With 0 or fewer decimals no step is added.
                _inputControl.Attributes.Add("step", "0."+new string('0', Decimals - 1)+"1");
            }
        }

        protected override void Render(HtmlTextWriter writer)
        {
            if (Page != null)
            {
                // Throws unless the control is inside a server-side form.
                Page.VerifyRenderingInServerForm(this);
            }
            base.Render(writer);
        }

        protected override object SaveViewState()
        {
            // Saves only the base state; LoadViewState unwraps First of this Pair and then creates
            // the input.
            return new Pair(base.SaveViewState(), null);
        }

        protected override void LoadViewState(object savedState)
        {
            base.LoadViewState(((Pair)savedState).First);
            EnsureChildControls();
        }

        /// <summary>
        /// Left empty so no wrapper tag is written around the input.
        /// </summary>
        public override void RenderBeginTag(HtmlTextWriter writer)
        {
        }

        public override void RenderEndTag(HtmlTextWriter writer)
        {
        }
        #endregion

        #region Implemented Interfaces

        #region IPostBackDataHandler 

        public bool LoadPostData(string postDataKey, NameValueCollection postCollection)
        {
            // The child's posted field is named by this control's unique ID plus "$inputCtl".
            postDataKey += "$" + INPUT_CTL_ID;
            decimal presentValue = Value;
               // If the posted text fails to convert, presentValue stays at the current Value.
               try
               {
                    presentValue = postCollection[postDataKey].ConvertTo<decimal>();
               }
               catch (Exception)
               {
               }
            
            // Returns true in both branches; the setter branch also clamps the value and rewrites
            // the input and its attributes.
            if (Value != presentValue)
            {
                Value = presentValue;
                return true;
            }
            _internalValue = presentValue;
            return true;
        }

        public void RaisePostDataChangedEvent()
        {
        }
        #endregion

        #endregion
    }
}
