/*
 * Renders a diagram web control and keeps a server-side tile cache of its background image. Model
 * and view events lead to UpdateSizeToContent, which shifts the nodes and resizes the document to
 * fit them. m_bInitializing and m_bSizeToContentUpdating stop that work during initialization and
 * re-entry. UpdateImageGrid deletes the old tiles, then redraws the background and cuts it into
 * tiles keyed by DocumentID, kept in session memory, in shared SharePoint state or in temp files.
 * ImageGridDimensions, set while cutting, tells later deletes how many files exist. Rendering
 * pairs BeginRendering with EndRendering on one renderer that is dropped afterward.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Drawing;
using System.Security.Permissions;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI;
using System.Web.SessionState;
using System.Runtime.InteropServices;  
using System.Collections;
using System.Collections.Specialized;
using System.Configuration;
using System.IO;
using System.Reflection;


using Syncfusion.Windows.Forms.Diagram;
using Syncfusion.Web.UI.WebControls.Shared;

namespace Syncfusion.Web.UI.WebControls.Diagram
{
	#region CLASS: DiagramWebControl Class ////////////////////////////////////////////////////

	public partial class DiagramWebControl : CallbackWebControl,
		IWaitingPopupAutoFormat,
		IServiceReferenceProvider,
		System.ComponentModel.ISupportInitialize,
		IPostBackEventHandler
	{
		#region Default values

		/// <summary>
		/// Defaults ordered to match EViewStateKeys: the array has 52 entries, the value of Max,
		/// and each sits at the ordinal of its key. For example, 500 is at DbClickTimeOutDelay (5),
		/// "_blank" at UrlTarget (20), the eighteen empty strings at OnClientNodeDrop through
		/// OnClientDiagramZoom (22 to 39) and "ImgRequest.ashx" at HTTPHandlerName (47). A new key
		/// keeps this alignment only if its default is inserted at the same position.
		/// </summary>
		private static readonly object[] c_aoDefautValues = new object[]
		{
			CachingMode.Memory,
			"/Syncfusion_5_0_0_0/Resources/DiagramWeb/Scripts",
			"/Syncfusion_5_0_0_0/Resources/DiagramWeb/Images",
			"",
			"",
			500,
			true,
			true,
			true,
			false,
			default(Syncfusion.Web.UI.WebControls.Shared.DragDropManager.DraggingStyleType),
			default(Syncfusion.Web.UI.WebControls.Shared.DragDropManager.DraggingStyleType),
			DiagramDraggingModeType.FreeStyle,
			ItemsSelectMode.Containing,
			false,
			true,
			true,
			true,
			false,
			false,
			"_blank",
			0,
			"", "", "", "", "", "", "", "", "",
			"", "", "", "", "", "", "", "", "",
			null,
			false,
			false,
			false,
			DiagramDefaults.TileSize,
			true,
			"",
			"ImgRequest.ashx",
			false,
			false,
			false,
			""
		};
		#endregion // Default values

		#region enum EViewStateKeys

		protected enum EViewStateKeys
		{
			/// <summary>
			/// Min and Cache both equal 0, so the range starts at the first key; Max comes after
			/// the last key and equals the number of keys (52).
			/// </summary>
			Min = 0,
			Cache = 0,
			ScriptFilesPath,
			ImageFilesPath,
			DiagramPath,
			CurrentDocumentAbsolutePath,
			DbClickTimeOutDelay,
			ScrollBars,
			EnableNodeTooltip,
			EnableSelectionRectangle,
			EnablePanning,
			DraggingStyle,
			ResizingStyle,
			DraggingMode,
			SelectMode,
            BoundaryConstraintsEnabled,
			EnableDragDrop,
			EnableNodeSelection,
			EnableNodeResize,
			Flattened,
			SendAllLinksToBack,
			UrlTarget,
			WaitingPopupTransparency,
			OnClientNodeDrop,
			OnClientNodeClick,
			OnClientNodeDoubleClick,
			OnClientNodeChangeText,
			OnClientNodeMouseDown,
			OnClientNodeMouseUp,
			OnClientNodeMouseOver,
			OnClientNodeMouseOut,
			OnClientNodeMouseMove,
			OnClientNodeDropFromPalette,
			OnClientCanvaClick,
			OnClientCanvaMouseDown,
			OnClientCanvaMouseUp,
			OnClientCanvaMouseOver,
			OnClientCanvaMouseOut,
			OnClientCanvaMouseMove,
			OnClientCanvaScroll,
			OnClientDiagramZoom,
			LayoutManager,
			UseHTMLBackground,
			OptimizeBackgroundRendering,
			OptimizeContentRendering,
			TileSize,
			ShowTilesRenderingStatus,
			RenderingStatusImageUrl,
			HTTPHandlerName,
			OptimizeContentWithOverlay,
			AbsoluteHandlerPath,
			SharePointMode,
			OnClientDiagramLoad,
			Max
		}
		#endregion // enum EViewStateKeys

		#region Properties

		/// <summary>
		/// Copies DocumentID from the posted form field named UniqueID plus
		/// "_DocumentIdHiddenField". With no HTTP context, or when that field was not posted,
		/// DocumentID keeps its current value.
		/// </summary>
		private void ReadPostBackHiddenData()
		{
			if (this.Context != null)
			{
				System.Collections.Specialized.NameValueCollection collPostedData = this.Context.Request.Form;
				if (collPostedData[this.UniqueID + "_DocumentIdHiddenField"] != null)
				{
					DocumentID = collPostedData[this.UniqueID + "_DocumentIdHiddenField"].ToString();
				}
			}
		}
		#endregion // Properties	


		#region Methods
		#region CreateView
		/// <summary>
		/// Factory for the view; subclasses can override it to supply a derived View.
		/// </summary>
		protected virtual Syncfusion.Windows.Forms.Diagram.View CreateView()
		{
			return new Syncfusion.Windows.Forms.Diagram.View();
		}
		#endregion

		#region CreateModel

		/// <summary>
		/// Stops the new model's HistoryManager before returning it, so the model is handed out
		/// with history recording stopped.
		/// </summary>
		protected virtual Syncfusion.Windows.Forms.Diagram.Model CreateModel()
		{
			Syncfusion.Windows.Forms.Diagram.Model model = new Syncfusion.Windows.Forms.Diagram.Model();
			model.HistoryManager.Stop();
			return model;
		}
		#endregion

		#region GetService
		/// <summary>
		/// Maps a requested type to this control's Model, View or EventSink, the last for both
		/// EventSink and ViewerEventSink; any other type yields null. The checks compare exact
		/// types, so a subclass of these types is not matched.
		/// </summary>
		protected virtual object GetService(Type service)
		{
			object serviceObject = null;

			if (service == typeof(Syncfusion.Windows.Forms.Diagram.Model))
			{
				serviceObject = this.Model;
			}

			if (service == typeof(Syncfusion.Windows.Forms.Diagram.View))
			{
				serviceObject = this.View;
			}

			if ( (service == typeof(Syncfusion.Windows.Forms.Diagram.EventSink)) || 
				(service == typeof(Syncfusion.Windows.Forms.Diagram.ViewerEventSink)) )
			{
				serviceObject = this.EventSink;
			}
			
			return serviceObject;
		}
		#endregion		

		#region RENDERING

        #region EnsureAssociatedRenderer

        /// <summary>
        /// Creates a fresh DiagramRenderer when bForce is set or none is held; otherwise the
        /// current one is reused, which is how BeginRendering and EndRendering share one renderer.
        /// </summary>
        private void EnsureAssociatedRenderer(bool bForce)
		{
			if (bForce || m_rbRenderer == null)
			{
                m_rbRenderer = this.GetAssociatedRenderer();
			}
		}
		#endregion // EnsureAssociatedRenderer

		#region GetAssociatedRenderer
		private DiagramRenderer GetAssociatedRenderer()
		{
			return new DiagramRenderer(this);
		}
		#endregion // GetAssociatedRenderer

		#region BeginRendering

		/// <summary>
		/// First half of a render pass: runs PreRender on the held renderer's pre-rendering
		/// context. EndRendering must follow on the same renderer, because it discards the renderer
		/// afterward.
		/// </summary>
		private void BeginRendering()
		{
			EnsureAssociatedRenderer(false);
            Syncfusion.Web.UI.WebControls.Shared.Common.PreRenderingContext rdcPreRenderingContext = m_rbRenderer.PreRenderingContext;

			m_rbRenderer.PreRender(rdcPreRenderingContext);
		}
		#endregion // BeginRendering

		#region EndRendering

		/// <summary>
		/// Writes the control through the renderer into htwOutput, then clears m_rbRenderer so the
		/// next BeginRendering builds a new renderer. Called without a preceding BeginRendering, it
		/// renders with a new renderer that never ran PreRender.
		/// </summary>
		private void EndRendering(HtmlTextWriter htwOutput)
		{
			EnsureAssociatedRenderer(false);
			Shared.Common.RenderingContext rdcRenderingContext = m_rbRenderer.RenderingContext;
			rdcRenderingContext.Output = htwOutput;
			m_rbRenderer.Render(rdcRenderingContext);
			m_rbRenderer = null; //not reusable renderer
		}
		#endregion // EndRendering

		#endregion

		#region CallFunctionFromController

		/// <summary>
		/// Looks up a public instance method by name on DiagramController with reflection and
		/// invokes it with no arguments; a name that matches nothing is ignored. Only parameterless
		/// methods can be called this way, and an overloaded name makes GetMethod throw
		/// AmbiguousMatchException.
		/// </summary>
		private void CallFunctionFromController(string sFunctionName)
		{
			MethodInfo miMethod = this.DiagramController.GetType().GetMethod(sFunctionName, BindingFlags.Public | BindingFlags.Instance);
			if (miMethod != null)
			{
				miMethod.Invoke(this.DiagramController, null);
			}
		}
		#endregion // CallFunctionFromController

		#region SHAREPOINT

		/// <summary>
		/// This method removes the argument list from the passed in event handler string
		/// Example: "AreaClicked(Shape)" to "AreaClicked"
		/// </summary>
		private string CutHandlerName(string eventHandler)
		{ 
			string handlerName = string.Empty;
			// The string must contain '('; without it IndexOf returns -1 and Remove throws
			// ArgumentOutOfRangeException.
			int index = eventHandler.IndexOf("(");
			handlerName = eventHandler.Remove(index);
					
			return handlerName;
		}

		/// <summary>
		/// Turns postback descriptors into client handler names: AREA element events set the node
		/// handlers, and DIV or untyped events set the canvas handlers. Each name is the handler
		/// without its argument list, followed by c_sPostbackDescriptorPrefix; an onclick
		/// "AreaClicked(Shape)" puts "AreaClicked" plus that suffix into OnClientNodeClick.
		/// Attributes not listed are ignored, and a later descriptor for the same attribute
		/// overwrites an earlier one.
		/// </summary>
		private void SetClientEventsFromPostbackDescriptors()
		{
			if (this.PostbackEventDescriptors.Count > 0)
			{
				IPostbackEventDescriptor postbackDescriptor;
				foreach( string descriptorKey in PostbackEventDescriptors.Keys )
				{
					postbackDescriptor = (IPostbackEventDescriptor) PostbackEventDescriptors[descriptorKey];
					if ( postbackDescriptor.EventType == PostbackEventType.AREAElementEvent )
					{
						switch (postbackDescriptor.EventAttribute)
						{
							case "onclick":
								OnClientNodeClick = CutHandlerName(postbackDescriptor.EventHandler) + c_sPostbackDescriptorPrefix;
								break;
							case "ondbclick":
								OnClientNodeDoubleClick = CutHandlerName(postbackDescriptor.EventHandler) + c_sPostbackDescriptorPrefix;
								break;
							case "onmousedown":
								OnClientNodeMouseDown = CutHandlerName(postbackDescriptor.EventHandler) + c_sPostbackDescriptorPrefix;
								break;
							case "onmouseup":
								OnClientNodeMouseUp = CutHandlerName(postbackDescriptor.EventHandler) + c_sPostbackDescriptorPrefix;
								break;
							case "onmouseover":
								OnClientNodeMouseOver = CutHandlerName(postbackDescriptor.EventHandler) + c_sPostbackDescriptorPrefix;
								break;
							case "onmouseout":
								OnClientNodeMouseOut = CutHandlerName(postbackDescriptor.EventHandler) + c_sPostbackDescriptorPrefix;
								break;
							case "onmousemove":
								OnClientNodeMouseMove = CutHandlerName(postbackDescriptor.EventHandler) + c_sPostbackDescriptorPrefix;
								break;
						}
					}

					if ( postbackDescriptor.EventType == PostbackEventType.DIVElementEvent || postbackDescriptor.EventType == PostbackEventType.None)
					{
						// The canvas switch has no double-click case, so a double-click descriptor
						// on a DIV changes nothing.
						switch (postbackDescriptor.EventAttribute)
						{
							case "onclick":
								OnClientCanvaClick = CutHandlerName(postbackDescriptor.EventHandler) + c_sPostbackDescriptorPrefix;
								break;
							case "onmousedown":
								OnClientCanvaMouseDown = CutHandlerName(postbackDescriptor.EventHandler) + c_sPostbackDescriptorPrefix;
								break;
							case "onmouseup":
								OnClientCanvaMouseUp = CutHandlerName(postbackDescriptor.EventHandler) + c_sPostbackDescriptorPrefix;
								break;
							case "onmouseover":
								OnClientCanvaMouseOver = CutHandlerName(postbackDescriptor.EventHandler) + c_sPostbackDescriptorPrefix;
								break;
							case "onmouseout":
								OnClientCanvaMouseOut = CutHandlerName(postbackDescriptor.EventHandler) + c_sPostbackDescriptorPrefix;
								break;
							case "onmousemove":
								OnClientCanvaMouseMove = CutHandlerName(postbackDescriptor.EventHandler) + c_sPostbackDescriptorPrefix;
								break;
						}
					}
				}
			}
		}

		/// <summary>
		/// OnPostbackDescriptors runs first, so descriptors it adds are present when the client
		/// handler properties are filled in.
		/// </summary>
		protected virtual void AddPostbackDescriptors()
		{
			this.OnPostbackDescriptors();
			SetClientEventsFromPostbackDescriptors();
		}

		#region ImageGridCellUpdatingEvent

		/// <summary>
		/// Fires the ImageGridCellUpdating event.
		/// </summary>
		private void RaiseImageGridCellUpdatingEvent(ImageGridCellUpdatingEventArgs evtArgs)
		{
			// Invokes subscribers only when at least one is attached; with none, the arguments are
			// dropped.
			if (m_imageGridCellUpdatingHandler != null)
				m_imageGridCellUpdatingHandler(this, evtArgs);
		}
		#endregion //ImageGridCellUpdateEvent

		#region RaisePostbackDescriptorsEvent

		/// <summary>
		/// Raises the PostbackDescriptors event.
		/// </summary>
		private void RaisePostbackDescriptorsEvent()
		{
			// A new empty EventArgs is sent each time; nothing happens when no handler is
			// attached.
			if (m_postbackDescriptorsHandler != null)
				m_postbackDescriptorsHandler(this, new System.EventArgs());			
		}
		#endregion RaisePostbackDescriptorsEvent
		#endregion SHAREPOINT

		#region PRIVATE

		#region Event handlers
		#region HistoryManager events

		/// <summary>
		/// Redo, finished history records, link synchronization and bridge generation are each
		/// followed by a re-fit through UpdateSizeToContent, whose own flag keeps it from
		/// re-entering itself while it moves nodes.
		/// </summary>
		[EventHandlerPriorityAttribute(true)]
		private void HistoryManager_RedoCommandCompleted(object sender, System.EventArgs e)
		{
			UpdateSizeToContent();
		}

		[EventHandlerPriorityAttribute(true)]
		private void HistoryManager_RecordComplete(object sender, System.EventArgs e)
		{
			UpdateSizeToContent();
		}
		#endregion

		#region LinkManager events

		[EventHandlerPriorityAttribute(true)]
		private void LinkManager_SynhronizeCompleted(object sender, System.EventArgs e)
		{
			UpdateSizeToContent();
		}
		#endregion

		#region IBridgeManager events
		[EventHandlerPriorityAttribute(true)]
		private void BridgeManager_BridgeGenerationCompleted(object sender, System.EventArgs e)
		{
			UpdateSizeToContent();
		}

		#endregion

		#region EventSink.PropertyChanged handler

		[EventHandlerPriorityAttribute(true)]
		private void EventSink_PropertyChanged(Syncfusion.Windows.Forms.Diagram.PropertyChangedEventArgs evtArgs)
		{
			// Only model-level changes to SizeToContent or MinimumSize trigger a re-fit; property
			// changes on other nodes are ignored here.
			if(evtArgs.NodeAffected is Model)
			{
                if (evtArgs.PropertyName == DPN.SizeToContent || evtArgs.PropertyName == DPN.MinimumSize)
				{
					UpdateSizeToContent();
				}
			}
		}
		#endregion // EventSink.PropertyChanged handler

		#region EventSink.SizeChanged handler

		[EventHandlerPriorityAttribute(true)]
		private void EventSink_SizeChanged(SizeChangedEventArgs evtArgs)
		{
		}
		#endregion

		#region EventSink.LabelsChanged handler

		[EventHandlerPriorityAttribute(true)]
		private void EventSink_LabelsChanged(CollectionExEventArgs evtArgs)
		{
            
			// The owner must be a Node: null throws ArgumentNullException, and any other type
			// fails the cast below.
			if(evtArgs.Owner == null)
			{
				throw new ArgumentNullException("evtArgs.Owner");
			}

			Node modifiedNode = (Node)evtArgs.Owner;
            // Binds an UpdateCallback to the node's UpdateRefreshRect method by name and calls it
            // at once; if no method with that name and a matching signature exists, CreateDelegate
            // throws.
            UpdateCallback callback = (UpdateCallback)Delegate.CreateDelegate(typeof(UpdateCallback), modifiedNode, "UpdateRefreshRect");
			callback();
		}
		#endregion // EventSink.LabelsChanged handler

		#region EventSink.MagnificationChanged handler

		[EventHandlerPriorityAttribute(true)]
		private void EventSink_MagnificationChanged(ViewMagnificationEventArgs evtArgs)
		{
		}
		#endregion // EventSink.MagnificationChanged handler

		#region EventSink.NodeCollectionChanged handler

		[EventHandlerPriorityAttribute(true)]
		private void EventSink_NodeCollectionChanged(CollectionExEventArgs evtArgs)
		{
			// For a collection owned by the View, raises NodeSelected for each added node and
			// NodeDeselected for each node reported as removed or cleared.
			if(evtArgs.Owner is Syncfusion.Windows.Forms.Diagram.View)
			{
				if(evtArgs.ChangeType == CollectionExChangeType.ItemAdded)
				{
					foreach(Node node in evtArgs.Elements)
					{
						EventSink.RaiseNodeSelected( new NodeSelectedEventArgs( node ) );
					}
				}
				else if(evtArgs.ChangeType == CollectionExChangeType.ItemRemoved || evtArgs.ChangeType == CollectionExChangeType.CollectionCleared)
				{
					foreach(Node node in evtArgs.Elements)
					{
						EventSink.RaiseNodeDeselected( new NodeSelectedEventArgs( node ) );
					}
				}
			}

			// After a change in a collection owned by a node, selected nodes that are no longer in
			// Model.Nodes are pruned from the selection.
			if(evtArgs.Owner is INode)
			{
				if(View.SelectionList.Count > 0)
				{
					// Nodes to drop are gathered first and removed after the loop, so the
					// selection list is not changed while it is being enumerated; 4 is only the
					// initial capacity.
					ArrayList lstNodeForDelete = new ArrayList(4);
					foreach(Node node in View.SelectionList)
					{
						if(!Model.Nodes.Contains(node))
						{
							lstNodeForDelete.Add(node);
					}
				}

					for(int i=0;i <lstNodeForDelete.Count; i++)
					{
						View.SelectionList.Remove(lstNodeForDelete[i] as Node);
					}
					lstNodeForDelete = null;
				}
			}
		}
		#endregion // EventSink.NodeCollectionChanged handler

		#endregion // Event handlers

		#region UpdateSizeToContent
		/// <summary>
		/// Re-fits the document to its nodes when Model.SizeToContent is on; it does nothing during
		/// ISupportInitialize, while already running, or without a model. rectTotal starts as the
		/// zero-size point at m_szOriginOffset and grows to the union of all node bounds, so the
		/// offset point always lies inside it.
		/// </summary>
		private void UpdateSizeToContent()
		{
			Syncfusion.Windows.Forms.Diagram.Model model = this.Model;
			if (m_bInitializing || m_bSizeToContentUpdating || model == null || !model.SizeToContent) return;

			NodeCollection nodeEffectedCollection = model.Nodes;
			RectangleF rectTotal = new RectangleF(this.m_szOriginOffset.ToPointF(), SizeF.Empty);
			RectangleF rectDocSize = new RectangleF(this.View.Origin, model.DocumentSize.GetSize(model.MeasurementUnits));

			foreach (Node node in nodeEffectedCollection)
			{
				RectangleF rectNode = ((IUnitIndependent)node).GetBoundingRectangle(model.MeasurementUnits, false);
				rectTotal = RectangleF.Union(rectTotal, rectNode);
			}



			// Example: with offset (0,0) and nodes spanning (-30,-10) to (50,40), rectTotal is
			// (-30,-10,80,50). The nodes move by (30,10), the offset becomes (30,10), the width
			// becomes the larger of 80 and MinimumSize.Width + 30, and the view origin also shifts
			// by (30,10). When content starts at (0,0) and matches the document size, nothing
			// changes.
			if (!rectTotal.Location.IsEmpty || (rectTotal.Size != rectDocSize.Size))
			{
				// The flag is set and history is paused while nodes move and the document size
				// changes; both are restored in reverse order at the end, so handlers fired by
				// these changes return early from this method.
				this.m_bSizeToContentUpdating = true;
				model.HistoryManager.Pause();
				TranslateNodes(nodeEffectedCollection, -rectTotal.X, -rectTotal.Y);
				m_szOriginOffset.Width  -= rectTotal.X;
				m_szOriginOffset.Height -= rectTotal.Y;

				SizeF sizeMinimumDocSize = model.MinimumSize;
				sizeMinimumDocSize.Width  = Math.Max(rectTotal.Width, sizeMinimumDocSize.Width + m_szOriginOffset.Width);
				sizeMinimumDocSize.Height = Math.Max(rectTotal.Height, sizeMinimumDocSize.Height + m_szOriginOffset.Height);

				PointF ptOrigin = new PointF(rectDocSize.X - rectTotal.X, rectDocSize.Y - rectTotal.Y);

				model.DocumentSize.SetSize(sizeMinimumDocSize.Width, sizeMinimumDocSize.Height, model.MeasurementUnits);
                View.Origin = ptOrigin;
				model.HistoryManager.Resume();
				this.m_bSizeToContentUpdating = false;
			}
		}

		/// <summary>
		/// Nodes other than Group are left unchanged.
		/// </summary>
		private void UpdateCompositeBounds(Node node)
		{
			Group group = node as Group;
			if (group != null) //because of protected status of Group::UpdateCompositeBounds(bool)
				group.UpdateCompositeBounds();
		}

		private void TranslateNodes(Syncfusion.Windows.Forms.Diagram.NodeCollection nodesToMove, float fX, float fY)
		{
			foreach(Node node in nodesToMove)
			{			
				node.Translate(fX,fY);
			}
		}
		#endregion UpdateSizeToContent

		#region QuiteBoundarySet
		
		/// <summary>
		/// Sets BoundaryConstraintsEnabled while the model's event sink and history manager are
		/// paused, then resumes them in reverse order. Nothing happens when there is no model.
		/// </summary>
		protected void QuiteBoundarySet(bool bBoundaryConstraintsEnabled)
		{
			if (this.Model != null)
			{
					Model.EventSink.Pause();
					Model.HistoryManager.Pause();
					Model.BoundaryConstraintsEnabled = bBoundaryConstraintsEnabled;
					Model.HistoryManager.Resume();
					Model.EventSink.Resume();

				}
		}
		#endregion // QuiteBoundarySet

		#region GetAbsolutePath
		/// <summary>
		/// Returns "" for "", and returns a rooted path unchanged; on Windows a path starting with
		/// a slash or backslash counts as rooted. Otherwise it joins the folder Server.MapPath
		/// gives for the empty path, a backslash and sPath without its first character. It then
		/// turns forward slashes into backslashes and finally doubles every backslash.
		/// </summary>
		private string GetAbsolutePath(string sPath)
		{ 
			string sAbsolutePath = String.Empty;

			if (sPath != String.Empty)
			{
				if (!Path.IsPathRooted(sPath))
				{
					sAbsolutePath = this.Page.Server.MapPath(String.Empty);
					sAbsolutePath += @"\";
					sPath = sPath.Remove(0,1);
					sAbsolutePath += sPath;
					sAbsolutePath = sAbsolutePath.Replace(@"/",@"\");
					sAbsolutePath = sAbsolutePath.Replace(@"\",@"\\");
				}
				else
					sAbsolutePath = sPath;
			}
			return sAbsolutePath;
		}
		#endregion // GetAbsolutePath

		#region GetApplicationFilePath
		/// <summary>
		/// Resolves a file path sent by the client, a relative one from the application folder. A
		/// path that leads outside the application folder is refused.
		/// </summary>
		private string GetApplicationFilePath(string sPath)
		{
			// The root is normalized to end in exactly one separator, so a sibling folder sharing
			// its name prefix, such as "app2" next to "app", fails the prefix test. GetFullPath
			// resolves ".." segments, and a rooted sPath replaces the root in Combine, so the
			// check sees both; "..\web.config" resolves above the root and throws. Case is ignored
			// only where the separator is a backslash.
			string sRoot = Path.GetFullPath(this.Page.Request.PhysicalApplicationPath).TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
			string sFullPath = Path.GetFullPath(Path.Combine(sRoot, sPath));
			if (!sFullPath.StartsWith(sRoot, Path.DirectorySeparatorChar == '\\' ? StringComparison.OrdinalIgnoreCase : StringComparison.Ordinal))
				throw new ArgumentException("The file is not inside the application folder.", "sPath");
			return sFullPath;
		}
		#endregion // GetApplicationFilePath
		#endregion // PRIVATE

		#endregion // Methods

		#region IServiceReferenceProvider spec & implementation

		/// <summary>
		/// Converts the runtime handle back to a Type and defers to GetService, returning null for
		/// unsupported types.
		/// </summary>
		public object ProvideServiceReference(RuntimeTypeHandle typeHandle)
		{
			Type type = Type.GetTypeFromHandle(typeHandle);

			return GetService(type);
		}

		#endregion

		#region ISupportInitialize Members

		/// <summary>
		/// While this flag is set, UpdateSizeToContent and UpdateImageGrid return at once.
		/// </summary>
		void ISupportInitialize.BeginInit()
		{
			m_bInitializing = true;
		}

		/// <summary>
		/// Clearing the flag and then re-fitting once applies any size change that was skipped
		/// during initialization.
		/// </summary>
		void ISupportInitialize.EndInit()
		{
			m_bInitializing = false;
			UpdateSizeToContent();
		}

		#endregion

		#region Optimized rendering

		#region UpdateImageGrid

		/// <summary>
		/// Runs only outside initialization, with OptimizedBackgroundRendering on and a caching
		/// mode other than Virtual. The old tiles are deleted first because DeleteDiskImageGrid
		/// counts files from ImageGridDimensions, which RecreateImageGrid overwrites.
		/// </summary>
		private void UpdateImageGrid()
		{
			if (this.m_bInitializing)
				return;
			if (this.OptimizedBackgroundRendering)
			{
				if (this.CachingMode != CachingMode.Virtual)
					{
					DeleteServerImageGrid();	
				RecreateImageGrid();
			}
		}
		}

		#endregion UpdateImageGrid

		#region RecreateImageGrid

		/// <summary>
		/// OptimizeContentWithOverlay forces a flattened background. The background is rendered at
		/// the view's current magnification and cut into tiles, then the full bitmap is disposed,
		/// since each tile is drawn into its own bitmap.
		/// </summary>
		private void RecreateImageGrid()
		{
			bool bFlattened = this.Flattened;
			if (this.OptimizeContentWithOverlay)
				bFlattened = true;

			Bitmap bBitmap = DiagramDocumentRenderer.GetBackgroundBitmap(this.View, this.View.Magnification, bFlattened, true, true);
			CutImage(bBitmap);
			if (bBitmap != null)
				bBitmap.Dispose();
		}
		#endregion RecreateImageGrid

		#region DeleteServerImageGrid

		/// <summary>
		/// Virtual mode keeps no tiles on the server, so only Memory and Disk have anything to
		/// remove.
		/// </summary>
		private void DeleteServerImageGrid()
		{
			switch (CachingMode)
			{
				case CachingMode.Memory:
					{
						DeleteMemoryImageGrid();
						break;
					}
				case CachingMode.Disk:
					{
						DeleteDiskImageGrid();
						break;
					}
				default:
					break;
			}
		}
		#endregion DeleteServerImageGrid

		#region DeleteDiskImageGrid
		
		/// <summary>
		/// The file count comes from the current ImageGridDimensions; a 4 by 3 grid checks indexes
		/// 0 to 11, and missing files are skipped.
		/// </summary>
		private void DeleteDiskImageGrid()
		{
			int nImageGridCellsCount = this.ImageGridDimensions.Height * this.ImageGridDimensions.Width;

			for (int i = 0; i < nImageGridCellsCount; i++)
			{
				string strPath = GetDiskImageGridCellPath(i);
				if (System.IO.File.Exists(strPath))
				{
					System.IO.File.Delete(strPath);
				}
			}		
		}
		#endregion DeleteDiskImageGrid

		#region GetDiskImageGridCellPath

		/// <summary>
		/// Builds the temp folder path, then DocumentID, "_", the cell index and c_sBMP_Extension;
		/// index 5 gives a name ending "_5" before the extension. The result must sit directly in
		/// the temp folder, so a DocumentID holding a separator, or one that resolves elsewhere,
		/// throws InvalidOperationException instead of yielding a path.
		/// </summary>
		private string GetDiskImageGridCellPath(int nCellIndex)
		{
			string sTempPath = System.IO.Path.GetFullPath(System.IO.Path.GetTempPath());
			if (!sTempPath.EndsWith(System.IO.Path.DirectorySeparatorChar.ToString()))
				sTempPath += System.IO.Path.DirectorySeparatorChar;

			string sCellPath = System.IO.Path.GetFullPath(sTempPath + this.DocumentID.ToString() + "_" + nCellIndex.ToString() + DiagramWebControl.c_sBMP_Extension);
			if (!sCellPath.StartsWith(sTempPath, StringComparison.OrdinalIgnoreCase)
				|| sCellPath.IndexOf(System.IO.Path.DirectorySeparatorChar, sTempPath.Length) >= 0
				|| sCellPath.IndexOf(System.IO.Path.AltDirectorySeparatorChar, sTempPath.Length) >= 0)
			{
				throw new InvalidOperationException("Invalid document identifier.");
			}
			return sCellPath;
		}
		#endregion GetDiskImageGridCellPath

		#region DeleteMemoryImageGrid

		private void DeleteMemoryImageGrid()
		{
			// Outside SharePoint mode, tiles live in session under "ImageGrid" plus DocumentID; in
			// SharePoint mode they live in DiagramStateManager.ImageGridCollection under
			// DocumentID.
			if(!this.SharePointMode)
				this.Page.Session["ImageGrid" + this.DocumentID ] = null;
			else
				DiagramStateManager.ImageGridCollection.Remove(this.DocumentID);
		}
		#endregion DeleteMemoryImageGrid

		#region SetMemoryImageGrid
		private void SetMemoryImageGrid(ArrayList lstImages)
		{
			// In SharePoint mode the list is added rather than assigned; on the UpdateImageGrid
			// path, the old entry is removed before RecreateImageGrid reaches this method.
			if(!this.SharePointMode)
				this.Page.Session["ImageGrid" + this.DocumentID ] = lstImages;
			else
				DiagramStateManager.ImageGridCollection.Add(this.DocumentID,lstImages);
		}
		#endregion SetMemoryImageGrid

		#region LoadMemoryImageGrid
		
		private ArrayList LoadMemoryImageGrid()
		{
			// Returns null from session when no grid was stored for this DocumentID;
			// ConsiderCurrentCachingMode checks for that.
			if(!this.SharePointMode)
				return (ArrayList)this.Page.Session["ImageGrid" + this.DocumentID ];
			else
				return DiagramStateManager.ImageGridCollection[this.DocumentID];
		}
		#endregion LoadMemoryImageGrid

		#region CutImage

		private void CutImage(Bitmap allBitmap)
		{
			ArrayList listOfBitmaps = new ArrayList();
			Size gridSize = Size.Empty;
			
			// TileSize.Value is a double, so the division is not truncated and Ceiling counts a
			// partial tile: a 1000 by 600 bitmap with 256-pixel tiles gives 4 columns and 3 rows.
			// The dimensions are stored before tiling, so later deletes know how many cells exist.
			gridSize.Width = (int)Math.Ceiling(allBitmap.Width / this.TileSize.Value);
			gridSize.Height = (int)Math.Ceiling(allBitmap.Height / this.TileSize.Value);
			this.ImageGridDimensions = gridSize;
			Point pOrigin = Point.Empty;
			Graphics gr = Graphics.FromImage(allBitmap);
			try
			{
				for (int j = 0; j < gridSize.Height; j++)
				{
					pOrigin.Y = (int)TileSize.Value * j;
					for (int i = 0; i < gridSize.Width; i++)
					{
						pOrigin.X = (int)TileSize.Value * i;
						
						Unit unTileSize = this.TileSize;
						// Every tile, edge tiles included, gets the full tile size and the
						// resolution of gr.
						Bitmap bmp = new Bitmap((int)unTileSize.Value, (int)unTileSize.Value, gr);

						Graphics gfx = Graphics.FromImage(bmp);
						try
						{
							gfx.DrawImage(allBitmap, new System.Drawing.Rectangle(Point.Empty, new Size((int)this.TileSize.Value, (int)this.TileSize.Value)), new RectangleF(pOrigin, new SizeF((float)this.TileSize.Value, (float)this.TileSize.Value)),GraphicsUnit.Pixel);
				
						}
						finally
						{
							if (gfx != null)
								((System.IDisposable)gfx).Dispose();
						}

						// Disk tiles use the row-major index j * columns + i, so in a 4-column
						// grid, row 1, column 2 is cell 6. Memory tiles are appended in that same
						// order and carry PNG bytes computed at once.
						if (this.CachingMode == CachingMode.Disk)
						{
							string sPathTmp = GetDiskImageGridCellPath(j * gridSize.Width + i);
							bmp.Save(sPathTmp);               
						}
						else
						{
							DiagramImageTile diagramImageTile = new DiagramImageTile(bmp, true);
							listOfBitmaps.Add(diagramImageTile);
						}
					}
				}
			}
			finally
			{
				if (gr != null)
					((System.IDisposable)gr).Dispose();
			}
			
			// Only Memory mode stores the list; in Disk mode each tile has already been written to
			// a file.
			if (this.CachingMode == CachingMode.Memory)
			{
				SetMemoryImageGrid(listOfBitmaps);
			}	
		}
		#endregion CutImage

		#region ConsiderCurrentCachingMode

		/// <summary>
		/// Must run before CachingMode takes newValue, since it reads the current mode as the old
		/// one. Moving from Disk to Memory deletes the disk tiles. Moving from Memory to Disk
		/// writes each memory tile to the disk cell at its list index, which matches CutImage's
		/// row-major order, then clears memory. Moving to Virtual deletes whatever the current mode
		/// keeps; any other change does nothing.
		/// </summary>
		private void ConsiderCurrentCachingMode(CachingMode newValue)
		{	
			CachingMode oldMode = this.CachingMode;
			switch (newValue)
			{	
				case CachingMode.Memory :
					if (oldMode == CachingMode.Disk) 
					{
						DeleteDiskImageGrid();
					}
					break;
				case CachingMode.Disk :
					if (oldMode == CachingMode.Memory) 
					{
						ArrayList listOfImages = LoadMemoryImageGrid();
						if (listOfImages != null)
						{       
							for (int i = 0, count = listOfImages.Count; i < count; i++)
							{
								string strTempPath = GetDiskImageGridCellPath(i);
								DiagramImageTile diagramImageTile = (DiagramImageTile)listOfImages[i];     
								diagramImageTile.GetBitmap().Save(strTempPath);
							}
							DeleteMemoryImageGrid();
						}
					}
					break;
				case CachingMode.Virtual :
					DeleteServerImageGrid();
					break;
			}
		}
		#endregion ConsiderCurrentCachingMode
		#endregion Optimized rendering
	}
	#endregion // class DiagramWebControl

	#region DiagramImageTile Class

	/// <summary>
	/// Serializable tile holding a bitmap and, once computed, its PNG encoding.
	/// </summary>
	[Serializable]
	public class DiagramImageTile
	{
		#region Data

		private byte[] m_imageByteArray;
		private Bitmap m_bitmapTile;

		#endregion Data

		#region Constructors
		public DiagramImageTile(Bitmap bmp)
		{
			this.m_bitmapTile = bmp;
		}

		/// <summary>
		/// With bForceConvertingToArray set, the PNG bytes are produced now instead of on the first
		/// request.
		/// </summary>
		public DiagramImageTile(Bitmap bmp,bool bForceConvertingToArray) : this(bmp)
		{
			if (bForceConvertingToArray)
			{
				m_imageByteArray = CalculateBitmapByteArray(bmp);
			}
		}
		#endregion Constructors

		#region Methods

		#region GetBitmap

		public Bitmap GetBitmap()
		{
			return this.m_bitmapTile;
		}
		#endregion GetBitmap

		#region GetBitmapByteArray

		public byte[] GetBitmapByteArray()
		{
			// Encodes lazily and caches the result; a null or empty array counts as not yet
			// encoded.
			if (this.m_imageByteArray == null || this.m_imageByteArray.Length == 0)
			{
				m_imageByteArray = CalculateBitmapByteArray(m_bitmapTile);
			}
			return this.m_imageByteArray;
		}
		#endregion GetBitmapByteArray

		#region CalculateBitmapByteArray
		/// <summary>
		/// Encodes the image as PNG into a memory stream and returns the stream's whole contents.
		/// </summary>
		private byte[] CalculateBitmapByteArray(System.Drawing.Image img)
		{
			MemoryStream ms = new MemoryStream();
			img.Save(ms,System.Drawing.Imaging.ImageFormat.Png);
			ms.Position = 0; // rewind to the beginning
			return ms.ToArray();
		}
		#endregion CalculateBitmapByteArray

		#endregion Methods
	}
	#endregion DiagramImageTile Class


	#region TempStorageManager

	/// <summary>
	/// Thin helpers over ASP.NET session state; they require the context or page to have a session.
	/// </summary>
	[Syncfusion.Documentation.DocumentationExcludeAttribute]
	public static class TempStorageManager
	{
		#region LoadFromTempstorage

		/// <summary>
		/// Returns the session value for key, or null when the key is absent.
		/// </summary>
		public static object LoadFromTempStorage(HttpContext context, string key)
		{
			if (context.Session[key] != null)
				return context.Session[key];
			else
				return null;
		}

		/// <summary>
		/// Same lookup, through the page's session.
		/// </summary>
		public static object LoadFromTempStorage(Page hostPage, string key)
		{
			if (hostPage.Session[key] != null)
				return hostPage.Session[key];
			else
				return null;
		}
		#endregion LoadFromTempstorage
		#region SaveToTempStorage
		/// <summary>
		/// Defaults to replacing any existing value.
		/// </summary>
		public static void SaveToTempStorage(Page hostPage, string key, object data)
		{
			TempStorageManager.SaveToTempStorage(hostPage, key, data, true);
		}

		/// <summary>
		/// Null data is always written, which clears the slot. Otherwise, bReplace true overwrites,
		/// and false writes only when the key holds nothing, so an existing value is kept.
		/// </summary>
		public static void SaveToTempStorage(Page hostPage, string key, object data, bool bReplace)
		{
			if (data == null)
				hostPage.Session[key] = data;
			else
			{
				if (bReplace == false)
				{
                    if (hostPage.Session[key] == null)
                    {
                        hostPage.Session[key] = data;
                    }
				}
				else
				{
					hostPage.Session[key] = data;
				}
			}
		}
		#endregion SaveToTempStorage

		#region RemoveFromTempStorage
		public static void RemoveFromTempStorage(Page hostPage, string key)
		{
			hostPage.Session.Remove(key);
		}
		#endregion RemoveFromTempStorage
	}
	#endregion TempStorageManager

	#region CLASS: OverviewWebControlDesigner

	/// <summary>
	/// This provides design-time support in a visual designer 
	/// for the OverviewWebControl.
	/// </summary>
	/// <seealso cref="OverviewWebControl"/>
	[Description("Provides design-time support in a visual designer.")]
	public class OverviewWebControlDesigner : System.Web.UI.Design.ControlDesigner
	{
		/// <summary>
		/// Path and handler type written into web.config, so requests to OverviewImgRequest.ashx
		/// are routed to the handler type named here.
		/// </summary>
		const string HTTP_HANDLER_PATH = "OverviewImgRequest.ashx";
		const string HTTP_HANDLER_TYPE = "Syncfusion.Web.UI.WebControls.Diagram.OverviewDocumentRenderHandler";

		const string SYSTEM_WEB_SECTION = "system.web";
		const string HANDLERS_SECTION = "httpHandlers";
		/// <summary>
		/// Resolves to "system.web/httpHandlers".
		/// </summary>
		const string HTTP_HANDLERS_SECTION = SYSTEM_WEB_SECTION + "/" + HANDLERS_SECTION;

		public OverviewWebControl OverviewWebControl
		{
			get
			{
				return this.Component as OverviewWebControl;
			}
		}

		#region GetDesignTimeHtml
		
		/// <summary>
		/// Registers the handler every time design-time HTML is requested, then returns the base
		/// rendering.
		/// </summary>
		public override string GetDesignTimeHtml()
		{
			RegisterHttpHandler();
			return base.GetDesignTimeHtml ();
		}
		#endregion GetDesignTimeHtml

		#region Action
		/// <summary>
		/// Handler entry for all verbs ("*"), with the type name qualified by the full name of the
		/// assembly that contains OverviewWebControl.
		/// </summary>
		private static System.Web.Configuration.HttpHandlerAction Action
		{
			get 
			{
				Type type = typeof(OverviewWebControl);
				string sType = string.Format("{0},{1}", HTTP_HANDLER_TYPE, type.Assembly.FullName);
				return new System.Web.Configuration.HttpHandlerAction(HTTP_HANDLER_PATH,sType, "*");
			}
		}
		#endregion Action

		#region IsHttpHandlerRegistered
		/// <summary>
		/// Opens web.config read-only and reports whether the httpHandlers section already holds an
		/// entry matching Action; no design host, no configuration or no section gives false.
		/// </summary>
		private bool IsHttpHandlerRegistered()
		{
			System.Web.UI.Design.IWebApplication webApp = (System.Web.UI.Design.IWebApplication)GetService(typeof(System.Web.UI.Design.IWebApplication));
			if (webApp != null)
			{
				// open application (web.config) for read operation
				Configuration conf = webApp.OpenWebConfiguration(true);
				if (conf != null)
				{
					// try to load httpHandlers from web.config
					System.Web.Configuration.HttpHandlersSection handlersSection = (System.Web.Configuration.HttpHandlersSection) conf.GetSection(HTTP_HANDLERS_SECTION);
					// if there are not configured handlers return false
					if (handlersSection != null && handlersSection.Handlers.IndexOf(Action) >= 0)
						return true; 
				}
			}
			return false;
		}
		#endregion IsHttpHandlerRegistered

		#region RegisterHttpHandler
		/// <summary>
		/// Creates system.web and httpHandlers when they are missing, and replaces any entry for
		/// verb "*" and the handler path with a fresh one. This leaves one entry carrying the
		/// current assembly name. The file is then saved in Minimal mode.
		/// </summary>
		private void RegisterHttpHandler()
		{
			System.Web.UI.Design.IWebApplication webApp = (System.Web.UI.Design.IWebApplication)GetService(typeof(System.Web.UI.Design.IWebApplication));
			if (webApp != null)
			{
				// open application (web.config) for write operation
				Configuration conf = webApp.OpenWebConfiguration(false);
				if (conf != null)
				{
					// try to load httpHandlers from web.config
					System.Web.Configuration.HttpHandlersSection handlersSection = (System.Web.Configuration.HttpHandlersSection) conf.GetSection(HTTP_HANDLERS_SECTION);
					//if httpHandlers does not exists - create new one
					if (handlersSection == null)
					{
						handlersSection = new System.Web.Configuration.HttpHandlersSection();
						ConfigurationSectionGroup sectionGroup = conf.GetSectionGroup(SYSTEM_WEB_SECTION);

						if (sectionGroup == null)
						{
							// if system.web section is not presented - create new one
							sectionGroup = new ConfigurationSectionGroup();
							conf.SectionGroups.Add(SYSTEM_WEB_SECTION, sectionGroup);
						}
						// add handlers section to the system.web section
						sectionGroup.Sections.Add(HANDLERS_SECTION, handlersSection);
					}

					// remove existed HttpHandlerAction from the httpHandlers section
					handlersSection.Handlers.Remove("*", HTTP_HANDLER_PATH);
					// add new HttpHandlerAction to the httpHandlers section
					handlersSection.Handlers.Add(Action);
					// save web.config file
					conf.Save(ConfigurationSaveMode.Minimal);
				}
			}
		}
		#endregion RegisterHttpHandler

		#region ActionLists
		/// <summary>
		/// Gets the designer action list collection.
		/// </summary>
		/// <value></value>
		/// <returns>A <see cref="DesignerActionListCollection"/> containing 
		/// <see cref="DesignerActionList"/> objects.</returns>
		public override System.ComponentModel.Design.DesignerActionListCollection ActionLists
		{
			get
			{
				System.ComponentModel.Design.DesignerActionListCollection actionLists = base.ActionLists;
				// Inserted at index 0, so the overview actions come before the base action lists.
				actionLists.Insert(0, new OverviewDesignerActionList(this.Component)); 
				return actionLists;
			}
		}
		#endregion ActionLists

	}
	#endregion CLASS: OverviewWebControlDesigner
}
