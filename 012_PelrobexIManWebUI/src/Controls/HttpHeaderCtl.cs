/*
 * Server control that lets the browser edit a list of HTTP header items and posts the list back as
 * JSON in a child hidden input. At prerender it registers the client scripts and a startup script
 * that builds a client-side HttpHeaderManager from serialized options. On postback, LoadPostData
 * reads the hidden input, HTML-decodes the value, deserializes it and assigns the result to
 * DataSource. Enabled is kept in view state, while the header list and CssClass live in plain
 * fields that SaveViewState does not write.
 */
using Pelrobex.Data.Transform.Webservices;
using Pelrobex.Utils;
using Pelrobex.Utils.Xml;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

namespace Pelrobex.IManWebUI.Controls
{
    /// <summary>
    /// ParseChildren(true) makes inner markup set properties instead of adding child controls, and
    /// PersistChildren(false) keeps the designer from writing them back as children.
    /// </summary>
    [PersistChildren(false), ParseChildren(true), Themeable(true)]
    public class HttpHeaderCtl : CompositeControl, IPostBackDataHandler, INamingContainer
    {
        #region Constants

        /// <summary>
        /// Text a JavaScript object gives when turned into a string; a posted value equal to it is
        /// treated as empty.
        /// </summary>
        private const string EMPTY_VALUE = "[object Object]";
        private const string INIT_ARRAY = "AutoCompleteCtlInitArr";
        private const string CLIENT_ID = "httpHeaderControl";
        private const string INPUT_CTL_ID = "httpHdrCtl";

        #endregion

        #region Private Fields

        private HtmlInputHidden _inputHiddenControl;
        private HttpHeaderItem[] _values;
        private string _internalValue;
        private string _style;

        private static string _headerValues = JSONConverter.SerializeObject(HttpConnection.KnownHeaders);

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets or sets the enabled.
        /// </summary>
        /// <value>The enabled.</value>
        public override bool Enabled
        {
            get
            {
                object enabled = ViewState["Enabled"];

                // A null entry means Enabled was never set, so the control defaults to enabled;
                // any stored value is read back through ToString and ConvertTo<bool>.
                return enabled == null ? true : enabled.ToString().ConvertTo<bool>();
            }
            set
            {
                ViewState["Enabled"] = value;
            }
        }

        /// <summary>
        /// Gets or sets the style.
        /// </summary>
        /// <value>The style.</value>
        [Category("Style"), Description("Gets or sets the style.")]
        public virtual string CssClass
        {
            get { return _style; }
            set { _style = value; }
        }

        /// <summary>
        /// Gets or sets the datasource.
        /// </summary>
        /// <value>The datasource.</value>
        [Category("Data"), Description("Gets or sets the datasource.")]
        public virtual List<HttpHeaderItem> DataSource
        {
            get 
            {
                // Each get returns a new list, so changes to the returned list reach the control
                // only if the list is assigned back.
                return _values == null ? new List<HttpHeaderItem>() : _values.ToList();
            }
            set 
            {
                // Null is ignored and the previous array is kept, so a postback that deserializes
                // to null leaves the old headers in place.
                if (value != null)
                    _values = value.ToArray();
            }
        }

        #endregion

        #region Non-Public Properties

        /// <summary>
        /// EnsureChildControls creates the hidden input on first access.
        /// </summary>
        private HtmlInputHidden HiddenControl { get { EnsureChildControls(); return _inputHiddenControl; } }

        #endregion

        #region Non-Public Methods

        /// <summary>
        /// Called from PreRender
        /// </summary>
        protected virtual void RegisterScript()
        {            
            if (Page != null)
            {
                ScriptUtils.RegisterClientScript(this, "/js/Base64.min.js", true);
                ScriptUtils.RegisterClientScript(this, "/js/HttpHeader.js", true);

                string options = JSONConverter.SerializeObject(
                        new HttpHeaderOptions
                        {
                            ClientControl = _inputHiddenControl.ClientID,
                            CssClass = _style,
                            Enabled = Enabled,
                            InitialValue = HttpUtility.HtmlEncode(_internalValue),
                            Headers = _values,
                            KnownHeaders = HttpConnection.KnownHeaders.ToArray()
                        });

                // The variable name is the prefix plus UniqueID: for UniqueID "ctl00$hdr" this
                // gives "var httpHeaderControlctl00$hdr = new HttpHeaderManager({...});".
                string script = string.Concat("var ", CLIENT_ID, UniqueID,
                                               " = new HttpHeaderManager(", options, ");");

                // A fresh Guid in the key makes every call register a separate startup script
                // instead of ScriptManager dropping repeats with the same key.
                ScriptManager.RegisterStartupScript(this.Page, typeof(Page), this.ClientID + Guid.NewGuid().ToString(), script, true);
            }
        }

        #endregion

        #region IPostBackDataHandler Members

        public bool LoadPostData(string postDataKey, NameValueCollection postCollection)
        {
            // The hidden input sits inside this naming container, so its posted name is this key
            // plus "$httpHdrCtl", for example "ctl00$hdr$httpHdrCtl".
            postDataKey += "$" + INPUT_CTL_ID;

            string value = string.Empty;

            try
            {
                value = postCollection[postDataKey];
                value = value == EMPTY_VALUE ? string.Empty : value;

            }
            catch (Exception)
            {
                // On failure DataSource is left as it was and false reports no change.
                return false;
            }

            DataSource = JSONConverter.DeserializeObject<List<HttpHeaderItem>>(HttpUtility.HtmlDecode(value));

            // Returning true makes the page call RaisePostDataChangedEvent, which raises nothing.
            return true;
        }

        public void RaisePostDataChangedEvent()
        {
        }

        #endregion

        #region Compositecontrol Overrides

        protected override void CreateChildControls()
        {
            // Clearing first keeps repeated creation from adding a second hidden input.
            Controls.Clear();
            base.CreateChildControls();
            InitializeComponent();
        }

        /// <summary>
        /// You need to initalize the controls here
        /// </summary>
        private void InitializeComponent()
        {
            _inputHiddenControl = new HtmlInputHidden();
            _inputHiddenControl.ID = INPUT_CTL_ID;
            _inputHiddenControl.Disabled = !Enabled;
            Controls.Add(_inputHiddenControl);
        }

        protected override void OnPreRender(EventArgs e)
        {
            // Required because the posted field name belongs to the child, not to this control's
            // UniqueID, so the page would not otherwise call LoadPostData.
            if (Page != null)
                Page.RegisterRequiresPostBack(this);

            base.OnPreRender(e);
            RegisterScript();
        }


        protected override void Render(HtmlTextWriter writer)
        {
            // Throws unless the control is inside a server form, which is needed for the hidden
            // input to be posted.
            if (Page != null)
                Page.VerifyRenderingInServerForm(this);

            // RenderBeginTag and RenderEndTag write nothing, so only the child controls reach the
            // output, with no wrapping element.
            base.Render(writer);
        }

        protected override object SaveViewState()
        {
            // The second slot is always null; LoadViewState casts to Pair and reads only First, so
            // the two must stay in step.
            return new Pair(base.SaveViewState(), null);
        }

        /// <summary>
        /// Loads the view state.
        /// </summary>
        /// <param name="savedState">State of the saved.</param>
        protected override void LoadViewState(object savedState)
        {
            base.LoadViewState(((Pair)savedState).First);
            // Children are created after base state is restored, so the hidden input's Disabled
            // flag follows the restored Enabled value.
            EnsureChildControls();
        }


        /// <summary>
        /// Dont need this      
        /// </summary>
        /// <param name="writer"></param>
        public override void RenderBeginTag(HtmlTextWriter writer)
        {
          
        }

        /// <summary>
        /// Dont need this
        /// </summary>
        /// <param name="writer"></param>
        public override void RenderEndTag(HtmlTextWriter writer)
        {
           
        }
        #endregion
    }
}
