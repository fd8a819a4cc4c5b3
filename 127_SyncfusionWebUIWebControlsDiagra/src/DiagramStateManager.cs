/*
 * Keeps a diagram web control's state between requests by packing its view, model, clipboard,
 * selected members and render settings into a DiagramState and storing it through
 * TempStorageManager under the control's DocumentID. SaveDiagramState builds and stores that
 * object, and LoadDiagramState copies it back onto a control and then removes the entry. The two
 * HttpContext-based loaders read the same entry without removing it and return null when nothing
 * is stored. IsCutImagesInState looks under a separate key made of "ImageGrid" followed by the
 * DocumentID.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Collections;
using Syncfusion.Windows.Forms.Diagram;

namespace Syncfusion.Web.UI.WebControls.Diagram
{
	#region DiagramStateManager
	/// <summary>
	/// Saves the state of the diagram.
	/// </summary>
	[Syncfusion.Documentation.DocumentationExcludeAttribute]
	public static class DiagramStateManager
	{
		/// <summary>
		/// Static, so one value is shared by every control and request in the application domain.
		/// </summary>
		static bool m_bSharePointMode = false;
		/// <summary>
		/// Created on first access through ImageGridCollection; static, so shared by all controls.
		/// </summary>
		static IDictionary<string, ArrayList> imageGridCollection;
		static IDictionary<string, DiagramState> diagramStateCollection;

		/// <summary>
		/// Provides DiagramStateCollection
		/// </summary>
		public static IDictionary<string, DiagramState> DiagramStateCollection
		{
			get
			{
				if(diagramStateCollection == null)
                {
                    diagramStateCollection = new Dictionary<string, DiagramState>();
                }
				return diagramStateCollection;
			}
		}

		/// <summary>
		/// Provides ImageGridCollection
		/// </summary>
		public static IDictionary<string, ArrayList> ImageGridCollection
		{
			get
			{
				if(imageGridCollection == null)
                {
                    imageGridCollection = new Dictionary<string, ArrayList>();
                }
				return imageGridCollection;
			}
		}
		/// <summary>
		/// Indicates whether the control is deployed in SharePoint.
		/// </summary>
		public static bool SharePointMode
		{
			get
			{
				return m_bSharePointMode;
			}
			set
			{
				if(m_bSharePointMode != value)
                {
                    m_bSharePointMode = value;
                }
			}
		}
		/// <summary>
		/// Saves the state of the diagram.
		/// </summary>
		/// <param name="dwcDiagram"></param>
		public static void SaveDiagramState(DiagramWebControl dwcDiagram)
		{
			// Replaces whatever is stored under this DocumentID with null before the new state is
			// built, so an exception further down leaves no earlier state to load.
			SaveToTempStorage(dwcDiagram.Page,dwcDiagram.DocumentID,null);
			DiagramState dsState    = new DiagramState();
			dsState.DiagramView     = dwcDiagram.View;
			dsState.DiagramModel    = dwcDiagram.Model;
			dsState.Clipboard       = dwcDiagram.Clipboard;
			// The members are stored apart from the view so the loaders can reattach them after
			// setting the selection list's Owner.
			dsState.SelectionListMembers = dwcDiagram.View.SelectionList.Members;

			RenderOptimizations renderoptions    = new RenderOptimizations();
			// The int cast drops any fractional part of the tile size.
			renderoptions.TileSize              = (int) dwcDiagram.TileSize.Value;
			renderoptions.FlattenedMode         = dwcDiagram.Flattened;
			renderoptions.CachingMode           = dwcDiagram.CachingMode;
			renderoptions.GridDimensions        = dwcDiagram.ImageGridDimensions;
			renderoptions.OptimizedBackgroundRendering	= dwcDiagram.OptimizedBackgroundRendering;
			renderoptions.OptimizedContentRendering		= dwcDiagram.OptimizedContentRendering;
			renderoptions.OptimizeContentWithOverlay	= dwcDiagram.OptimizeContentWithOverlay;
			// Binds by name to the control's RaiseImageGridCellUpdatingEvent method;
			// CreateDelegate throws if no method with that name and a matching signature exists.
			// The delegate holds a reference to this control instance.
			renderoptions.ImageGridUpdateEventRaiserCallback = (ImageGridCellUpdateCallback)Delegate.CreateDelegate(typeof(ImageGridCellUpdateCallback), dwcDiagram, "RaiseImageGridCellUpdatingEvent");
			
			dsState.RenderOptimizations = renderoptions;

			SaveToTempStorage(dwcDiagram.Page,dwcDiagram.DocumentID,dsState);
		}

		private static void SaveToTempStorage(System.Web.UI.Page hostPage, string key, DiagramState data)
		{
            TempStorageManager.SaveToTempStorage(hostPage, key, data);
		}

		private static DiagramState LoadFromTempStorage(System.Web.UI.Page hostPage, string key)
		{
            return (DiagramState)TempStorageManager.LoadFromTempStorage(hostPage, key);
		}

		private static DiagramState LoadFromTempStorage(System.Web.HttpContext context, string key)
		{
			return (DiagramState) TempStorageManager.LoadFromTempStorage(context, key);		
		}

		private static void RemoveFromTempStorage(System.Web.UI.Page hostPage, string key)
		{
			TempStorageManager.RemoveFromTempStorage( hostPage, key);
		}

		/// <summary>
		/// Loads the diagram state.
		/// </summary>
		/// <param name="dwcDiagram"></param>
		public static void LoadDiagramState(DiagramWebControl dwcDiagram)
		{
			DiagramState dsState    = LoadFromTempStorage(dwcDiagram.Page,dwcDiagram.DocumentID);
			
			if(dsState !=null)
			{
				// Only the model, view, clipboard, selection and grid dimensions are copied back;
				// the other render options stay in the stored object.
				dwcDiagram.Model                        = dsState.DiagramModel;
				dwcDiagram.View                         = dsState.DiagramView;
				dwcDiagram.Clipboard                    = dsState.Clipboard;
				// Owner is set before Members so the restored members belong to the restored
				// view's selection list.
				dwcDiagram.View.SelectionList.Owner     = dwcDiagram.View;
				dwcDiagram.View.SelectionList.Members   = dsState.SelectionListMembers;
				dwcDiagram.ImageGridDimensions          = dsState.RenderOptimizations.GridDimensions;

				// Clears the delegate that still points at the control instance that saved the
				// state.
				dsState.RenderOptimizations.ImageGridUpdateEventRaiserCallback = null;


				//To save server state, removing the diagram state from TempStorage
				RemoveFromTempStorage(dwcDiagram.Page, dwcDiagram.DocumentID);
			}
		}

		/// <summary>
		/// Loads the RenderOptions state 
		/// </summary>
		/// <param name="context"></param>
		/// <param name="documentID"></param>
		/// <returns></returns>
		public static RenderOptimizations LoadRenderOptionsFromState(HttpContext context, string documentID)
		{
			RenderOptimizations renderOptions   = null;
			DiagramState diagramState           = LoadFromTempStorage(context, documentID);
			if(diagramState != null)
            {
                renderOptions                   = diagramState.RenderOptimizations;
            }
			return renderOptions;
		}

		/// <summary>
		/// Loads the View from the state;
		/// </summary>
		/// <param name="context"></param>
		/// <param name="documentID"></param>
		/// <returns></returns>
		public static Syncfusion.Windows.Forms.Diagram.View LoadDiagramViewFromState(HttpContext context, string documentID)
		{
			Syncfusion.Windows.Forms.Diagram.View view  = null;
			DiagramState diagramState                       = LoadFromTempStorage(context, documentID);
			if(diagramState != null)
			{
				view                            = diagramState.DiagramView;
				// The stored model is assigned to the stored view so the returned view works
				// against that model.
				view.Model                      = diagramState.DiagramModel;
				view.SelectionList.Owner        = view;
				view.SelectionList.Members      = diagramState.SelectionListMembers;
			}
			return view;
		}

		/// <summary>
		/// Indicates whether cut images are there or not.
		/// </summary>
		/// <param name="dwcDiagram"></param>
		/// <returns></returns>
		public static bool IsCutImagesInState(DiagramWebControl dwcDiagram)
		{
			bool retVal                             =false;

			// Image grid data lives under "ImageGrid" plus the DocumentID; for a DocumentID of
			// "d1" the key is "ImageGridd1".
			if(LoadFromTempStorage(dwcDiagram.Page, "ImageGrid"+dwcDiagram.DocumentID) !=null)
			{
				retVal=true;
				
			}

			return retVal;
		}
	}
	#endregion

}
