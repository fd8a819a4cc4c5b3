/*
 * Keeps a string in a hidden input inside a composite server control, reading and writing it
 * through that input and passing it to client script. During pre-render the control asks for post
 * data and adds a JSON options entry to a page-wide array. One startup call to hiddenInit()
 * consumes that array. On postback LoadPostData reads the child input's posted field and compares
 * it with Value. View state carries only the base state, wrapped in a Pair whose second slot is
 * null.
 */
using System;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Web.Script.Serialization;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

namespace Pelrobex.IManWebUI.Controls
{
    [PersistChildren(false), ParseChildren(true), Themeable(true)]
    public class HiddenCtl : CompositeControl, IPostBackDataHandler, INamingContainer
    {
        #region Constants and Fields

        /// <summary>
        /// Client array that collects one JSON options entry for each hidden control on the page.
        /// </summary>
        private const string INIT_ARRAY = "HiddenInitialisation";
        private const string INPUT_CTL_ID = "inputCtl";

        private HtmlInputHidden _inputControl;
        /// <summary>
        /// Holds the value last read, set or posted, and is sent to the client as InitialValue.
        /// </summary>
        private string _internalValue;

        #endregion

        #region Public Properties

        [Category("Data"), Description("Gets or sets the value.")]
        public virtual string Value
        {
            // Reads straight from the input every time and refreshes the stored copy; returns an
            // empty string only when no input exists.
            get
            {
                if (InputControl != null)
                {
                    _internalValue = InputControl.Value;
                    return _internalValue;
                }
                return string.Empty;
            }

            // Setting records the value for the client options and writes it to the input, so a
            // later read returns what was set.
            set
            {
                _internalValue = value;
                if (InputControl != null)
                {
                    InputControl.Value = value;
                }
            }
        }

        [Category("Context"), Description("Gets or sets Context Object.")]
        public virtual ContextOptions ContextOptions
        {
            get
            {
                // The as cast below yields null when view state holds a value of another type.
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
        /// EnsureChildControls creates the hidden input on first access.
        /// </summary>
        private HtmlInputHidden InputControl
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
                ScriptUtils.RegisterClientScript(this, "/js/HiddenCtlScript.js");
                // Every hidden control uses the same type and key, so hiddenInit() is emitted once
                // per page for all of them.
                ScriptManager.RegisterStartupScript(
                    this, typeof(HiddenCtl), "hiddenInitScript", "hiddenInit();", true);

                // Plain ControlOptions are used, so no enabled flag or format is sent for a hidden
                // field.
                ControlOptions options = new ControlOptions
                                         {
                                             ClientControl = _inputControl.ClientID,
                                             InitialValue = _internalValue,
                                             ContextOptions = ContextOptions
                                         };
                RegisterInitScript(this, options, INIT_ARRAY);
            }
        }

        #endregion

        #region Implemented Interfaces

        #region IPostBackDataHandler

        /// <summary>
        /// The child's posted field is named by this control's unique ID plus "$inputCtl".
        /// </summary>
        public bool LoadPostData(string postDataKey, NameValueCollection postCollection)
        {
            postDataKey += "$" + INPUT_CTL_ID;
            string presentValue = Value;

            try
            {
                presentValue = postCollection[postDataKey];
            }
            catch (Exception)
            {
            }

            // Returns true only when the posted text differs from the input's current value;
            // RaisePostDataChangedEvent is empty, so no event follows.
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

        #region Register Initialisation Script

        /// <summary>
        /// Appends the options as one JSON element to the named client array.
        /// </summary>
        public void RegisterInitScript(
            Control registeringControl, ControlOptions options,  string initArray)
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

        private void InitializeComponent()
        {
            _inputControl = new HtmlInputHidden { ID = INPUT_CTL_ID};
            Controls.Add(_inputControl);
        }

        protected override void OnPreRender(EventArgs e)
        {
            if (Page != null)
            {
                // Needed because the posted field carries the child's name, not this control's ID,
                // so LoadPostData would otherwise not be called.
                Page.RegisterRequiresPostBack(this);
            }
            base.OnPreRender(e);
            RegisterScript();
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
             // Saves only the base state, paired with null; LoadViewState unwraps First.
             return new Pair(base.SaveViewState(),null);           
        }

        protected override void LoadViewState(object savedState)
        {
            base.LoadViewState(((Pair)savedState).First);
            // Creates the input right after state loads, so post data has an input to land in.
            EnsureChildControls();
        }

        /// <summary>
        /// Left empty so no wrapper tag is written around the hidden input.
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
