using System;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Drawing.Design;
using System.Runtime.Serialization.Formatters.Soap;
using System.Security.Cryptography;
using System.Web;
using System.Web.Security;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.Design;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Reflection;
using Diag = Syncfusion.Windows.Forms.Diagram;
using Utilities = Syncfusion.Web.UI.WebControls.Shared.Utilities;

    using System.Security.Permissions;

namespace Syncfusion.Web.UI.WebControls.Diagram
{
	#region DiagramWebControl

	/// <summary>
	/// Class providing server-side functionality for the DiagramWebControl.
	/// </summary>
	public partial class DiagramWebControl : CallbackWebControl, Syncfusion.Windows.Forms.Diagram.IServiceReferenceProvider, IWaitingPopupAutoFormat, ISupportInitialize, IPostBackEventHandler
	{
		#region EventHandler
		/// <summary>
		/// Server-side event that is fired with the client side args, after calling client object Refresh( sArg ) method.
		/// </summary>
		[
		Description("Server-side event that is fired with the client side args, after calling client object Refresh( sArg ) method."),
		Bindable(true)
		]
		public virtual event Syncfusion.Web.UI.WebControls.Shared.CallbackEventHandler CallbackRefresh
		{
			// Handlers are stored in the field m_callbackHandler; removing a handler that was never added leaves
			// the list unchanged.
			add
			{
				m_callbackHandler += value;
			}
			remove
			{
				m_callbackHandler -= value;
			}
		}

		/// <summary>
		/// Fires after a node is dropped.
		/// </summary>
		[
			Category("NodeEvents"),
			Description("Fires after a node is dropped."),
			Bindable(true),
		] 
		public event NodeDropEventHandler NodeDrop
		{
			add{m_nodeDropHandler += value;}
			remove{m_nodeDropHandler -= value;}
		}

		/// <summary>
		/// Fires after a node is clicked.
		/// </summary>
		[
			Category("NodeEvents"),
			Description("Fires after a node is clicked."),
			Bindable(true),			
        ] 
		public event NodeClickEventHandler NodeClick
		{
			add{m_nodeClickHandler += value;}
			remove{m_nodeClickHandler -= value;}
		}
	
		/// <summary>
		/// Fires after a node is resized.
		/// </summary>
		[
			Category("NodeEvents"),
			Description("Fires after a node is resized."),
			Bindable(true),
		] 
		public event NodeResizeEventHandler NodeResize
		{
			add{m_nodeResizeHandler += value;}
			remove{m_nodeResizeHandler -= value;}
		}

		/// <summary>
		/// Fires after a node is created in client side through tools.
		/// </summary>
		[
			Category("ToolEvents"),
			Description("Fires after a node is created in client side through tools."),
			Bindable(true)
        ] 
		public event ToolEventHandler ToolActionCompleted
		{
			add{m_toolHandler += value;}
			remove{m_toolHandler -= value;}
		}

		/// <summary>
		/// Fires after a node is updated.
		/// </summary>
		[
			Category("NodeEvents"),
			Description("Fires after a node is updated."),
			Bindable(true)
        ] 
		public event NodeUpdateEventHandler NodeUpdate
		{
			add{m_nodeUpdateHandler += value;}
			remove{m_nodeUpdateHandler -= value;}
		}

		/// <summary>
		/// Fires after a node text is changed.
		/// </summary>
		[
			Category("NodeEvents"),
			Description("Fires after a node text is changed."),
			Bindable(true),
		] 
		public event NodeChangeTextEventHandler NodeChangeText
		{
			add{m_nodeChangeTextHandler += value;}
			remove{m_nodeChangeTextHandler -= value;}
		}


		/// <summary>
		/// Fires after a node is double clicked.
		/// </summary>
		[
           Category("NodeEvents"),
			Description("Fires after a node is double clicked."),
			Bindable(true),
        ] 
		public event NodeDoubleClickEventHandler NodeDoubleClick
		{
			add{m_nodeDoubleClickHandler += value;}
			remove{m_nodeDoubleClickHandler -= value;}
		}

		/// <summary>
		/// Occurs when the node has been dragged from PaletteGroupBar to DiagramWebControl.
		/// </summary>
		[
			Category("NodeEvents"),
			Description("Occurs when the node has been dragged from PaletteGroupBar to DiagramWebControl."),
			Bindable(true),
		] 
		public event NodeDropFromPaletteEventHandler NodeDropFromPalette
		{
			add{m_nodeDropFromPaletteHandler += value;}
			remove{m_nodeDropFromPaletteHandler -= value;}
		}
		
		/// <summary>
		/// Fires after a canva is clicked.
		/// </summary>
		[
			Description("Fires after a canva is clicked."),
			Bindable(true),
		] 
		public event CanvaClickEventHandler CanvaClick
		{
			add{m_canvaClickHandler += value;}
			remove{m_canvaClickHandler -= value;}
		}

		/// <summary>
		/// Fires after diagram zoom.
		/// </summary>
		[
			Description("Fires after diagram zoom."),
			Bindable(true),
		] 
		public event DiagramZoomEventHandler DiagramZoom
		{
			add{m_diagramZoomHandler += value;}
			remove{m_diagramZoomHandler -= value;}
		}
		
		/// <summary>
		/// Occurs during pre-rendering and allows the addition or removal of postback event descriptors.
		/// </summary>
		[ Description("Occurs during pre-rendering and allows the addition or removal of postback event descriptors.")]
		[ Obsolete("Event for backward compatibility with old DiagramWebControl! Will be removed in next release!") ]
		public event PostbackDescriptorsEventHandler PostbackDescriptors
		{
			add{m_postbackDescriptorsHandler += value;}
			remove{m_postbackDescriptorsHandler -= value;}
		}

        
		/// <summary>
		/// Fired in response to a key down event.
		/// </summary>
		[
		Description("Fired in response to a key down event.")
		]
		public event KeyEventHandler KeyDown
		{
			add{m_keyDownHandler += value;}
			remove{m_keyDownHandler -= value;}
		}

        
		/// <summary>
		/// Fired in response to a key up event.
		/// </summary>
		[
		Description("Fired in response to a key up event.")
		]
		public event KeyEventHandler KeyUp
		{
			add{m_keyUpHandler += value;}
			remove{m_keyUpHandler -= value;}
		}

        
		/// <summary>
		/// Fired in response to a key press event.
		/// </summary>
		[
		Description("Fired in response to a key press event.")
		]
		public event KeyEventHandler KeyPress
		{
			add{m_keyPressHandler += value;}
			remove{m_keyPressHandler -= value;}
		}
		#endregion //EventHandler

		/// <summary>
		/// Gets whether short callbacks are used.
		/// </summary>
		[Bindable(false), Browsable(false)]
		private bool IsShortCallback 
		{
			get { return m_bIsShortCallback;  }
			set { m_bIsShortCallback = value; }
		}
		
		/// <summary>
		/// Gets a cache for the objects used for view and document.
		/// </summary>
		[Bindable(false), Browsable(false)]
		private Syncfusion.Windows.Forms.Diagram.Controller DiagramController
		{
			get
			{
				// A new Controller is built on every read, so two reads never return the same
				// instance.
				Syncfusion.Windows.Forms.Diagram.Controller controller = new Syncfusion.Windows.Forms.Diagram.Controller();
				// The Controller's private "m_document" and "m_view" fields are set by reflection
				// to this control's Model and View; if a field is not found it is left unset and
				// no error is raised.
				FieldInfo fi = controller.GetType().GetField("m_document", BindingFlags.Instance | BindingFlags.NonPublic);
				if (fi != null)
					fi.SetValue(controller, this.Model);
				// Looked up separately from the document field, so a missing view field does not
				// stop the document from being set.
				fi = controller.GetType().GetField("m_view", BindingFlags.Instance | BindingFlags.NonPublic);
				if (fi != null)
					fi.SetValue(controller, this.View);
				return controller;
			}
		}
		
		/// <summary>
		/// Gets a hashtable containing information about the postback events to be sent to the client.
		/// </summary>
		[DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		[Obsolete("Propery for backward compatibility with old DiagramWebControl! Will be removed in next release!")]
		public Hashtable PostbackEventDescriptors
		{
			get
			{
				// Created lazily on first read, so this getter never returns null.
				if ( m_hashEventDescriptors == null )
				{
					m_hashEventDescriptors = new Hashtable();
				}
				return m_hashEventDescriptors;
			}
		}

		/// <summary>
		/// Gets or sets a client-side Javascript function to call when the mouse button is pressed on the canva.
		/// </summary>
		[	Browsable(false),
		Description(@"Gets or Sets the name of the client-side function, which will be executed when canva mouse down."),
		Bindable(true),
		DefaultValue(""),
        Syncfusion.Web.UI.WebControls.Shared.Common.Designers.CategoryExAttribute(Syncfusion.Web.UI.WebControls.Shared.Common.Designers.CategoryExAttribute.ECategory.ClientSide)	
		]
		public string OnClientCanvaMouseDown
		{
			get
			{
				return (string) GetViewStateValue( EViewStateKeys.OnClientCanvaMouseDown );
			}
			set
			{
				SetViewStateValue( EViewStateKeys.OnClientCanvaMouseDown , value );
			}
		}
		
		/// <summary>
		/// Gets or sets a client-side Javascript function to call when the mouse button is released on the canva.
		/// </summary>
        [DefaultValue("")]
		[Browsable(false),
		Description(@"Gets or Sets the name of the client-side function, which will be executed when canva mouse up."),
		Bindable(true),
        Syncfusion.Web.UI.WebControls.Shared.Common.Designers.CategoryExAttribute(Syncfusion.Web.UI.WebControls.Shared.Common.Designers.CategoryExAttribute.ECategory.ClientSide)	
        ]
		public string OnClientCanvaMouseUp
		{
			get
			{
				return (string) GetViewStateValue( EViewStateKeys.OnClientCanvaMouseUp );
			}
			set
			{
				SetViewStateValue( EViewStateKeys.OnClientCanvaMouseUp , value );
			}
		}
		
		/// <summary>
		/// Gets or sets a client-side Javascript function to call when the mouse enters the canva.
		/// </summary>
		[Browsable(false),
		Description(@"Gets or Sets the name of the client-side function, which will be executed when canava mouse over."),
		Bindable(true),
		DefaultValue(""),
        Syncfusion.Web.UI.WebControls.Shared.Common.Designers.CategoryExAttribute(Syncfusion.Web.UI.WebControls.Shared.Common.Designers.CategoryExAttribute.ECategory.ClientSide)	
        ]
		public string OnClientCanvaMouseOver
		{
			get
			{
				return (string) GetViewStateValue( EViewStateKeys.OnClientCanvaMouseOver );
			}
			set
			{
				SetViewStateValue( EViewStateKeys.OnClientCanvaMouseOver , value );
			}
			
		}
		
		/// <summary>
		/// Gets or sets a client-side Javascript function to call when the mouse leaves the canva.
		/// </summary>
		[Browsable(false),
		Description(@"Gets or sets the name of the client-side function, which will be executed when canva mouse out."),
		Bindable(true),
		DefaultValue(""),
        Syncfusion.Web.UI.WebControls.Shared.Common.Designers.CategoryExAttribute(Syncfusion.Web.UI.WebControls.Shared.Common.Designers.CategoryExAttribute.ECategory.ClientSide)	
        ]
		public string OnClientCanvaMouseOut
		{
			get
			{
				return (string) GetViewStateValue( EViewStateKeys.OnClientCanvaMouseOut );
			}
			set
			{
				SetViewStateValue( EViewStateKeys.OnClientCanvaMouseOut , value );
			}
		}
		
		/// <summary>
		/// Gets or sets a client-side Javascript function to call when the mouse moves over the canva.
		/// </summary>
		[Browsable(false),
		Description(@"Gets or Sets the name of the client-side function, which will be executed when canva mouse move."),
		Bindable(true),
		DefaultValue(""),
        Syncfusion.Web.UI.WebControls.Shared.Common.Designers.CategoryExAttribute(Syncfusion.Web.UI.WebControls.Shared.Common.Designers.CategoryExAttribute.ECategory.ClientSide)	
        ]
		public string OnClientCanvaMouseMove
		{
			get
			{
				return (string) GetViewStateValue( EViewStateKeys.OnClientCanvaMouseMove );
			}
			set
			{
				SetViewStateValue( EViewStateKeys.OnClientCanvaMouseMove , value );
			}
		}

		/// <summary>
		/// Gets or sets a client-side Javascript function to call when the canva is scrolling with scroll wheel.
		/// </summary>
		[Browsable(true),
		Description(@"Gets or Sets the name of the client-side function, which will be executed when canva is scrolling."),
		Bindable(true),
		DefaultValue(""),
        Syncfusion.Web.UI.WebControls.Shared.Common.Designers.CategoryExAttribute(Syncfusion.Web.UI.WebControls.Shared.Common.Designers.CategoryExAttribute.ECategory.ClientSide)	
        ]
		public string OnClientCanvaScroll
		{
			get
			{
				return (string) GetViewStateValue( EViewStateKeys.OnClientCanvaScroll );
			}
			set
			{
				SetViewStateValue( EViewStateKeys.OnClientCanvaScroll , value );
			}
		}

		/// <summary>
		/// Gets or sets a client-side Javascript function to call when the diagram zoom.
		/// </summary>
		[
		Description(@"Gets or Sets the name of the client-side function, which will be executed when diagram zoom."),
		Bindable(true),
		DefaultValue(""),
        Syncfusion.Web.UI.WebControls.Shared.Common.Designers.CategoryExAttribute(Syncfusion.Web.UI.WebControls.Shared.Common.Designers.CategoryExAttribute.ECategory.ClientSide)	
        ]
		public string OnClientDiagramZoom
		{
			get
			{
				return (string) GetViewStateValue( EViewStateKeys.OnClientDiagramZoom );
			}
			set
			{
				SetViewStateValue( EViewStateKeys.OnClientDiagramZoom , value );
			}
		}

		/// <summary>
		/// Gets or sets a client-side Javascript function to call when the component has fully loaded.
		/// </summary>
        [
		Description(@"Gets or Sets the name of the client-side function, which will be executed when diagram is fully loaded."),
		Bindable(true),
		DefaultValue(""),
        Syncfusion.Web.UI.WebControls.Shared.Common.Designers.CategoryExAttribute(Syncfusion.Web.UI.WebControls.Shared.Common.Designers.CategoryExAttribute.ECategory.ClientSide)	
        ]
		public string OnClientDiagramLoad
		{
			get
			{
				return (string) GetViewStateValue( EViewStateKeys.OnClientDiagramLoad );
			}
			set
			{
				SetViewStateValue( EViewStateKeys.OnClientDiagramLoad , value );
			}
		}

		/// <summary>
		/// Gets or sets a client-side Javascript function to call when a node is dropped from PaletteGroupBar to Diagram.
		/// </summary>
        [
		Description(@"Gets or Sets the name of the client-side function, which will be executed when user has dragged node from PaletteGroupBar."),
		Bindable(true),
		DefaultValue(""),
        Syncfusion.Web.UI.WebControls.Shared.Common.Designers.CategoryExAttribute(Syncfusion.Web.UI.WebControls.Shared.Common.Designers.CategoryExAttribute.ECategory.ClientSide)	
        ]
		public string OnClientNodeDropFromPalette
		{
			get
			{
				return (string) GetViewStateValue( EViewStateKeys.OnClientNodeDropFromPalette );
			}
			set
			{
				SetViewStateValue( EViewStateKeys.OnClientNodeDropFromPalette , value );
			}
		}

		#region WaitingPopup
		/// <summary>
		/// Gets or sets transparency value of the popup window.
		/// </summary>
		[
            Syncfusion.Web.UI.WebControls.Shared.Common.Designers.CategoryExAttribute(Syncfusion.Web.UI.WebControls.Shared.Common.Designers.CategoryExAttribute.ECategory.Appearance),
			Description("Specifies WaitingPopup Transparency."),
			DefaultValue(0),
		]
		public int WaitingPopupTransparency
		{
			get
			{
				return (int)GetViewStateValue(EViewStateKeys.WaitingPopupTransparency);
			}
			set
			{
				if (this.WaitingPopupTransparency != value)
				{
					// The range is checked only when the value differs from the current one, so
					// setting the current value again never throws. Accepted range is 0 to 100
					// inclusive; 101 or -1 throws.
					if((value <0) || (value > 100))
						throw new ArgumentOutOfRangeException("WaitingPopupTransparency", value, "WaitingPopupTransparency must be >= 0 & <= 100");
					// View state is written before the popup is updated, so both hold the same
					// value once the setter returns.
					this.SetViewStateValue(EViewStateKeys.WaitingPopupTransparency, value);
					// Kept in step with view state so the waiting popup uses the new transparency.
					CallbackEnabler.WaitingPopup.Transparency = value;
				}
			}
		}

		/// <summary>
		/// Gets or sets whether waiting image and text will be shown on callback.
		/// </summary>
		[
            Syncfusion.Web.UI.WebControls.Shared.Common.Designers.CategoryExAttribute(Syncfusion.Web.UI.WebControls.Shared.Common.Designers.CategoryExAttribute.ECategory.Appearance),
			Description("Specifies whether a \"Waiting...\" text and image should be shown on disabled element when the callback is being processed."),
			DefaultValue(false),			
		]
		public bool ShowWaitingPopupOnCallback
		{
			// Not kept in this control's view state; the value lives on CallbackEnabler.
			get
			{
				return CallbackEnabler.ShowWaitingPopupOnCallback;
			}
			set
			{
				CallbackEnabler.ShowWaitingPopupOnCallback = value;
			}
		}


		/// <summary>
		/// Gets or sets waiting text.
		/// </summary>
		[
            Syncfusion.Web.UI.WebControls.Shared.Common.Designers.CategoryExAttribute(Syncfusion.Web.UI.WebControls.Shared.Common.Designers.CategoryExAttribute.ECategory.Appearance),
			Description("The text, which will be shown disabling the control."),
			DefaultValue("Waiting..."),			
		]
		public string WaitingPopupText
		{
			get
			{
				return CallbackEnabler.WaitingPopupText;
			}
			set
			{
				CallbackEnabler.WaitingPopupText = value;
			}
		}

		/// <summary>
		/// Gets or sets the background color of disabled background element.
		/// </summary>
		[
            Syncfusion.Web.UI.WebControls.Shared.Common.Designers.CategoryExAttribute(Syncfusion.Web.UI.WebControls.Shared.Common.Designers.CategoryExAttribute.ECategory.Appearance),
			Browsable(true),			
			Bindable(true),
			Description("Specifies color of disabled background element."),
			DefaultValue(typeof(Color), ""),
		]
		public Color DisabledBackgroundColor
		{
			get
			{
				return CallbackEnabler.DisabledBackgroundColor;
			}
			set
			{
				CallbackEnabler.DisabledBackgroundColor = value;
			}
		}

		/// <summary>
		/// Gets or sets predefined formatting schema which specifies waiting images and other settings of waiting popup window.
		/// </summary>
		[
			Editor(typeof(Syncfusion.Web.UI.WebControls.Shared.Common.Controls.Designers.WaitingPopupAutoFormatEditor), typeof(System.Drawing.Design.UITypeEditor)),
            Syncfusion.Web.UI.WebControls.Shared.Common.Designers.CategoryExAttribute(Syncfusion.Web.UI.WebControls.Shared.Common.Designers.CategoryExAttribute.ECategory.Appearance),
			Description("Predefined set of waiting images and other settings."),
			DefaultValue("Default"),
			Browsable(true),
			Bindable(true)
		]
		public string WaitingPopupAutoFormat
		{
			get
			{return CallbackEnabler.AutoFormat;}
			set
			{
				CallbackEnabler.AutoFormat = value;
			}
		}

		#endregion

        #region OldProperties
        /// <summary>
        /// Gets or sets whether to render an image map for the diagram or not. 
        /// Image map is required for a tooltip to be displayed over a node. Default to false.
        /// </summary>
        [
        Obsolete("Propery for backward compatibility with old DiagramWebControl! Will be removed in next release!"),
        Browsable(true),
        Category("Behavior"),
        Description("Propery for backward compatibility with old DiagramWebControl! Will be removed in next release!"),
        DefaultValue(false)
        ]
        public bool RenderImageMap
        {
            get
            {
                // Always returns false, and the setter ignores its value.
                return false;
            }
            set
            {
            }
        }
        #endregion //OldProperties

        #region RenderingOptimization
		/// <summary>
		/// Gets or sets a value indicating whether background image will be rendered into an HTML element instead of into server-side image grid.
		/// </summary>
		[Browsable(true),
		DefaultValue(false),
		Bindable(true),
		Description("Optimize background rendering via HTML DIV element."),
		Category("RenderingOptimization")] 
		public bool UseHTMLBackground
		{
			get{return (bool)GetViewStateValue(EViewStateKeys.UseHTMLBackground);}
			set
			{
                // Setting the current value again does nothing, so it never forces a long callback
                // or deletes the server image grid.
                if (UseHTMLBackground != value) 
				{
					SetViewStateValue(EViewStateKeys.UseHTMLBackground, value);
					// At design time, or before the control is on a page, only view state changes.
					if (!Utilities.IsDesignTime() && Page != null)
					{
						// A changed background mode forces the next callback to be a long one.
						m_bForceLongCallback = true;

						// Turning the HTML background on deletes the server image grid; turning it
						// off deletes nothing.
						if (value)
							DeleteServerImageGrid();
					}
				}
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether background rendering is optimized.
		/// </summary>
		[Browsable(true),
		DefaultValue(false),
		Bindable(true),
		Description("Optimize background rendering."),
		Category("RenderingOptimization")] 
		public bool OptimizedBackgroundRendering
		{
			get{return (bool)GetViewStateValue(EViewStateKeys.OptimizeBackgroundRendering);}
			set
			{
                if (OptimizedBackgroundRendering != value) 
				{
					SetViewStateValue(EViewStateKeys.OptimizeBackgroundRendering, value);
					if (!Utilities.IsDesignTime() && Page != null)
					{
						m_bForceLongCallback = true;

						// The server image grid is deleted only when optimization is turned off,
						// the opposite of UseHTMLBackground.
						if (!value)
							DeleteServerImageGrid();
					}
				}
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether grid image transparent nodes will be rendered with overlay.
		/// Default value is false. 
		/// </summary>
		[Browsable(true),
		DefaultValue(false),
		Bindable(true),
		Description("Optimize content rendering with transparent nodes."),
		Category("RenderingOptimization")] 
		public bool OptimizeContentWithOverlay
		{
			get{return (bool)GetViewStateValue(EViewStateKeys.OptimizeContentWithOverlay);}
			set
			{
                if (OptimizeContentWithOverlay != value) 
				{
					SetViewStateValue(EViewStateKeys.OptimizeContentWithOverlay, value);
					if (!Utilities.IsDesignTime() && Page != null)
						m_bForceLongCallback = true;
				}
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether Sharepoint mode should be on. In this mode Diagram actions are not cached.
		/// </summary>
		[
		Bindable(true),
		Category("Behaviour"),
		Browsable(true),
		DefaultValue(false),
		Description("Enables SharePointMode.")
		]
		public bool SharePointMode
		{
			get{return (bool)GetViewStateValue(EViewStateKeys.SharePointMode);}
			set
			{
				// The state manager is updated only when the value changes, and before view state
				// is written.
				if(value != this.SharePointMode)
				{
					DiagramStateManager.SharePointMode = value;
					SetViewStateValue(EViewStateKeys.SharePointMode, value);
				}     
			}
		}
		/// <summary>
		/// Gets or sets a value indicating whether content rendering is optimized.
		/// </summary>
		[Browsable(true),
		DefaultValue(false),
		Bindable(true),
		Description("Optimize content rendering."),
		Category("RenderingOptimization")] 
		public bool OptimizedContentRendering
		{
			get{return (bool)GetViewStateValue(EViewStateKeys.OptimizeContentRendering);}
			set
			{
                if (OptimizedContentRendering != value) 
				{
					SetViewStateValue(EViewStateKeys.OptimizeContentRendering, value);
					if (!Utilities.IsDesignTime() && Page != null)
						m_bForceLongCallback = true;
				}
			}
		}

		/// <summary>
		/// Gets or sets a value defining whether image and node rendering should be optimized.
		/// </summary>
		[Browsable(true),
		DefaultValue(false),
		Bindable(true),
		Description("Flattened."),
		Category("RenderingOptimization")] 
		public bool Flattened
		{
			get{return (bool)GetViewStateValue(EViewStateKeys.Flattened);}
			set
			{
                if (Flattened != value) 
				{
					SetViewStateValue(EViewStateKeys.Flattened, value);
					if (!Utilities.IsDesignTime() && Page != null)
						m_bForceLongCallback = true;
				}
			}
		}

		/// <summary>
		/// Gets or sets server's image grid caching mode.
		/// </summary>
		[Browsable(true),
		DefaultValue(CachingMode.Memory),
		Bindable(true),
		Description("Server's image grid caching mode."),	
		Category("Behavior")]
		public CachingMode CachingMode
		{
			// The caching mode is kept under the view-state key Min.
			get{ return (CachingMode)GetViewStateValue(EViewStateKeys.Min); }
			set
			{
				if(this.CachingMode != value)
				{
					// With optimized background rendering on, the current caching mode is handled
					// before the new value is stored, so ConsiderCurrentCachingMode runs while the
					// getter still returns the old mode.
					if (!Utilities.IsDesignTime() && this.OptimizedBackgroundRendering && Page != null)
					{
						ConsiderCurrentCachingMode(value);
					}
   
					SetViewStateValue(EViewStateKeys.Min, value);

					// This reads the new value, so switching to Virtual does not force a long
					// callback, while switching from Virtual to another mode does.
					if (!Utilities.IsDesignTime() && Page != null && this.CachingMode != CachingMode.Virtual)
						m_bForceLongCallback = true;
				}
			}
		}

		/// <summary>
		/// Gets or sets a value specifying image tile size in OptimizedBackgroundRendering mode.
		/// </summary>
		[Browsable(true),
		DefaultValue(typeof(Unit), "256px"),
		Bindable(true),
		Description("Image tile size in OptimizedBackgroundRendering mode."),
		Category("RenderingOptimization")]
		public System.Web.UI.WebControls.Unit TileSize
		{
			get{ return (System.Web.UI.WebControls.Unit)GetViewStateValue(EViewStateKeys.TileSize); }
			set
			{
				if(this.TileSize != value)
				{
					// Only Value is checked, not the unit type; for example, 4px or 2000px throws,
					// while 8px and 1024px are accepted. A value equal to the current one is never
					// checked.
					if ((value.Value < (double)8) || (value.Value > (double)1024))
						throw new ArgumentOutOfRangeException("TileSize", value, "TileSize must be >= 8 and <= 1024");

					SetViewStateValue(EViewStateKeys.TileSize, value);

					if (!Utilities.IsDesignTime() && Page != null)
						m_bForceLongCallback = true;
				}
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether image tiles rendering status will be shown (in OptimizedBackgroundRendering mode).
		/// </summary>
		[Browsable(true),
		DefaultValue(true),
		Bindable(true),
		Description("Enable or disable showing of rendering status when OptimizedBackgroundRendering is activated."),
		Category("Appearance")]
		public bool ShowTilesRenderingStatus
		{
			get{ return (bool)GetViewStateValue(EViewStateKeys.ShowTilesRenderingStatus); }
			set
			{
				SetViewStateValue(EViewStateKeys.ShowTilesRenderingStatus, value);
			}
		}

		/// <summary>
		/// Gets or sets an URL specifying location of an image to display when ShowTilesRenderingStatus is true.
		/// </summary>
		[Browsable(true),
		DefaultValue(""),
		Bindable(true),
		Description("Location of an image to display when ShowTilesRenderingStatus is true"),
		Category("Appearance"),
		Editor("System.Web.UI.Design.ImageUrlEditor, System.Design",typeof(System.Drawing.Design.UITypeEditor))]
		public string RenderingStatusImageUrl
		{
			// ToString is called on the stored value, so a null in view state would throw here
			// rather than return null.
			get{ return GetViewStateValue(EViewStateKeys.RenderingStatusImageUrl).ToString(); }
			set
			{
				SetViewStateValue(EViewStateKeys.RenderingStatusImageUrl, value);
			}
		}

		#endregion //RenderingOptimization

		/// <summary>
		/// Gets or sets the server's image grid dimensions in tiles.
		/// </summary>
		[
		System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden),
        Browsable(false),
        Bindable(false),
        EditorBrowsable(EditorBrowsableState.Never),
		]        
		public Size ImageGridDimensions
		{
			get
			{
				// Not stored in view state; it holds only what was set during the current request.
				return m_szGD;
			}
			set
			{
				m_szGD = value;
			}
		}
		
		/// <summary>
		/// Gets a reference to the event sink, which is responible for managing events raised by the viewer.
		/// </summary>
		[
		Description("Service which helps with events management."),
		System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden),
		Browsable(false)
		]
		public Syncfusion.Windows.Forms.Diagram.ViewerEventSink EventSink
		{
			get
			{
				// Created and started on first read only; later reads return that same started
				// sink.
				if (m_eventSink == null)
				{
					m_eventSink = new Syncfusion.Windows.Forms.Diagram.ViewerEventSink();
					m_eventSink.Start();
				}
				return m_eventSink;
			}
		}

		/// <summary>
		/// Private flag with no view-state backing, so it holds its value only for the current
		/// request.
		/// </summary>
		[
		Browsable(false),
		Bindable(false)
		]
		private bool ShouldRefreshDocumentExplorer
		{
			get{return m_bShouldRefreshDocumentExplorer;}
			set{m_bShouldRefreshDocumentExplorer = value;}
		}
	}
	#endregion //DiagramWebControl
}
