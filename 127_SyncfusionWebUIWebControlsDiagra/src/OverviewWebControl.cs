using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Web.UI;
using System.Web.UI.WebControls;

using Syncfusion.Drawing;
using Syncfusion.Web.UI;
using Syncfusion.Web.UI.HTML;
using Syncfusion.Web.UI.WebControls.Diagram.CoreProperties;
using Syncfusion.Web.UI.WebControls.Shared;
using Syncfusion.Web.UI.WebControls.Shared.Common;
using Utilities = Syncfusion.Web.UI.WebControls.Shared.Utilities;

namespace Syncfusion.Web.UI.WebControls.Diagram
{
	/// <summary>
	/// Provides an out-of-the-box implementation of the <see cref="OverviewWebControl"/> which displays the content of a <see cref="DiagramWebControl"/>. 
	/// </summary>
	[ToolboxData("<{0}:OverviewWebControl runat=\"server\" Width=\"200px\" Height=\"250px\"></{0}:OverviewWebControl>")]
	[Designer(typeof(OverviewWebControlDesigner))]
	[DefaultProperty("AssociatedDiagramControlId")]
	[ToolboxBitmap(typeof(OverviewWebControl), "ToolboxIcons.OverviewWebControl.bmp")]
	public class OverviewWebControl : CallbackWebControl, IPostBackEventHandler
	{
		/////////////////////////////////////////////////////////////////////////////////
		// Constants
		/////////////////////////////////////////////////////////////////////////////////

		/// <summary>
		/// Http Handler Url
		/// </summary>
		private const string c_sHttpHandlerUrl = "OverviewImgRequest.aspx";

		/// <summary>
		/// Separator used to split event argument.
		/// </summary>
		private const char c_cEventArgumentSeparator = '|';

		/// <summary>
		/// Prefix indicating callback refresh event argument.
		/// </summary>
		private const string c_sCallbackRefreshEventArgPrefix = "refresh_";

		/// <summary>
		/// Default values for the view state keys
		/// </summary>
		private static readonly object[] c_aoDefautValues = 
		{
			"",//AssociatedDiagramControl
			"Red",//ResizeFrameColor
			"OverviewImgRequest.ashx", //HTTP Handler   
			false //AbsoluteHandlerPath
		};

		////////////////////////////////////////////////////////////////////////////////

		/////////////////////////////////////////////////////////////////////////////////
		// Fields
		/////////////////////////////////////////////////////////////////////////////////

		private OverviewRenderer m_rbRenderer;
		/// <summary>
		/// Set only when a refresh callback arrives, marking this control as the one that started
		/// the callback.
		/// </summary>
		internal bool m_bIsCallbackInitiator = false;
		private bool m_bIsShortCallback = false;

		#region Protected Methods
		/// <summary>
		/// ViewState Keys.
		/// </summary>
		protected enum EViewStateKeys
		{
			/// <summary>
			/// Each value indexes c_aoDefautValues, so the entry order there must match these
			/// numbers. Max equals the number of keys (4) and must stay after the last key.
			/// </summary>
			Min = 0,
			/// <summary>
			/// Key for the AssociatedDiagramControl property in View State
			/// </summary>
			AssociatedDiagramControl = 0,

			/// <summary>
			/// Key for the ResizeFrameColor property in View State.
			/// </summary>
			ResizeFrameColor = 1,

			/// <summary>
			/// Key for the HTTP Handler property in View State.
			/// </summary>
			HTTPHandlerName = 2,
			/// <summary>
			/// Key for the AbsoluteHandlerPath property in View State.
			/// </summary>
			AbsoluteHandlerPath = 3,
			/// <summary>
			/// Maximum View State key value.
			/// </summary>
			Max,

		}
		#endregion Protected Methods
		#region Public Methods
		/// <summary>
		/// Gets or sets the id of the associated diagram control for <see cref="OverviewWebControl"/> instance.
		/// </summary>
		[DefaultValue("")]
		[Browsable(true)]
		[Description("Gets or sets the associated diagram control.")]
		[Bindable(true)]
		[IDReferenceProperty(typeof(DiagramWebControl))]
		[TypeConverterAttribute(typeof(ControlIDConverter))]
		public string AssociatedDiagramControlId
		{
			get
			{
				// ToString throws if a non-null default is ever replaced by null, since a missing
				// entry falls back to "".
				return GetViewStateValue(EViewStateKeys.AssociatedDiagramControl).ToString();
			}
			set
			{
				SetViewStateValue(EViewStateKeys.AssociatedDiagramControl, value);
			}
		}

		/// <summary>
		/// Gets the associated Diagram Control  for this instance.
		/// </summary>
		[Browsable(false)]
		[Description("Gets the associated DiagramWebControl.")]
		public DiagramWebControl DiagramWebControl
		{
			get
			{
				// Resolved on every read, so it is null until a control with that ID exists where
				// FindControl can reach it, and a wrong cast throws if the ID names another
				// control type.
				return (DiagramWebControl)Syncfusion.Web.UI.WebControls.Tools.Common.CoreUtilities.FindControl(this, this.AssociatedDiagramControlId);
			}
		}

		/// <summary>
		/// Gets or sets the color of the resize frame.
		/// </summary>
		[DefaultValue(typeof(Color), "Red")]
		[TypeConverter(typeof(WebColorConverter))]
		[Bindable(true)]
		[Category("Appearance")]
		[Description("Gets or sets the color of the resize frame.")]
		[Browsable(true)]
		public Color ResizeFrameColor
		{
			get
			{
				object obj = GetViewStateValue(EViewStateKeys.ResizeFrameColor);
				return HtmlColorConverter.GetColor(obj);
			}
			set
			{
				SetViewStateValue(EViewStateKeys.ResizeFrameColor, value);
			}
		}


		/// <summary>
		/// Gets or sets HTTP Handler name.
		/// </summary>
		[Bindable(true)]
		[Description("HTTPHandler's name which draws images in runtime.")]
		[DefaultValue("OverviewImgRequest.ashx")]
		[Browsable(true)]
		public string HTTPHandlerName
		{
			get
			{
				// When AbsoluteHandlerPath is true, a stored name such as
				// "OverviewImgRequest.ashx" is prefixed with the request scheme and host. This
				// needs Page and Request to be available.
				string sTmp = GetViewStateValue(EViewStateKeys.HTTPHandlerName).ToString();
				if (this.AbsoluteHandlerPath)
				{
					sTmp = ConvertRelativeUrlToAbsoluteUrl(sTmp);
				}
				return sTmp;
			}
			set
			{
				SetViewStateValue(EViewStateKeys.HTTPHandlerName, value);
			}
		}

		/// <summary>
		/// Gets or sets if the HTTP Handler path is to be an absolute URL.
		/// </summary>
		[Description("Specifies if the HTTP Handler path is to be an absolute URL.")]
		[DefaultValue(false)]
		[Bindable(true)]
		[Browsable(true)]
		public bool AbsoluteHandlerPath
		{
			get
			{
				// Unboxes directly, so anything stored under this key must be a bool.
				return (bool)GetViewStateValue(EViewStateKeys.AbsoluteHandlerPath);
			}
			set
			{
				// Only changed values are written. Writing the default (false) removes the entry
				// from view state.
				if (this.AbsoluteHandlerPath != value)
				{
					SetViewStateValue(EViewStateKeys.AbsoluteHandlerPath, value);
				}
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether this instance is short callback.
		/// </summary>
		/// <value>
		/// 	<c>true</c> if this instance is short callback; otherwise, <c>false</c>.
		/// </value>
		[Browsable(false)]
		[Bindable(false)]
		private bool IsShortCallback
		{
			get
			{
				return m_bIsShortCallback;
			}
			set
			{
				m_bIsShortCallback = value;
			}
		}

		// Events

		/// <summary>
		/// Event that is raised when client side callback with argument 
		/// CALLBACK_SIGNAL_Refresh_ is received. 
		/// </summary>
		[Description("Server-side event that is fired with the client side args, after calling client object Refresh( sArg ) method.")]
		[Bindable(true)]
		public virtual event CallbackEventHandler CallbackRefresh;
		#endregion Public Methods

		#region Protected Methods
		/// <summary>
		/// Method that raises the CallbackRefresh event.
		/// </summary>
		/// <param name="args">
		/// CallbackEventArgs with the data from Client Side.
		/// </param>
		protected virtual void OnCallbackRefresh( CallbackEventArgs args )
		{
			if ( CallbackRefresh != null )
			{
				CallbackRefresh( this, args );
			}
		}
		#endregion Public Methods

		#region Protected Methods

		/// <summary>
		/// Gets the HTML Tag Type.
		/// </summary>
		/// <value>Tag type</value>
		protected override HtmlTextWriterTag TagKey
		{
			get { return HtmlTextWriterTag.Div; }
		}

		#endregion Protected Methods

		#region Constructors / Destructors

		/// <summary>
		/// Creates a new instance of the <see cref="OverviewWebControl"/> class.
		/// </summary>
		public OverviewWebControl()
			: base( "_sf", null )
		{
			// The control renders its own construction script through the renderer, so the
			// enabler's startup script is turned off.
			CallbackEnabler.RenderConstructionStartupScript = false;
			CallbackEnabler.HideOuterDiv = false;
		}
		#endregion Constructors / Destructors

		#region Event Handlers

		/// <summary>The override for Load event.</summary>
		/// <param name="e">The <see cref="T:System.EventArgs"/> object that contains the event data.</param>
		protected override void OnLoad(EventArgs e)
		{
			this.EnsureChildControls();

			// checking whether the session exists or not
			if (!DiagramStateManager.SharePointMode)
			{
				// Touching Session here requires session state to be enabled for the page outside
				// SharePoint mode. Otherwise the access throws.
				this.Page.Session.Add("Dummy", "DummyData");
			}
			base.OnLoad(e);
		}

		/// <summary>
		/// The override for CreateChildControls event.
		/// </summary>
		protected override void CreateChildControls()
		{
			base.CreateChildControls();			
		}

		/// <summary>
		/// The override for the PreRender event.
		/// </summary>
		/// <param name="e">The <see cref="T:System.EventArgs"/> object that contains the event data.</param>
		protected override void OnPreRender( EventArgs e)
		{
			// A new renderer is created and pre-rendered on every request before the base
			// PreRender runs. RenderBeginTag relies on it existing.
			BeginRendering();
			base.OnPreRender( e );
		}

		/// <summary>
		/// RenderBeginTag
		/// </summary>
		/// <param name="writer">html writer</param>
		public override void RenderBeginTag( HtmlTextWriter writer )
		{			
			// The overview content is written before the outer div tag opens. EndRendering also
			// discards the renderer.
			EndRendering( writer );			
			base.RenderBeginTag( writer );
		}
		
		/// <summary>
		/// The override for the Unload event.
		/// </summary>
		/// <param name="e">The <see cref="T:System.EventArgs"/> object that contains the event data. </param>
		protected override void OnUnload( EventArgs e )
		{			
			base.OnUnload( e );
		}

		#endregion Event Handlers
		#region Overriding Methods

		/// <summary>
		/// Loads any control items from view state.
		/// </summary>
		/// <param name="savedstate">
		/// Control specific object data from view state.
		/// </param>
		/// <remarks>
		/// Standard loading methodology for custom data
		/// </remarks>
		protected override void LoadViewState( object savedstate )
		{
			base.LoadViewState( savedstate );			
		}

		/// <summary>
		/// Save control items into <see cref="StateBag"/> for the instance.
		/// </summary>
		/// <returns>
		/// An object which contains custom data in View State.
		/// </returns>
		/// <remarks>
		/// Standard saving methodology for custom data
		/// </remarks>
		protected override object SaveViewState()
		{
			// Writing a key marks view state as used on every request, so the base save always has
			// something to persist.
			ViewState["Something"] = "DummyData";
			return base.SaveViewState();
		}
		#endregion Overriding Methods
		#region Protected Methods
		/// <summary>
		/// Assigns the value to the specified view state key.
		/// </summary>
		/// <param name="sKey">string view state key, where the value will be store.</param>
		/// <param name="oValue">object value, which will be store.</param>
		/// <param name="oDefaultValue">default value, which is not stored in the view state.</param>
		protected void SetViewStateValue( string sKey, object oValue, object oDefaultValue )
		{
			object o = oDefaultValue;
			// A value equal to its default, or null, clears the key. View state then holds only
			// non-default values, and reads fall back to the table.
			bool b = oValue != null && oValue.Equals(o);
			if ( oValue != null && !b )
			{
				this.ViewState[sKey] = oValue;
			}
			else
			{
				this.ViewState[sKey] = null;
			}
		}

		/// <summary>
		/// Assigns the value to the specified view state key.
		/// </summary>
		/// <param name="eKey"> enumeration, with the view state keys</param>
		/// <param name="oValue">The new property value</param>
		protected void SetViewStateValue( EViewStateKeys eKey, object oValue )
		{
			// The enum name is the view state key. Renaming an enum member orphans values saved
			// under the old name.
			SetViewStateValue( eKey.ToString(), oValue, c_aoDefautValues[(int)eKey] );
		}

		/// <summary>
		/// Gets the value of the specified string view state key.
		/// </summary>
		/// <param name="sKey">string view state key, will get the value which stored in this key. </param>
		/// <param name="oDefaultValue">default value, if none is stored in the view state</param>
		/// <returns>Stored value. </returns>
		protected object GetViewStateValue( string sKey, object oDefaultValue )
		{
			object oValue = this.ViewState[sKey];
			if ( oValue == null )
			{
				// A stored null and a missing key both yield the default.
				oValue = oDefaultValue;
			}
			return oValue;
		}

		/// <summary>
		/// Gets the value for the specified ViewState key.
		/// </summary>
		/// <param name="eKey">key, will get the value which stored in this key. </param>
		/// <returns>Stored value. </returns>
		protected object GetViewStateValue( EViewStateKeys eKey )
		{
			return GetViewStateValue( eKey.ToString(), c_aoDefautValues[(int)eKey] );
		}
		#endregion Protected Methods
		#region Private Methods

		/// <summary>
		/// Converts the relative URL to absolute URL.
		/// </summary>
		/// <param name="relativeUrl">The relative URL.</param>
		/// <returns>The equivalent absolute URL.</returns>
		private string ConvertRelativeUrlToAbsoluteUrl( string relativeUrl )
		{
			//  Under https protocol
			if ( this.Page.Request.IsSecureConnection )
			{
				// Built from the current request's authority, so the scheme and host follow
				// whatever host the client used.
				return string.Format( "https://{0}/{1}", this.Page.Request.Url.Authority, this.Page.ResolveUrl( relativeUrl ) );
			}
			//  Under http protocol
			return string.Format( "http://{0}/{1}", this.Page.Request.Url.Authority, this.Page.ResolveUrl( relativeUrl ) );
		}
		#endregion Private Methods
		#region Overriden Methods
		/// <summary>
		/// Gets the client instance type name.
		/// </summary>
		/// <returns>Client instance type name</returns>
		protected override string GetClientInstanceTypeName()
		{
			return string.Empty;
		}

		/// <summary>
		/// Gets the client property setting script.
		/// </summary>
		/// <returns>Client property setting script</returns>
		protected override string GetClientObjectPropertySettingScript()
		{
			return string.Empty;
		}

		/// <summary>
		/// Registers the resource files.
		/// </summary>
		protected override void RegisterResourceFiles()
		{
			// Reuses the renderer made in PreRender if one is still held. Otherwise it creates
			// one.
			EnsureAssociatedRenderer( false );			
			m_rbRenderer.RegisterResources( m_rbRenderer.PreRenderingContext );
			base.RegisterResourceFiles();
		}

		/// <summary>
		/// Callback result script.
		/// </summary>
		/// <returns>The script returned to the client as the callback result.</returns>
		protected override string GetCallbackResultScript()
		{
			string sScript;
			if ( IsShortCallback )
			{
				// A short callback sends only update data. The full path rebuilds rendering data
				// and resends the construction code.
				sScript = m_rbRenderer.ScriptManager.ControlUpdateDataScript;
			}
			else
			{
				m_rbRenderer.ScriptManager.SetupRenderingData( this );
				sScript = m_rbRenderer.ScriptManager.ControlConstructionCode;
			}
			sScript += base.GetCallbackResultScript();
			return sScript;
		}

		/// <summary>
		/// Returns the callback result text.
		/// </summary>
		/// <returns>The text returned to the client as the callback result.</returns>
		protected override string GetCallbackResultText()
		{
			string sResult;
			if ( IsShortCallback )
			{
				// The client treats this marker as a short-callback result instead of full
				// callback text.
				sResult = "sc";
			}
			else
			{
				sResult = base.GetCallbackResultText();
			}
			return sResult;
		}

		// Client Side Callback Methods
		/// <summary>
		/// The method called to process the client callback result on the server.
		/// Determines whether the input event argument is the CallbackRefresh event argument.
		/// </summary>
		/// <param name="sEventArg">The event argument to attempt to process.</param>
		/// <remarks>The method is called to process the client callback result for the event argument CallbackRefresh.</remarks>
		protected override void RaiseCallbackEvent( string sEventArg )
		{
			if ( IsCallbackRefreshEvent( sEventArg ) )
			{
				m_bIsCallbackInitiator = true;
				// For "refresh_abc" the handler receives "abc". An argument equal to the prefix
				// yields an empty string.
				string sArg = sEventArg.Substring( c_sCallbackRefreshEventArgPrefix.Length );
				CallbackEventArgs oCbParams = new CallbackEventArgs( sArg );
				OnCallbackRefresh( oCbParams );
			}
			else
			{
				// Any argument without the refresh prefix is handled as an ordinary postback.
				RaisePostBackEvent( sEventArg );
			}
		}

		/// <summary>
		/// Determines whether the input event argument is the CallbackRefresh event argument.
		/// </summary>
		/// <param name="sEventArg">Event argument, which wants to check, another CallbackRefresh.</param>
		/// <returns>true if the input event argument is the CallbackRefresh event argument; false otherwise.</returns>
		protected bool IsCallbackRefreshEvent( string sEventArg )
		{
			bool bIsCallbackRefreshEvent = false;
			if ( !Utilities.IsStringEmpty( sEventArg ) )
			{
				// The prefix must start at index 0. A prefix found later in the string does not
				// count.
				bIsCallbackRefreshEvent = ( sEventArg.IndexOf( c_sCallbackRefreshEventArgPrefix ) == 0 );
			}
			return bIsCallbackRefreshEvent;
		}
		#endregion Overriden Methods
		#region Implementation of IPostBackEventHandler Interface

		/// <summary>
		/// Called on PostBack to fire Server side event.
		/// This method is used to raise Post Back events.
		/// </summary>
		/// <param name="eventArgument">arg</param>
		public void RaisePostBackEvent( string eventArgument )
		{
			// Always replaces the renderer so that postback handling works with a fresh instance.
			EnsureAssociatedRenderer( true );
			eventArgument.Split( c_cEventArgumentSeparator );
		}
		#endregion
		#region Nonoverrides Methods

		/// <summary>
		/// Ensure an assocated OverviewRenderer is kept as member. 
		/// </summary>
		private void EnsureAssociatedRenderer( bool bForce )
		{
			// bForce replaces any existing renderer. Without it, an existing one is reused.
			if ( bForce || m_rbRenderer == null )
			{
				m_rbRenderer = GetAssociatedRenderer();
			}
		}

		/// <summary>
		/// Get the associated OverviewRenderer instance.
		/// </summary>
		/// <remarks>
		/// Get the associated OverviewRenderer instance for the specified overview control.
		/// 
		/// This method is used when the overview controlis rendered.
		/// </remarks>
		private OverviewRenderer GetAssociatedRenderer()
		{
			return new OverviewRenderer( this );
		}

		/// <summary>
		/// Acquires all the rendering resources.
		/// </summary>
		/// <remarks>
		/// This method is used to acquire all the related resources for the overview control if the prerendering precess is needed.
		/// 
		/// This method is used to create the prerendering context, initialize the renderingbuffer and rendering context, and
		/// get ix of the overview control.
		/// </remarks>
		private void BeginRendering()
		{
			EnsureAssociatedRenderer( true );
			PreRenderingContext pcContext = m_rbRenderer.PreRenderingContext;
			m_rbRenderer.PreRender(pcContext);
			
		}

		/// <summary>
		/// Releases all the rendering resources.
		/// </summary>
		/// <param name="htwOutput">The output stream to render to.</param>
		/// <remarks>
		/// This method is used to release all the related resources for the overview control.
		/// 
		/// This method is used to render the overview control, release the prerendering context, and reset the control ix.
		/// </remarks>
		private void EndRendering( HtmlTextWriter htwOutput )
		{
			EnsureAssociatedRenderer( false );
			RenderingContext rcRenderingContext = m_rbRenderer.RenderingContext;
			rcRenderingContext.Output = htwOutput;
			m_rbRenderer.Render( rcRenderingContext );

			// Cleared after rendering so that later calls build a new renderer instead of reusing
			// a rendered one.
			m_rbRenderer = null;
		}
		#endregion Nonoverrides Methods
	}
}
