using System;
using System.Collections;
using System.Text;
using Syncfusion.Windows.Forms.Diagram;

namespace Syncfusion.Web.UI.WebControls.Diagram
{

	#region DiagramState

	/// <summary>
	/// Holds Diagram view,model and clipboard
	/// </summary>
	[Serializable]
	[Syncfusion.Documentation.DocumentationExcludeAttribute]
	public class DiagramState : System.Runtime.Serialization.ISerializable, IDisposable
	{
		//Gets or sets the view of the diagram control
		public Syncfusion.Windows.Forms.Diagram.View DiagramView;
		//Gets or sets the model of the diagram control. The model holds all the diagram elements.
		public Syncfusion.Windows.Forms.Diagram.Model DiagramModel;
		//Default constructor
		public DiagramState()
		{
			// A new state starts with an empty clipboard and default render settings, so neither
			// is null before assignment.
			this.Clipboard = new DiagramClipboard();
			this.RenderOptimizations = new RenderOptimizations();
		}

		//Deserializing things
		protected DiagramState (System.Runtime.Serialization.SerializationInfo info,System.Runtime.Serialization.StreamingContext context) 
		{
			// The "as" casts yield null when a stored value has another type, so a mismatch shows
			// up later as a null field instead of an exception here.
			Clipboard = info.GetValue("diagramclipboard", typeof(DiagramClipboard)) as DiagramClipboard;
			DiagramView = info.GetValue("diagramview", typeof(Syncfusion.Windows.Forms.Diagram.View)) as View;
			DiagramModel = info.GetValue("diagrammodel", typeof(Syncfusion.Windows.Forms.Diagram.Model)) as Model;
			this.RenderOptimizations = info.GetValue("renderoptimizations", typeof(RenderOptimizations)) as RenderOptimizations;
			this.SelectionListMembers = info.GetValue("selectionlistmembers", typeof(ArrayList)) as ArrayList;
		}
		//Gets or sets the clipboard of the diagram control.
		public DiagramClipboard Clipboard;
		//Gets or sets the RenderOptimization of the diagram control.
		public RenderOptimizations RenderOptimizations;
		//Gets or sets the Selected nodes as members of arraylist.
		public ArrayList SelectionListMembers;

		//Serialization method
		void System.Runtime.Serialization.ISerializable.GetObjectData (System.Runtime.Serialization.SerializationInfo info,System.Runtime.Serialization.StreamingContext context) 
		{
			// These keys must match the names read in the deserializing constructor exactly; a
			// renamed key makes GetValue throw when the state is loaded.
			info.AddValue("diagramclipboard", this.Clipboard);
			info.AddValue("diagramview", this.DiagramView);
			info.AddValue("diagrammodel",this.DiagramModel);
			info.AddValue("renderoptimizations", this.RenderOptimizations);
			// Selection members are stored as their own entry, in addition to the view, and
			// reassigned to the selection list on load.
			info.AddValue("selectionlistmembers", this.SelectionListMembers);
		}

		//To dispose an instance of DiagramState class
		public void Dispose()
		{
			// There is no finalizer, so the clipboard is cleared only when Dispose is called
			// explicitly.
			Dispose(true);
		}

		//To dispose an instance of DiagramState class
		protected void Dispose( bool disposing )
		{
			if( disposing )
			{
				// Throws if Clipboard is already null, for example after a second Dispose call or
				// after deserializing a state that had no clipboard entry.
				this.Clipboard.Clear();
				this.Clipboard = null;
			}
		}
	}
	#endregion

	#region RenderOptimizations
	/// <summary>
	/// Class that holds the information required for the scroll optimization like grid dimension, callbackreference etc.
	/// </summary>
	[Serializable]
	public class RenderOptimizations : System.Runtime.Serialization.ISerializable
	{
		/// <summary>
		/// Referance of the CallBack method
		/// </summary>
		public ImageGridCellUpdateCallback ImageGridUpdateEventRaiserCallback;
		/// <summary>
		/// Graphical cache mode of the control
		/// </summary>
		public CachingMode CachingMode;
		/// <summary>
		/// Grid will have same dimension as the diagram in pixels.
		/// </summary>
		public System.Drawing.Size GridDimensions;
		/// <summary>
		/// Prerendered background image making use of all modern browsers
		/// </summary>
		public bool OptimizedBackgroundRendering;
		/// <summary>
		/// Dynamic contents chopped into a grid. Only the visible ones will be rendered
		/// </summary>
		public bool OptimizedContentRendering;
		/// <summary>
		/// Combine the foreground and the background images as tiles. (Only one image, for the current view)
		/// </summary>
		public bool FlattenedMode;
		/// <summary>
		/// Size of the tile.
		/// </summary>
		public int TileSize;

		/// <summary>
		/// Include the background element (ImageElement) into foreground Overlays.
		/// </summary>
		public bool OptimizeContentWithOverlay;
		
		/// <summary>
		/// Default Constructor
		/// </summary>
		public RenderOptimizations()
		{
		}
		
		/// <summary>
		/// To Deserialize the object
		/// </summary>
		/// <param name="info"></param>
		/// <param name="context"></param>
		public RenderOptimizations (System.Runtime.Serialization.SerializationInfo info,System.Runtime.Serialization.StreamingContext context)
		{												
			// The callback delegate is not among the stored values, so it is always null after
			// deserialization and must be bound again by the caller.
			this.CachingMode	= (CachingMode) info.GetValue("CachingMode",typeof(CachingMode));  
			this.GridDimensions	= (System.Drawing.Size) info.GetValue("GridDimensions",typeof(System.Drawing.Size));  
			this.OptimizedBackgroundRendering	= (bool) info.GetValue("OptimizedBackgroundRendering",typeof(bool));  
			this.OptimizedContentRendering		= (bool) info.GetValue("OptimizedContentRendering",typeof(bool));  
			this.FlattenedMode					= (bool) info.GetValue("FlattenedMode",typeof(bool));  
			this.TileSize						= (int)	 info.GetValue("TileSize",typeof(int));  
			this.OptimizeContentWithOverlay		= (bool) info.GetValue("OptimizeContentWithOverlay",typeof(bool));  			
		}
		
		/// <summary>
		/// To Serialize the object
		/// </summary>
		/// <param name="info"></param>
		/// <param name="context"></param>
		void System.Runtime.Serialization.ISerializable.GetObjectData (System.Runtime.Serialization.SerializationInfo info,System.Runtime.Serialization.StreamingContext context) 
		{
			// The keys and types must match the deserializing constructor; adding a field here
			// without reading it there loses its value.
			info.AddValue("CachingMode",this.CachingMode);
			info.AddValue("GridDimensions",this.GridDimensions);
			info.AddValue("OptimizedBackgroundRendering",this.OptimizedBackgroundRendering);
			info.AddValue("OptimizedContentRendering",this.OptimizedContentRendering);
			info.AddValue("FlattenedMode",this.FlattenedMode);        
			info.AddValue("TileSize",TileSize);
			info.AddValue("OptimizeContentWithOverlay",OptimizeContentWithOverlay);
		}
	}
	#endregion

	/// <summary>
	/// Diagram utilities for web environment.
	/// </summary>
	public static class DiagramUtils
	{
		//Get the size of Element in bitmap for magnification
		public static System.Drawing.Size GetBitmapNodeSize(Node node, float fMagnification)
		{
			if(node == null)
            {
                throw new ArgumentNullException("Node can't be null");
            }

			// One pixel is added to the resize handle size so handles on the node's edge fit
			// inside the bitmap.
			int resizeRectSize  = CommonUsedValues.RESIZE_HANDLE_SIZE + 1;
			System.Drawing.RectangleF rect  = HandlesHitTesting.GetRefreshRectangle(node);
			// Magnification is a percentage. A 200-wide node at 150 with a handle size of 7 gives
			// 200 * 1.5 + 8 = 308 pixels.
			double d1               = rect.Width    * (fMagnification / 100f) + resizeRectSize;
			double d2               = rect.Height   * (fMagnification / 100f) + resizeRectSize;
			
			return new System.Drawing.Size(NRound(d1), NRound(d2));
		}

		//Calculating point for magnification
		public static System.Drawing.PointF GetBitmapNodePosition(Model model,Node node, float fMagnification)
		{
			System.Drawing.SizeF offsetInPixel  = GetBitmapNodeOffset(model, node, fMagnification);
			return new System.Drawing.PointF(-offsetInPixel.Width,-offsetInPixel.Height);
		}

		//Calculating size for magnification
		public static System.Drawing.SizeF GetBitmapBackgroundSize(Model model, float fMagnification)
		{
			// The document border line width is added to each side so the outline is not cut off
			// at the right and bottom edges.
			float fLineWidthInPixel    = MeasureUnitsConverter.Convert(model.LineStyle.LineWidth,model.MeasurementUnits,Syncfusion.Windows.Forms.Diagram.MeasureUnits.Pixel) * fMagnification / 100f;

			float documentWidthInPixel     = MeasureUnitsConverter.Convert(model.DocumentSize.Width, model.MeasurementUnits, Syncfusion.Windows.Forms.Diagram.MeasureUnits.Pixel) * fMagnification / 100f;
			float documentHeightInPixel   = MeasureUnitsConverter.Convert(model.DocumentSize.Height, model.MeasurementUnits, Syncfusion.Windows.Forms.Diagram.MeasureUnits.Pixel) * fMagnification / 100f;
			documentWidthInPixel     += fLineWidthInPixel;
			documentHeightInPixel   += fLineWidthInPixel;

			return new System.Drawing.SizeF(documentWidthInPixel, documentHeightInPixel);
		}

		public static System.Drawing.SizeF GetNodeOffset(Model model, Node node)
		{
			if(node == null)
                throw new ArgumentNullException("Node can't be null");
			
			System.Drawing.RectangleF rect = HandlesHitTesting.GetRefreshRectangle(node);

			return new System.Drawing.SizeF(rect.Left, rect.Top);
		}

		public static System.Drawing.SizeF GetBitmapNodeOffset(Model model, Node node,  float fMagnification)
		{
			int resizeRectSize  = CommonUsedValues.RESIZE_HANDLE_SIZE + 1;
			System.Drawing.SizeF offset	= GetNodeOffset(model, node);
			// The offset is negated so that drawing moves the node to the bitmap origin.
			// (resizeRectSize / 2) is integer division, so 8 gives 4 and 9 also gives 4.
			offset.Width        = -offset.Width  * (fMagnification / 100f) +  (resizeRectSize / 2);
			offset.Height       = -offset.Height  * (fMagnification / 100f) + (resizeRectSize / 2);
			return offset;
		}
		public static int NRound(double dVal)
		{
			// Values are truncated toward zero and rounded up on a fraction of .5 or more, so 2.5
			// gives 3. For negatives, -2.7 gives -2 because the fraction is negative.
			int nRound          = (int)dVal;
			int nIntegerPart    = (int)dVal;
			if(dVal - nIntegerPart >= 0.5)
            {
                	nRound++;
            }

			return nRound;
		}

		//Rounding the value to upper integer
		public static int NRoundToMax(double dVal)
		{
			// Rounds up positive fractions, so 4.1 gives 5 and 4.0 stays 4. For negatives, -4.5
			// gives -3.
			int nRound          = (int) dVal;
			if(nRound != dVal)
				nRound++;

			return nRound;
		}

		//check whether the diagram contains node or not
		public static bool IsModelContainsNode(Model model, Node node)
		{
			bool Success    = false;
			System.Drawing.RectangleF rectDocument  = System.Drawing.RectangleF.Empty;
			rectDocument.Size                       = MeasureUnitsConverter.ToPixels(model.DocumentSize.GetSize(model.MeasurementUnits), model.MeasurementUnits);
			System.Drawing.RectangleF rectNode      = MeasureUnitsConverter.ToPixels(node.BoundingRectangle,node.MeasurementUnit);
			// The node is inside the document only when adding its bounds leaves the document
			// rectangle unchanged. The document starts at (0,0), so a node with negative
			// coordinates fails.
			if(System.Drawing.RectangleF.Union(rectDocument, rectNode) == rectDocument)
			{
				Success                             = true;
			}
			return Success;
		}

		public static System.Drawing.RectangleF GetNodeRefreshRect(Node node)
		{ 
			System.Drawing.RectangleF rectRefreshNode   = System.Drawing.RectangleF.Empty; 
			if (node != null)
			{
				System.Drawing.Drawing2D.Matrix matrix  = node.GetTransformations();
				// Flip transforms are appended to the node's transformations so the refresh
				// rectangle covers a mirrored node.
				node.AppendFlipTransforms(matrix);
				System.Drawing.SizeF sizeNode       = ((IUnitIndependent)node).GetSize(MeasureUnits.Pixel);

				rectRefreshNode                     = new System.Drawing.RectangleF(System.Drawing.PointF.Empty, sizeNode);
				rectRefreshNode                     = Geometry.AppendMatrix(rectRefreshNode,matrix); 
			}
			return rectRefreshNode; 
		}


        /// <summary>
        /// Verifies node is textNode or richTextNode ot not
        /// </summary>
        /// <param name="node"></param>
        /// <returns></returns>
        public static bool IsTextNode(Node node)
        {
            return node is TextNode || node is RichTextNode;
        }

        /// <summary>
        /// Verifies node is controlNode or not
        /// </summary>
        /// <param name="node"></param>
        /// <returns></returns>
        public static bool IsControlNode(Node node)
        {
            return node is ControlNode;
        }

        /// <summary>
        /// Verifies whether node has to be excluded from OptimizeContentWithOverlay or not
        /// </summary>
        /// <param name="node"></param>
        /// <returns></returns>
        public static bool ExcludeOptimizeContentWithOverlay(Node node)
        {
            return node is ControlNode && (node as ControlNode).ExcludeOptimizeContentWithOverlay;
        }

        public static string BuildRGBCSSFromColor(System.Drawing.Color color)
        {
            // An empty color maps to fully transparent black, so CSS shows no background instead
            // of black.
            String DEFAULT_BGCOLOR = "rgba(0,0,0,0)";
            String returnString = DEFAULT_BGCOLOR;

            if (color.IsEmpty != true)
            {
                String FORMAT_RGB = "rgb({0}, {1}, {2})";
                returnString =
                    String.Format(FORMAT_RGB,
                    color.R.ToString(),
                    color.G.ToString(),
                    color.B.ToString());
            }

            return returnString;
        }

        /// <summary>
        /// Verifies node is in model hierarchy or inside a group.
        /// </summary>
        /// <param name="node"></param>
        /// <returns></returns>
        public static bool IsNodeInTopModelHierarchy(Node node)
        {
            // Only direct children of the model count; a node inside a group has the group as its
            // parent and returns false.
            return node.Parent is Model;
        }
	}
}
