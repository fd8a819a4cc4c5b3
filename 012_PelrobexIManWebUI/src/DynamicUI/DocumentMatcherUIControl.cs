using System;
using System.Linq;
using System.ServiceModel;
using System.ServiceModel.Activation;
using System.Web.Script.Serialization;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using Newtonsoft.Json;
using Pelrobex.IManWebUI.Controls;
using Pelrobex.Membership;
using Pelrobex.Resources;
using Pelrobex.Utils;
using Pelrobex.Utils.Entities;
using Pelrobex.Utils.OM;
using Pelrobex.Workflow;
using Trirand.Web.UI.WebControls;

namespace Pelrobex.IManWebUI.DynamicUI
{
	/// <summary>
	/// Dynamic UI Control for loading document matches (based on the flexbox control
	/// implementation.
	/// </summary>
	public class DocumentMatcherUIControl : UIControl, IPostBackDataHandler, INamingContainer
	{
		// Constants
		private const string JS_SCRIPT_PATH = "/DynamicUI/DocumentMatchCtlScript.js";
		/// <summary>
		/// Each control appends its options object as an element of this named client array.
		/// docMatchInit then processes the array.
		/// </summary>
		private const string INIT_ARRAY = "DocMatchInitialisation";
		private const string JQGRID_DOC_MATCH_INIT_ARRAY = "jqGridDocMatchInit";
		/// <summary>
		/// The startup script is keyed by type and this id, so docMatchInit() is emitted once per
		/// page however many controls register.
		/// </summary>
		private const string INIT_SCRIPT_ID = "docMatchInitId";
		private const string INIT_SCRIPT = "docMatchInit();";
		/// <summary>
		/// The hidden field's ID must match the "$DocumentMatchFb" suffix that LoadPostData uses to
		/// read the posted value.
		/// </summary>
		private const string CTL_ID = "DocumentMatchFb";
		private const string DOC_MATCH_CTL_ID = "DocMatchBox";

		// Class variables
		private HtmlControl _divCtl;
		private HiddenField _hiddenField;
		private string _internalValue;

		#region Constructors

		/// <summary>
		/// DynamicUIControl based constructor using the dynamic field as a reference
		/// </summary>
		/// <param name="fieldSetup">DynamicField entity from the database containing
		/// configuration information for the UI control</param>
		public DocumentMatcherUIControl(DynamicField fieldSetup)
			: base(fieldSetup)
		{
		}

		/// <summary>
		/// Base constructor for the dynamic UI control - used in the checksums when referencing
		/// types of control only
		/// </summary>
		/// <param name="fieldType">Field type of the control</param>
		public DocumentMatcherUIControl(DynamicFieldType fieldType) : base(fieldType)
		{
		}

		#endregion

		#region Value Handling

		/// <summary>
		/// Overrides the base class' value to set the value of the embedded text box
		/// rather than to the properties
		/// </summary>
		public override object Value
		{
			// This returns the hidden field's string, or an empty string, and never null.
			// GenerateDocumentMatchOptions relies on that when it calls Value.ToString().
			get
			{
				// Retrieve the value from the child control
				if (ValueField != null)
				{
					return ValueField.Value;
				}
				return string.Empty;
			}
			// A null value is stored as an empty string. Child controls are ensured first so the
			// hidden field exists before it is written.
			set
			{
				// Set the value to the child control
				_internalValue = (value == null ? string.Empty : value.ToString());

				// Ensure that the control has been loaded
				EnsureChildControls();
				_hiddenField.Value = _internalValue;
			}
		}

		/// <summary>
		/// Id of the workflow transform instance that is to be processed
		/// </summary>
		public int InstanceId
		{
			get
			{
				// The property bag holds strings, so the id is stored as text and converted back
				// on read.
				return Converter.ConvertTo<int>(_properties["instance"]);
			}
			set
			{
				// Set the instance id property as a string	
				_properties["instance"] = value.ToString();
			}
		}

		/// <summary>
		/// Boolean flag to indicate whether a match can occur if the match fails
		/// for document transformation purposes - if it is false - noMatchOperation
		/// will be displayed instead
		/// </summary>
		public bool AllowNoMatch
		{
			get
			{
				// The setter writes "True" or "False", which Convert.ToBoolean reads back. A null
				// entry reads as false.
				return Convert.ToBoolean(_properties["nomatch"]);
			}
			set
			{
				_properties["nomatch"] = value.ToString();
			}
		}

		/// <summary>
		/// Filter Field for the document match control
		/// </summary>
		public string FilterField
		{
			get { return _properties["filterfld"]; }
			set { _properties["filterfld"] = value; }
		}

		/// <summary>
		/// Tolerance field that will be compared against the filter field
		/// as a monetary value if applicable
		/// </summary>
		public string MatchToleranceField
		{
			get { return _properties["tolfld"]; }
			set { _properties["tolfld"] = value; }
		}

		/// <summary>
		/// Matching operation to perform on the tolerance value - for example:
		/// Equals (which would equate to zero tolerance, GreaterThanEquals
		/// (which would equate to lower tolerance or LessThanEquals (which would
		/// equate to upper tolerance)
		/// </summary>
		public MatchOperation MatchToleranceOperation
		{
			get { return Converter.ConvertTo<MatchOperation>(_properties["tolop"]); }
			// The operation is stored as its integer value in text, not its name.
			set { _properties["tolop"] = ((int) value).ToString(); }
		}

		/// <summary>
		/// Tolerance value to match the tolerance field against (expressed as a decimal)
		/// </summary>
		public object MatchToleranceValue
		{
			get { return _properties["tolvalue"]; }
			// The value must not be null, because it is converted with ToString.
			set { _properties["tolvalue"] = value.ToString(); }
		}
		
		/// <summary>
		/// Boolean flag to indicate whether the image should be copied from
		/// the existing document
		/// </summary>
		public bool CopyImages
		{
			get { return Converter.ConvertTo<bool>(_properties["cpyimg"]); }
			set { _properties["cpyimg"] = value.ToString(); }
		}

		#endregion

		#region Overridden Properties

		/// <summary>
		/// Overridden - Retrieves the field type from the constructor
		/// </summary>
		public override DynamicFieldType FieldType
		{
			// This returns the same field type whichever constructor was used.
			get { return DynamicFieldType.eDocumentMatch; }
		}

		/// <summary>
		/// Overridden - Java script array for the jqgrid creation
		/// </summary>
		public override string JQGridControlArrayId
		{
			get { return JQGRID_DOC_MATCH_INIT_ARRAY; }
		}

		/// <summary>
		/// Ensure that the child controls are created within the Controls collection
		/// </summary>
		public override ControlCollection Controls
		{
			get
			{
				// Any access to Controls builds the children first. EnsureChildControls does not
				// recurse while CreateChildControls is already running.
				EnsureChildControls();
				return base.Controls;
			}
		}

		/// <summary>
		/// Retrieves the Value field (and creates the child control if it has not
		/// been loaded)
		/// </summary>
		private HiddenField ValueField
		{
			get
			{
				EnsureChildControls();
				return _hiddenField;
			}
		}

		#endregion

		#region Override Methods

		/// <summary>
		/// Overridden method to return the value from a control that has been created
		/// using the GenerateControl functionality of the framework
		/// </summary>
		/// <param name="placeholder">Place holder that the control is currently located within</param>
		/// <returns>Control value (converted to a decimal if necessary - this will
		/// be passed to the current dynamic field as a record object</returns>
		public override object GetControlValue(PlaceHolder placeholder)
		{
			// The placeholder must contain a Flexbox whose ID is the placeholder ID plus
			// "DocumentMatchFb". Otherwise FindControl yields null and this throws.
			return GetEmbeddedTBCtl(placeholder).Value;
		}

		/// <summary>
		/// Overridden method to set the control value to the dynamic UI control
		/// </summary>
		/// <param name="placeholder">Place holder that the control is currently located within</param>
		/// <param name="value">Object value to set into the control</param>
		public override void SetControlValue(PlaceHolder placeholder, object value)
		{
			// Values that are not strings arrive as null through the "as" cast.
			GetEmbeddedTBCtl(placeholder).Value = value as string;
		}

		/// <summary>
		/// Retrieves the control from the place holder
		/// </summary>
		/// <param name="placeholder">Place holder that the control is currently located within</param>
		private Flexbox GetEmbeddedTBCtl(PlaceHolder placeholder)
		{
			return placeholder.FindControl(placeholder.ID + CTL_ID) as Flexbox;
		}

		/// <summary>
		/// Gets the Document Match Option Extender Control and renders this to the screen
		/// </summary>
		/// <param name="renderingCtl">Rendering control for the flexbox initialisation to take place in - this
		/// will be the column in the actual jqgrid implementation - otherwise - it will be
		/// the calling placeholder for a non jqgrid implementation</param>
		/// <param name="column">JQGrid column needed to retrieve the JQGrid column</param>
		public override void RenderControlForJQGrid(Control renderingCtl, JQGridColumn column)
		{
			// Register the java script startup function calls
			column.EditTypeCustomCreateElement = "createDocMatchItemEditElement";
			// These must name functions defined in the registered client scripts, because jqGrid
			// calls them by name for custom edit cells.
			column.EditTypeCustomGetValue = "getDocMatchControlValue";

			// Initialise the component
			EnsureChildControls();

			// Generate the flex box control option and write the java script block
			DocumentMatchControlOption option = GenerateDocumentMatchOptions(ClientID);

			// Render the Java Script in an extended manner
			RegisterInitScript(renderingCtl, option, JQGRID_DOC_MATCH_INIT_ARRAY);
		}

		#endregion

		#region Child Controls

		/// <summary>
		/// Create all the control elements
		/// </summary>
		protected override void CreateChildControls()
		{
			// Clear the controls
			Controls.Clear();

			// Create the base container controls
			base.CreateChildControls();
			
			// Initialise the control and child controls
			InitializeComponent();
		}

		/// <summary>
		/// Standard control initialisation
		/// </summary>
		private void InitializeComponent()
		{
			// Generate a hidden field for the Value
			_hiddenField = new HiddenField {ID = CTL_ID};
			Controls.Add(_hiddenField);

			// Create the flexbox control using a standard text box
			_divCtl = new HtmlGenericControl("div") {ID = DOC_MATCH_CTL_ID};
			GenerateFormattedControl(this, _divCtl);
		}
		
		#endregion

		#region Pre-render and Render

		/// <summary>
		/// Event handler for render process - write the java script as an anonymous
		/// script block and include the appropriate resources, such as the flexbox
		/// extender and the stylesheet reference
		/// </summary>
		/// <param name="e">Pre-Render args</param>
		protected override void OnPreRender(EventArgs e)
		{
			// Do all the standard Post-render functionality
			if (Page != null)
			{
				// The posted field belongs to the child hidden field, not to this control's
				// UniqueID. Without this registration, LoadPostData would not be called on
				// postback.
				Page.RegisterRequiresPostBack(this);
			}
			base.OnPreRender(e);

			// Generate the flex box control option and write the java script block
			DocumentMatchControlOption option = GenerateDocumentMatchOptions(_divCtl.ClientID);

			// Render the Java Script Block
			RegisterInitScript(this, option, INIT_ARRAY);
			
			// Register stylesheet controls
			RegisterStyle();
		}

		/// <summary>
		/// Render event handler - included to check the components are rendered inside
		/// the server form
		/// </summary>
		/// <param name="writer">Writer the control is rendered to</param>
		protected override void Render(HtmlTextWriter writer)
		{
			// Standard render
			if (Page != null)
			{
				// This throws an HttpException unless the control sits inside a runat="server"
				// form.
				Page.VerifyRenderingInServerForm(this);
			}
			base.Render(writer);
		}

		/// <summary>
		/// Kill the begin and end tags since we're only rendering controls here
		/// </summary>
		/// <param name="writer">Writer the control is rendered to</param>
		public override void RenderBeginTag(HtmlTextWriter writer)
		{
		}

		/// <summary>
		/// End tag removed - we're rendering controls only
		/// </summary>
		/// <param name="writer">Writer the control is rendered to</param>
		public override void RenderEndTag(HtmlTextWriter writer)
		{
		}

		/// <summary>
		/// Registers the java script extender controls as a start-up
		/// block registered to the jquery extender object
		/// </summary>
		/// <param name="registeringControl">Control that will be acting as the
		/// registrar for the java script block</param>
		/// <param name="option">Flexbox control option</param>
		/// <param name="initArray">Array name to be used in the registration</param>
		protected virtual void RegisterInitScript(Control registeringControl,
			DocumentMatchControlOption option, string initArray)
		{
			// Register the common flexbox libraries
			Pelrobex.IManWebUI.Controls.ScriptUtils.RegisterClientScript(this, "/Controls/Embedded/Flexbox.js", false);

			// Register the libraries
			Pelrobex.IManWebUI.Controls.ScriptUtils.RegisterClientScript(this, JS_SCRIPT_PATH, false);

			// Register a startup block
			ScriptManager.RegisterStartupScript(this, typeof (DocumentMatcherUIControl),
				INIT_SCRIPT_ID, INIT_SCRIPT, true);

			// Register the java script control using the builder
			JavaScriptSerializer serializer = new JavaScriptSerializer();
			// The options object is serialized to a JSON object literal and added as one element
			// of initArray.
			ScriptManager.RegisterArrayDeclaration(registeringControl, initArray, serializer.Serialize(option));
		}

		/// <summary>
		/// Registers the CSS stylesheet for the flexbox control
		/// </summary>
		private void RegisterStyle()
		{
			if (Page != null)
			{
				// Retrieve the style from the embedded resource directly adding the
				// url for the style to the header collection
				string cssResource = Page.ClientScript.GetWebResourceUrl(typeof (Flexbox), "Pelrobex.IManWebUI.Controls.Embedded.Flexbox.css");
				// Page.Header requires a runat="server" head element. The stylesheet link is added
				// to the page's head.
				HtmlLink link = new HtmlLink();
				link.Href = cssResource;
				link.Attributes.Add("rel", "stylesheet");
				link.Attributes.Add("type", "text/css");

				Page.Header.Controls.Add(link);
			}
		}

  	#endregion

		#region Document Match Option Extender

		/// <summary>
		/// Generates the document match option object required for the java script
		/// dynamic UI control.
		/// </summary>
		/// <param name="clientID">ClientId of the flex box control that is being
		/// generated</param>
		/// <returns>Document Match Control Option that has been generated</returns>
		private DocumentMatchControlOption GenerateDocumentMatchOptions(string clientID)
		{
			// The context options are built first because TextField is composed from their
			// RecordId and FieldId.
			ContextOptions option = CreateContextOptions();

			return new DocumentMatchControlOption
			{
				ID = InternalFieldId,
				ClientControl = clientID,
				Enabled = Enabled,
				HiddenValueControl = _hiddenField.ClientID,
				InstanceId = InstanceId,
				FilterField = FilterField,
				AllowNoMatch = AllowNoMatch,
				InitialValue = Value.ToString(),
				ContextOptions = option,
				DataField = "",
				TextField = option.RecordId + "." + option.FieldId
			};
		}

		/// <summary>
		/// Handler to load the postback data from the form controls
		/// </summary>
		/// <param name="postDataKey">Key of the control in the posted data</param>
		/// <param name="postCollection">Posted form values</param>
		/// <returns>Boolean true if the value has changed</returns>
		public bool LoadPostData(string postDataKey, System.Collections.Specialized.NameValueCollection postCollection)
		{
			// Retrieve the post text item
			postDataKey += "$DocumentMatchFb";

			// With INamingContainer, the hidden field posts under this control's UniqueID plus
			// "$DocumentMatchFb".
			string newValue = string.Empty;
			try
			{
				// The NameValueCollection indexer returns null for a missing key. An empty current
				// value then differs from that null, and the setter stores it as an empty string.
				newValue = postCollection[postDataKey];
			}
			catch (Exception)
			{
				// Do nothing - a missing or unreadable value should not stall the entire page
			}

			// Check to see if the value has changed
			if ((Value as string) != newValue)
			{
				Value = newValue;
				// Returning true makes the framework call RaisePostDataChangedEvent, which does
				// nothing for this control.
				return true;
			}

			return false;
		}

		/// <summary>
		/// Post data has been changed event handler - don't need to use event notification for this control
		/// </summary>
		public void RaisePostDataChangedEvent()
		{
		}

		#endregion
	}
}
