/*
 * Wraps a text input in a composite server control whose value lives in the input. The enabled
 * state sits in view state, while max length and autocomplete sit as attributes on the input.
 * During pre-render the control asks for post data, loads client scripts and registers a dispose
 * call for the input's client ID. It also adds a JSON options entry to a page-wide array read by
 * one startup call to textBoxInit(), and sets the CSS class. On postback LoadPostData compares the
 * child input's posted field with Value. View state saves only the base state, wrapped in a Pair.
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
    [PersistChildren(false), ParseChildren(true), Themeable(true)]
    public class TextBoxCtl : CompositeControl, IPostBackDataHandler, INamingContainer
    {
        #region Constants and Fields

        /// <summary>
        /// Client array that collects one JSON options entry for each textbox on the page.
        /// </summary>
        private const string INIT_ARRAY = "TextboxInitialisation";
        private const string INPUT_CTL_ID = "inputCtl";

        private HtmlInputText _inputControl;
        /// <summary>
        /// Holds the value last read, set or posted, and is sent to the client as InitialValue.
        /// </summary>
        private string _internalValue;

        #endregion

        #region Public Properties

        /// <summary>
        /// Read back from view state through its string form; when nothing is stored the box counts
        /// as enabled.
        /// </summary>
        public override bool Enabled
        {
            get
            {
                object enabled = ViewState["Enabled"];
                return enabled != null ? enabled.ToString().ConvertTo<bool>() : true;
            }
            set
            {
                // The setter also adds or removes readonly on the existing input. Readonly fields,
                // unlike disabled ones, are still posted by the browser.
                ViewState["Enabled"] = value;
                if (InputControl != null)
                    if (!value)
                        InputControl.Attributes.Add("readonly", "");
                    else
                        InputControl.Attributes.Remove("readonly");
            }
        }

        [Category("Data"), Description("Gets or sets the value.")]
        public virtual string Value
        {
            get
            {
                // Reads straight from the input each time and refreshes the stored copy; returns
                // an empty string only when no input exists.
                if (InputControl != null)
                {
                    _internalValue = InputControl.Value;
                    return _internalValue;
                }
                return string.Empty;
            }
            set
            {
                // Setting writes to the input as well as to the internal value.
                if (InputControl != null)
                {
                    InputControl.Value = value;
                    _internalValue = value;
                }
            }
        }

        /// <summary>
        /// Stored on the input itself rather than in this control's view state; reading or writing
        /// creates the input first.
        /// </summary>
        [Category("Data"), Description("Gets or sets the maximum number of characters of the field.")]
        public virtual int MaxLength
        {
            get
            {
                if (InputControl != null)
                {
                    return _inputControl.MaxLength;
                }
                return 0;
            }
            set
            {
                if (InputControl != null)
                {
                    _inputControl.MaxLength = value;
                }
            }
        }

        public virtual bool AutoComplete
        {
            // True only when the attribute is exactly "on", so an unset attribute reads as false.
            get => InputControl != null && _inputControl.Attributes["autocomplete"] == "on";
            set
            {
                if (InputControl != null)
                {
                    _inputControl.Attributes["autocomplete"] = value ? "on" : "off";
                }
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
                    // The as cast yields null when view state holds a value of another type.
                    return option as ContextOptions;
                }
                return null;
            }

            set
            {
                ViewState["ContextOptions"] = value;
            }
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
                ScriptUtils.RegisterClientScript(this, "/js/TextBoxUtils.js", true);
                ScriptUtils.RegisterClientScript(this, "/js/TextBoxCtlScript.js");

                // Every textbox uses the same type and key, so textBoxInit() is emitted once per
                // page for all of them.
                ScriptManager.RegisterStartupScript(
                    this, typeof(TextBox), "textBoxInitScript", "textBoxInit();", true);

                // Registers a client dispose call with this input's client ID embedded in the
                // script text.
                ScriptManagerUtils.RegisterDispose(this, "disposeTextbox('"+_inputControl.ClientID+"')");

                // AutoComplete and MaxLength are read from the input's attributes here, so any
                // values the page set earlier are picked up.
                TextBoxOptions options = new TextBoxOptions
                                         {
                                             ClientControl = _inputControl.ClientID,
                                             Enabled = Enabled,
                                             InitialValue = _internalValue,
                                             ContextOptions = ContextOptions,
                                             AutoComplete = AutoComplete,
                                             MaxLength = MaxLength
                                         };
                RegisterInitScript(this, options, INIT_ARRAY);
            }
        }

        private void RegisterStyle()
        {
            InputControl.Attributes.Add("class", CssClass);
        }

        #endregion

        #region Implemented Interfaces

        #region IPostBackDataHandler 

        public bool LoadPostData(string postDataKey, NameValueCollection postCollection)
        {
            // The child's posted field is named by this control's unique ID plus "$inputCtl".
            postDataKey += "$" + INPUT_CTL_ID;
            string presentValue = Value;
            try
            {
                 presentValue = postCollection[postDataKey];
            }
            catch (Exception)
            {
            }

            // Returns true only when the posted text differs; RaisePostDataChangedEvent is empty,
            // so no event follows.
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
        /// Appends the options as one JSON element to the named client array.
        /// </summary>
        public void RegisterInitScript(Control registeringControl, ControlOptions options, string initArray)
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
        /// Disabled is fixed from Enabled when the input is created; later changes to Enabled act
        /// through readonly instead.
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
                // Needed because the posted field carries the child's name, so LoadPostData would
                // otherwise not run.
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
                // Throws unless the control is inside a server-side form.
                Page.VerifyRenderingInServerForm(this);
            }
            base.Render(writer);
        }

        protected override object SaveViewState()
        {
             // Saves only the base state; LoadViewState expects this Pair shape and creates the
             // input afterwards.
             return new Pair(base.SaveViewState(),null);           
        }

        protected override void LoadViewState(object savedState)
        {
            base.LoadViewState(((Pair)savedState).First);
            EnsureChildControls();
        }

        /// <summary>
        /// Left empty so only the input renders, with no wrapper tag.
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
