/*
 * Wraps one text input in a composite server control that holds a date, reading and writing it
 * through that input and passing its settings to client script. During pre-render the control asks
 * for post data. It then adds its options as JSON to a page-wide array that one startup call to
 * datePickerInit() consumes, and sets the input's class and right alignment. On postback
 * LoadPostData reads the child input's posted field and compares it with the current Value. View
 * state carries only the base state, wrapped in a Pair whose second slot is null, and
 * LoadViewState unwraps that same shape.
 */
using System;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Globalization;
using System.Web.Script.Serialization;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using Pelrobex.Utils;

namespace Pelrobex.IManWebUI.Controls
{
    /// <summary>
    /// Sent to the client as JSON; adds the display format to the fields set from ControlOptions.
    /// </summary>
    public class DateTimePickerOptions : ControlOptions
    {
        public string Format { get; set; }
    }

    [PersistChildren(false), ParseChildren(true), Themeable(true)]
    public class DateTimePicker : CompositeControl, IPostBackDataHandler , INamingContainer
    {
        #region Constants and Fields

        /// <summary>
        /// Name of the client-side array that collects one JSON options entry for each picker on
        /// the page.
        /// </summary>
        private const string INIT_ARRAY = "datePickerInitialisation";
        /// <summary>
        /// ID of the child input; LoadPostData also appends it to find the input's posted field.
        /// </summary>
        private const string INPUT_CTL_ID = "inputCtl";

        private HtmlInputText _inputControl;
        /// <summary>
        /// Holds the value last read, set or posted, and is sent to the client as the initial
        /// value.
        /// </summary>
        private DateTime _internalValue;
        
        #endregion

        #region Public Properties

        /// <summary>
        /// Falls back to the current culture's short date pattern when view state holds nothing.
        /// </summary>
        [Category("Format"), Description("Gets or sets the format of the control.")]
        public virtual string Format
        {
            get
            {
                object obj = ViewState["Format"];
                if (obj != null)
                {
                    return obj.ToString();
                }
                else
                {
                    return CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern;
                }
            }

            set => ViewState["Format"] = value;
        }

        /// <summary>
        /// Read back from view state through its string form; when nothing is stored the control
        /// counts as enabled.
        /// </summary>
        public override bool Enabled
        {
            get
            {
                object enabled = ViewState["Enabled"];
                return enabled != null ? enabled.ToString().ConvertTo<bool>() : true;
            }

            set => ViewState["Enabled"] = value;
        }

        /// <summary>
        /// The input's text is the source of truth: the getter parses it with the current culture,
        /// and the setter writes it in round-trip ("o") format.
        /// </summary>
        [Category("Data"), Description("Gets or sets the value.")]
        public virtual DateTime Value
        {
            get
            {
                if (InputControl != null)
                {
                    // A failed parse leaves dateValue at DateTime.MinValue, so an empty or
                    // unreadable input reads as MinValue rather than throwing.
                    DateTime.TryParse(InputControl.Value, CultureInfo.CurrentCulture,DateTimeStyles.RoundtripKind, out var dateValue);
                    _internalValue = dateValue;
                    return _internalValue;
                }
                return DateTime.MinValue;
            }

            set
            {
                _internalValue = value;
                // The round-trip pattern keeps the kind and fractional seconds, which the getter's
                // RoundtripKind parse can read back.
                InputControl.Value = value.ToString("o", CultureInfo.InvariantCulture);
            }
        }

        [Category("Context"), Description("Gets or sets Context Object.")]
        public virtual ContextOptions ContextOptions
        {
            get
            {
                object option = ViewState["ContextOptions"];
                if (option != null)
                {
                    // The as cast yields null when view state holds something that is not
                    // ContextOptions.
                    return option as ContextOptions;
                }
                return null;
            }

            set => ViewState["ContextOptions"] = value;
        }

        /// <summary>
        /// EnsureChildControls creates the input on first access, so properties that go through
        /// here work before the usual child-creation point.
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
                ScriptUtils.RegisterClientScript(this, "/js/TextBoxUtils.js", true);
                ScriptUtils.RegisterClientScript(this, "/js/DateTimePickerScript.js");
                // Every picker uses the same type and key, so datePickerInit() is emitted once per
                // page and handles all entries in the shared array.
                ScriptManager.RegisterStartupScript(
                    this, typeof(DateTimePicker), "datePickerInitScript", "datePickerInit();", true);
                ScriptUtils.RegisterClientScript(this, "/js/jquery.ui.datepicker.validation.js");
                // InitialValue uses a fixed pattern rather than Format. ClientControl is the
                // rendered client ID the script uses to find the input.
                DateTimePickerOptions options = new DateTimePickerOptions
                                                {
                                                    ClientControl = _inputControl.ClientID,
                                                    Enabled = Enabled,
                                                    InitialValue = _internalValue.ToString("yyyy-MM-ddThh:mm:ssZ"),
                                                    Format = Format,
                                                    ContextOptions = ContextOptions
                                                };
                RegisterInitScript(this, options, INIT_ARRAY);
            }
        }

        private void RegisterStyle()
        {
            InputControl.Attributes.Add("class", CssClass);
            InputControl.Style.Add("text-align", "right");
        }
        #endregion

        #region Implemented Interfaces

        #region IPostBackDataHandler 

        /// <summary>
        /// postDataKey is this control's unique ID; appending "$inputCtl" gives the name of the
        /// child input inside this naming container.
        /// </summary>
        public bool LoadPostData(string postDataKey, NameValueCollection postCollection)
        {
            postDataKey += "$" + INPUT_CTL_ID;
            DateTime presentValue = Value;

            // If converting the posted text throws, presentValue keeps the current Value.
            try
            {
                presentValue = postCollection[postDataKey].ConvertTo<DateTime>();
            }
            catch (Exception)
            {
            }

            // Returns true only when the posted date differs; RaisePostDataChangedEvent is empty,
            // so no change event follows.
            if (Value != presentValue)
            {
                Value = presentValue;
                return true;
            }
            _internalValue = presentValue;
            return false;
        }

        public void RaisePostDataChangedEvent()
        {
        }
        #endregion

        #region Register Startup Script

        /// <summary>
        /// Each call adds one element to the named client array; the element is the options object
        /// as JSON.
        /// </summary>
        public void RegisterInitScript(Control registeringControl, DateTimePickerOptions options, string initArray)
        {
            ScriptManager.RegisterArrayDeclaration(
                registeringControl, initArray, new JavaScriptSerializer().Serialize(options));
        }

        #endregion

        #endregion

        #region Overrides of CompositeControl

        protected override void CreateChildControls()
        {
            // Clearing first keeps a repeated creation from adding a second input.
            Controls.Clear();
            base.CreateChildControls();
            InitializeComponent();
        }

        /// <summary>
        /// Disabled is taken from Enabled when the input is created; later changes to Enabled reach
        /// the client only through the serialized options.
        /// </summary>
        private void InitializeComponent()
        {
            _inputControl = new HtmlInputText { ID = INPUT_CTL_ID, Disabled = !Enabled};
            Controls.Add(_inputControl);
        }

        protected override void OnPreRender(EventArgs e)
        {
            if (Page != null)
            {
                // Needed because the posted field carries the child's name rather than this
                // control's ID, so the page would otherwise not call LoadPostData.
                Page.RegisterRequiresPostBack(this);
            }
            base.OnPreRender(e);
            RegisterScript();
            RegisterStyle();
        }

        protected override void Render(HtmlTextWriter writer)
        {
            if (Page != null)
            {
                // Throws unless the control sits inside a server-side form, which postback needs.
                Page.VerifyRenderingInServerForm(this);
            }
            base.Render(writer);
        }

        protected override object SaveViewState()
        {
             // Saves only the base state; LoadViewState expects this exact Pair shape.
             return new Pair(base.SaveViewState(),null);           
        }

        protected override void LoadViewState(object savedState)
        {
            base.LoadViewState(((Pair)savedState).First);
            // Creates the input right after state loads, so it exists before post data is loaded.
            EnsureChildControls();
        }

        /// <summary>
        /// Left empty so no outer tag is written; only the child input renders.
        /// </summary>
        public override void RenderBeginTag(HtmlTextWriter writer)
        {
        }

        public override void RenderEndTag(HtmlTextWriter writer)
        {
        }

        #endregion
    }
}
