/*
 * Edits the settings of an HTTP IO controller definition in an ASP.NET user control, showing
 * read-side inputs for read transforms and write-side inputs for every other transform type. The
 * definition must be assigned through IOControllerDefinition before Page_Load or Save runs,
 * because nearly every member reads it. On the first request Page_Load binds the dropdowns and
 * selects the stored values, while the protected helpers supply lists and indexes for data
 * binding. Web-service behaviours are fetched synchronously through the assigned Mediator, and
 * Save writes the control values back as string properties.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Pelrobex.JobDefinition;
using Pelrobex.Resources;
using Pelrobex.Utils.AsyncUtils;
using Pelrobex.Utils.Xml;
using Pelrobex.IManWebUI.Controls;

namespace Pelrobex.IManWebUI
{
    public partial class HttpIOController
        : System.Web.UI.UserControl
          , IIOControllerSetup
    {
        
#region Data Members
        /// <summary>
        /// Definition being edited; it is null until the IOControllerDefinition setter runs, and
        /// that setter accepts only HTTP controllers.
        /// </summary>
        private IOControllerDefinition                          _controller;
#endregion //Data Members

#region UI Controls
#pragma warning disable 1591

        protected EncodingMethod                            EncodingMethod;
        
        protected            System.Web.UI.WebControls.Panel      BehaviourPanel;
        protected            System.Web.UI.WebControls.DropDownList           WSBehavioursDD;
        

        protected            System.Web.UI.WebControls.Panel      HttpHeaderPanel;
        protected            Controls.HttpHeaderCtl               HttpHeaderControl;
        
        protected            System.Web.UI.WebControls.Panel      EvalUrlPanel;
        protected            System.Web.UI.WebControls.CheckBox           EvaluateChkBox;
        protected            System.Web.UI.WebControls.TextBox            UrlTextBox;

        protected            System.Web.UI.WebControls.RequiredFieldValidator        UrlValidator;

        protected            System.Web.UI.WebControls.Panel      ReadOnlyControlPanel;
        protected            System.Web.UI.WebControls.DropDownList           ReadPostOperationDD;
        protected            System.Web.UI.WebControls.TextBox            PostTemplateTextBox;

        protected System.Web.UI.WebControls.Panel WriteOnlyControlPanel;
        protected System.Web.UI.WebControls.Panel ContentTypePanel;
        protected System.Web.UI.WebControls.DropDownList ContentTypeDD;
        protected System.Web.UI.WebControls.DropDownList InsertOperationDD;
        protected System.Web.UI.WebControls.DropDownList UpdateFieldDD;
        protected System.Web.UI.WebControls.TextBox ModifyUrlTextBox;
        protected System.Web.UI.WebControls.DropDownList        ModifyOperationDD;

#pragma warning restore 1591
#endregion //UI Controls

#region user control events
        protected void Page_Load(object sender, EventArgs e)
        {
            // Binding runs only on the first request, so on postbacks the user's selections are
            // kept by view state rather than overwritten by the stored values.
            if ( !Page.IsPostBack )
            {
                // Read transforms need only the post-operation dropdown; any other transform type
                // gets the content-type, insert and modify dropdowns.
                if ( ShowReadControls() )
                {
                    ReadPostOperationDD.DataBind();

                    ControlHelperFunctions.SetDropDownSelectedItem(ReadPostOperationDD, _controller.GetProperty(GlobalResources.XML_ATTR_HTTP_IO_CTL_READ_POST_OP));
                }
                else
                {
                    ContentTypeDD.DataBind();
                    ControlHelperFunctions.SetDropDownSelectedItem(ContentTypeDD, _controller.GetProperty(GlobalResources.XML_ATTR_HTTP_IO_CTL_CONTENT_TYPE));

                    InsertOperationDD.DataBind();
                    ControlHelperFunctions.SetDropDownSelectedItem(InsertOperationDD, _controller.GetProperty(GlobalResources.XML_ATTR_HTTP_IO_CTL_URL_INSERT_OP));

                    ModifyOperationDD.DataBind();
                    ControlHelperFunctions.SetDropDownSelectedItem(ModifyOperationDD, _controller.GetProperty(GlobalResources.XML_ATTR_HTTP_IO_CTL_URL_UPDATE_OP));
                }
            }
        }

        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);
            RegisterScript();
        }

        private void RegisterScript()
        {
            ScriptUtils.RegisterClientScript(this, "/js/HttpIOController.js", true);

            // The client IDs are passed as positional arguments, so reordering them changes which
            // element the script receives for each parameter.
            string scriptBlock = "let httpIOController = new HttpIOController('"
                                 + this.ReadPostOperationDD.ClientID + "','"
                                 + this.PostTemplateTextBox.ClientID + "','"
                                 + this.WSBehavioursDD.ClientID + "','"
                                 + this.UrlTextBox.ClientID + "','"
                                 + this.InsertOperationDD.ClientID + "','"
                                 + this.UpdateFieldDD.ClientID + "','"
                                 + this.ModifyUrlTextBox.ClientID + "', '"
                                 + this.ModifyOperationDD.ClientID
                                 + "');";

            // ScriptManager registers one startup script per type and key, so a second instance of
            // this control on the same page would not get its own script.
            string scriptKey = "HttpIOControllerStartup";

            System.Web.UI.ScriptManager.RegisterStartupScript(this, typeof(HttpIOController), scriptKey, scriptBlock, true);
        }
#endregion //user control events

#region data bindings


        /// <summary>
        /// Returns the position of the stored behaviour id among the keys of WebserviceBehaviours,
        /// counted in enumeration order. Slot 0 is the blank entry added first. For example, with
        /// keys "", "A", "B" and "B" stored, the loop returns 2; an empty stored value returns 0
        /// without querying behaviours.
        /// </summary>
        protected int GetBehaviourIndex()
        {
            string behaviour = _controller.GetProperty(GlobalResources.WEBSERVICE_BEHAVIOUR);

            if ( String.IsNullOrEmpty(behaviour) )
            {
                return 0;
            }

            Dictionary<string, string> behaviours = WebserviceBehaviours();
            var               index      = 0;
            foreach ( string s in behaviours.Keys)
            {
                if ( s == behaviour )
                {
                    return index;
                }

                index++;
            }

            // An id that matches no key is looked up directly so that a failing lookup is reported
            // through ErrorReport; either way the selection falls back to the blank entry.
            AssertWebserviceBehaviour(behaviour);

            return 0;
        }

        protected string InsertLabel()
        {
            if ( !ShowWriteControls() )
            {
                return string.Empty;
            }

            return "Insert ";
        }

        protected Dictionary<string, string> WebserviceBehaviours()
        {
            var result = new Dictionary<string, string>();
            // A blank first entry lets index 0 mean no behaviour selected.
            result.Add(string.Empty, string.Empty);

                // RunSync blocks the page thread until the mediator request completes.
                var res = AsyncHelpers.RunSync(async () => await Mediator.Send(new Pelrobex.Data.Repository.WebBehaviours.GetAllWebBehaviourRequest()));

                foreach ( var webBehaviourDto in res )
                {
                    // Dictionary.Add throws on a duplicate key, so two behaviours with the same
                    // id, or one with an empty id, make this method throw.
                    result.Add(webBehaviourDto.BehaviourId, webBehaviourDto.Description);
                }


            return result;
        }

        /// <summary>
        /// Returns a blank entry followed by the top record's field ids; transforms that are not
        /// writes get only the blank entry.
        /// </summary>
        protected List<string> UpdateFields()
        {
            List<string> result = new List<string>();
            result.Add(string.Empty);

            if ( !ShowWriteControls() )
            {
                return result;
            }

            result.AddRange(this._controller.TransformDefinition.TopRecordDefinition.FieldIds());

            return result;
        }

        protected int GetUpdateFieldDD()
        {
            string value = _controller.GetProperty(GlobalResources.XML_ATTR_HTTP_IO_CTL_UPDATE_FIELD);

            // A stored empty value matches the blank entry at index 0, while a value that is not
            // among the returned entries yields -1.
            return UpdateFields().IndexOf(value);
        }

        protected List<Controls.HttpHeaderItem> HttpHeaders()
        {
            // The stored header string is parsed with the same flag that Save passes to
            // ToKeyValueString, so headers round-trip between the two.
            System.Collections.Generic.Dictionary<string, string> headers = Pelrobex.Utils.ConnectionStringParser.ParseStringIntoTokens(_controller.GetProperty("httpheaders"), true);

            return headers.Select(kp => new Controls.HttpHeaderItem
            {
                HeaderName = kp.Key
              , Value      = kp.Value
            }).ToList();
        }

        protected string GetProperty(string propertyName)
        {
            return _controller.GetProperty(propertyName);
        }

        /// <summary>
        /// Accepts "true"/"false" text or an integer, where any nonzero integer means true. A
        /// failed Boolean.TryParse resets returnValue to false, so "1" gives true, while "0",
        /// "yes", empty and null give false.
        /// </summary>
        protected bool GetBooleanProperty(string propertyName)
        {
            var returnValue = true;
            var pvalue      = 0;

            string property = _controller.GetProperty(propertyName);

            if ( !Boolean.TryParse(property, out returnValue) )
                if ( Int32.TryParse(property, out pvalue) )
                {
                    return Convert.ToBoolean(pvalue);
                }

            return returnValue;
        }

        protected bool ShowReadControls()
        {
            // Read and write are checked separately; a type that is neither makes both this and
            // ShowWriteControls false.
            return _controller.TransformDefinition.TransformType == TransformTypes.eRead;
        }

        protected bool ShowWriteControls()
        {
            return _controller.TransformDefinition.TransformType == TransformTypes.eWrite;
        }

        protected bool ShowContentType()
        {
            // The content-type choice applies only when the subtype equals the XML writer value.
            return _controller.TransformDefinition.TransformSubType == (int)eOutputWriterType.eXMLWriter;
        }

        /// <summary>
        /// Write transforms show advanced controls for the queue writer. (The capture and plain
        /// HTTP readers and writers that also qualified have no type in 030's enums.)
        /// </summary>
        protected bool ShowAdvancedControls
        {
            get
            {
                // The subtype is treated as a writer type only when the transform is not a read.
                if ( _controller.TransformDefinition.TransformType != TransformTypes.eRead )
                {
                    switch ( (eOutputWriterType)_controller.TransformDefinition.TransformSubType )
                    {
                        case eOutputWriterType.eMSMQWriter:
                            return true;
                    }
                }

                return false;
            }
        }

        /// <summary>
        /// Keys are the enum's integer values and the display text comes from the resource
        /// converter, so ContentTypeDD's SelectedValue is the integer as text, and Save stores it
        /// that way.
        /// </summary>
        protected Dictionary<int, string> ContentTypes()
        {
            var entries = new List<HttpContentType>();
            entries.Add(HttpContentType.eJSON);
            entries.Add(HttpContentType.eXml);
            entries.Add(HttpContentType.eSOAPXml);

            Dictionary<int, string> result = new Dictionary<int, string>();

            entries.ForEach(i => result.Add((int)i, ResourceEnumConverter.ConvertToString(i)));

            return result;
        }

        #endregion

#region Implementation of IControllerSetup

        public event ControllerChange ControllerChanged;
        
        public IOControllerDefinition IOControllerDefinition
        {
            get
            {
                return _controller;
            }
            set
            {
                // A null value throws NullReferenceException here before any type check; a
                // non-HTTP definition is rejected and the current one kept.
                if (value.Type != IOControllerType.eHttpController)
                    throw new NotSupportedException();

                _controller = value;

            }
        }
        
        /// <summary>
        /// Receives behaviour lookup errors from AssertWebserviceBehaviour, so it must be assigned
        /// before binding an unrecognised behaviour id.
        /// </summary>
        public SaveCallBackControl ErrorReport { get; set; }
        

        public bool IsBinary { get; set; }
        
        

        public bool DisplayEncodingMethod { get; set; }

        /// <summary>
        /// Writes the URL, encoding, behaviour and headers for every transform type, then either
        /// the write-side or the read-side settings, chosen by ShowWriteControls.
        /// </summary>
        public void Save()
        {
            _controller.SetProperty(GlobalResources.XML_ATTR_HTTP_IO_CTL_INSERT_URL       , UrlTextBox.Text             );
            // The proxy setting is overwritten with an empty string on every save.
            _controller.SetProperty(GlobalResources.XML_ATTR_HTTP_IO_CTL_PROXY            , string.Empty                ); //deprecated do not print out.
            _controller.SetProperty(GlobalResources.XML_ATTR_HTTP_IO_CTL_ENCODING         , EncodingMethod.GetEncodingMethod());

            _controller.SetProperty(GlobalResources.WEBSERVICE_BEHAVIOUR                  , WSBehavioursDD.SelectedValue);
            // ToDictionary throws on duplicate header names, so two rows with the same name make
            // Save throw before any later property is written.
            _controller.SetProperty("httpheaders"                                         , Pelrobex.Utils.ConnectionStringParser.ToKeyValueString(HttpHeaderControl.DataSource.ToDictionary(i => i.HeaderName, i => i.Value), true));
            
            // Any transform that is not a write saves the read-side settings in the else branch.
            if ( ShowWriteControls() )
            {
                _controller.SetProperty(GlobalResources.XML_ATTR_HTTP_IO_CTL_CONTENT_TYPE      , ContentTypeDD.SelectedValue.ToString());
                _controller.SetProperty(GlobalResources.XML_ATTR_HTTP_IO_CTL_URL_INSERT_OP     , InsertOperationDD.SelectedValue.ToString());

                // PATCH as the insert operation clears the update field, update URL and update
                // operation, so no separate modify step is stored.
                if (Pelrobex.Utils.Converter.ConvertTo<HttpVerb>(InsertOperationDD.SelectedValue) == HttpVerb.ePatch)
                {
                    _controller.SetProperty(GlobalResources.XML_ATTR_HTTP_IO_CTL_UPDATE_FIELD  , string.Empty                  );
                    _controller.SetProperty(GlobalResources.XML_ATTR_HTTP_IO_CTL_UPDATE_URL    , string.Empty                  );
                    _controller.SetProperty(GlobalResources.XML_ATTR_HTTP_IO_CTL_URL_UPDATE_OP , string.Empty                  );
                }
                else
                {
                    _controller.SetProperty(GlobalResources.XML_ATTR_HTTP_IO_CTL_UPDATE_FIELD  , UpdateFieldDD.SelectedValue   );
                    _controller.SetProperty(GlobalResources.XML_ATTR_HTTP_IO_CTL_UPDATE_URL    , ModifyUrlTextBox.Text         );
                    _controller.SetProperty(GlobalResources.XML_ATTR_HTTP_IO_CTL_URL_UPDATE_OP , ModifyOperationDD.SelectedValue.ToString());
                }
            }
            else
            {
                _controller.SetProperty(GlobalResources.XML_ATTR_HTTP_IO_CTL_EVALUATE         , EvaluateChkBox.Checked.ToString());
                var httpVerb = Pelrobex.Utils.Converter.ConvertTo<HttpVerb>(ReadPostOperationDD.SelectedValue);
                // The read verb is stored as its integer value in text, converted from the
                // dropdown value through HttpVerb.
                _controller.SetProperty(GlobalResources.XML_ATTR_HTTP_IO_CTL_READ_POST_OP     , ((int)httpVerb).ToString());
                // A GET sends no body, so the template is stored only for other verbs.
                _controller.SetProperty(GlobalResources.XML_ATTR_HTTP_IO_CTL_READ_POST_TEMPLATE, (httpVerb == HttpVerb.eGet) ? string.Empty : PostTemplateTextBox.Text);
            }
        }
#endregion

        /// <summary>
        /// Runs the by-id query only to see whether it throws; the result is discarded. Any
        /// exception becomes an ErrorReport entry holding its message instead of propagating out of
        /// data binding.
        /// </summary>
        private void AssertWebserviceBehaviour(string behaviourId)
        {
            try
            {
                AsyncHelpers.RunSync(async () => await Mediator.Send(new Pelrobex.Data.Repository.WebBehaviours.GetByIdWebBehaviourRequest(behaviourId)));
            }
            catch ( Exception e )
            {
                ErrorReport.AddError(string.Format(Resources.Exceptions.HTTP_IO_CTL_WS_BEHAVE_BIND, e.Message));
            }
        }

        public Pelrobex.JobDefinition.LoadIOControllerAdapter LoadIOControllerAdapter { get; set; }
        
        /// <summary>
        /// Must be assigned before WebserviceBehaviours, GetBehaviourIndex or
        /// AssertWebserviceBehaviour runs, since each of them sends requests through it.
        /// </summary>
        public MediatR.IMediator Mediator { get; set; }
    }
}
