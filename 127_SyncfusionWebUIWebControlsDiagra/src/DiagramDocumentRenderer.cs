using System;
using System.IO;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;

using Syncfusion.Windows.Forms.Diagram;
using System.Web;
using System.Drawing.Imaging;

namespace Syncfusion.Web.UI.WebControls.Diagram
{
	/// <summary>
	/// DiagramDocumentRenderer is a class that can render diagram elements in graphics object.
	/// </summary>
	public static class DiagramDocumentRenderer
	{

		#region Drawing functions
		
		/// <summary>
		/// Draw a particular node in given graphics Element.
		/// </summary>
		/// <param name="gfx">Graphics element on which node has to be drawn</param>
		/// <param name="node">Node object which has to be drawn</param>
		/// <param name="view">View object which contains node object</param>
		/// <param name="bDrawHandlers">Bool variable which indicates whether handlers should be drawn or not.</param>
		/// <param name="bDrawPorts">Bool variable which indicates whether ports should be drawn or not.</param>
		public static void DrawNode(Graphics gfx, Node node, View view, bool bDrawHandlers, bool bDrawPorts)
		{
			// DrawPorts is saved so it can be restored after drawing. Model events are paused
			// while it is changed, so the temporary change raises no notifications.
			bool bDrawPortsCurrent = node.DrawPorts;
			view.Model.EventSink.Pause();

			node.DrawPorts = bDrawPorts;
			
			gfx.TextRenderingHint = TextRenderingHint.SingleBitPerPixelGridFit;
			if (node is ControlNode)
			{
				ControlNode boundControlNode = node as ControlNode;
				if(boundControlNode.HasSerializedData)
                {
                    // A control node holding serialized data is rebuilt before drawing, and
                    // serialized again at the end of this method.
                    boundControlNode.DeSerializeNode();
                }
			}
			node.Draw(gfx);
			
			node.DrawPorts = bDrawPortsCurrent;

			view.Model.EventSink.Resume();

			// Handles are drawn only for nodes that are in the selection list.
			if (view.SelectionList.Contains(node))
			{
				//DrawHandles should not be called for group children. To support scenarios where
				// there is a need to draw handles based on children's selection, child's 
				// DrawHandles could be overriden.
				if(bDrawHandlers)
                {
                    DrawHandles(gfx, node, view);
                }
			}
			if (node is ControlNode)
			{
				ControlNode boundControlNode = node as ControlNode;
				boundControlNode.SerializeNode();
			}
			
		}

		private static void DrawHandles(Graphics gfx, Node node, View view)
		{
			HandleEditMode mode = node.EditStyle.DefaultHandleEditMode;
			switch (mode)
			{
				case HandleEditMode.ResizingHandles:
					if (node is IEndPointContainer)
					{
						// OutLine the bounding rectangle of the node.
						OutlineBoundingRectangle(gfx, node, view);

						// Draw Endpoints of the connector.
						DrawEndPoints(gfx, node, view);
					}
					else
					{
						// OutLine the bounding rectangle of the node.
						OutlineBoundingRectangle(gfx, node, view);

						DrawSelectionHandles(gfx, node, view);
					}
					break;

				case HandleEditMode.VertexHandles:
					PathNode pathNode = node as PathNode;
					if (node is IEndPointContainer)
					{
						// OutLine the bounding rectangle of the node.
						OutlineBoundingRectangle(gfx, node, view);

						// Draw Endpoints of the connector regardless whether node can change path or not.
						DrawEndPoints(gfx, node, view);

						// In this branch pathNode comes from an "as" cast. An end-point container
						// that is not a PathNode would make it null here.
						if (pathNode.CanDrawControlPoints())
							// Draw control points for those nodes which need them.
							pathNode.DrawControlPoints(gfx);
					}
					else if (pathNode != null)
					{
						if (pathNode.CanChangePath || pathNode.IsVertexEditable)
						{
							// OutLine the bounding rectangle of the node and draw resize handlers.
							OutlineBoundingRectangle(gfx, node, view);

							if (pathNode.CanDrawControlPoints())
								// Draw control points for those nodes which need them.
								pathNode.DrawControlPoints(gfx);
							else
								// Draw vertex handles for those nodes whose path can be changed by user.
								DrawVertexHandles(gfx, pathNode, view);
						}
					}
					break;
			}
		}

		private static void DrawVertexHandles(Graphics gfx, Node node, View view)
		{
			if (view.CustomHandleRenderer == null)
            {
                new HandleRenderer().DrawVertexHandles(gfx, node as PathNode);
            }
			else
            {
                view.CustomHandleRenderer.DrawVertexHandles(gfx, node as PathNode);
            }
		}

		/// <summary>
		/// Draws VertexHandle in given graphics.
		/// </summary>
		/// <param name="gfx">Graphics element in which VertexHandle has to be drawn.</param>
		/// <param name="view">View object to get vertex handle information.</param>
		public static void DrawVertexHandle(Graphics gfx, View view)
		{
			// One pixel is added so the handle's outline stays inside the bitmap. Its centre is at
			// half that size, using integer division.
			int vertexHandleSize = CommonUsedValues.VERTEX_HANDLE_SIZE + 1;
			if (view.CustomHandleRenderer == null)
			{
				using (SolidBrush brush = new SolidBrush(Color.Yellow))
					using (Pen pen = new Pen(Color.Black))
						HandleRenderer.DrawVertexHandle(gfx, brush, pen, new PointF(vertexHandleSize/2, vertexHandleSize/2));
			}
			else
			{
				using (Pen pen = new Pen(view.CustomHandleRenderer.HandleOutlineColor))
				{
					pen.DashStyle = DashStyle.Solid;
					using (SolidBrush brush = new SolidBrush(view.CustomHandleRenderer.HandleColor))
						view.CustomHandleRenderer.OnDrawVertexHandleShape(gfx, brush, pen, new PointF(vertexHandleSize/2, vertexHandleSize/2));
				}
			}
		}

		private static void DrawEndPoints(Graphics gfx, Node node, View view)
		{
			if (view.CustomHandleRenderer == null)
            {
                new HandleRenderer().DrawEndPoints(gfx, node);
            }
			else
            {
                view.CustomHandleRenderer.DrawEndPoints(gfx, node);
            }
		}

		/// <summary>
		/// Draw a particular end point in given graphics.
		/// </summary>
		/// <param name="gfx">Graphics element in which endpoint has to be drawn</param>
		/// <param name="endPoint">Endpoint object to be drawn.</param>
		/// <param name="view">View object to get endpoint information</param>
		public static void DrawEndPoint(Graphics gfx, EndPoint endPoint, View view)
		{
			// The end point is centred in a bitmap two pixels larger than the resize handle.
			int endPointSize = CommonUsedValues.RESIZE_HANDLE_SIZE + 2;
			if (view.CustomHandleRenderer == null)
            {
                new HandleRenderer().DrawEndPoint(gfx, endPoint, new PointF(endPointSize/2, endPointSize/2));
            }
			else
            {
                view.CustomHandleRenderer.DrawEndPoint(gfx, endPoint, new PointF(endPointSize/2, endPointSize/2));
            }
		}

		private static void OutlineBoundingRectangle(Graphics gfx, Node node, View view)
		{
			RectangleF rectRefreshBounds = HandlesHitTesting.GetRefreshRectangle(node);
			if (view.CustomHandleRenderer == null)
            {
                // The translation matrix moves the outline to the refresh rectangle's own
                // position.
                new HandleRenderer().OutlineBoundingRectangle(gfx, rectRefreshBounds, new Matrix(1, 0, 0, 1, rectRefreshBounds.X, rectRefreshBounds.Y));
            }
			else
            {
                view.CustomHandleRenderer.OutlineBoundingRectangle(gfx, rectRefreshBounds, new Matrix(1, 0, 0, 1, rectRefreshBounds.X, rectRefreshBounds.Y));
            }
		}

		private static void DrawSelectionHandles(Graphics gfx, Node node, View view)
		{
			RectangleF rectRefreshBounds = HandlesHitTesting.GetRefreshRectangle(node);

			if (view.CustomHandleRenderer == null)
				view.HandleRenderer.DrawSelectionHandles(gfx, node, rectRefreshBounds, new Matrix(), true);
			else
			{
				view.CustomHandleRenderer.DrawSelectionHandles(gfx, node, rectRefreshBounds, new Matrix(), true);
			}
		}

		#endregion Drawing functions

		/// <summary>
		/// Draw and get diagram image as bitmap
		/// </summary>
		/// <param name="view">View which holds diagram elements</param>
		/// <param name="fMagnification">Magnification of the bitmap to be drawn</param>
		/// <param name="bFlattened">Defines whether the bitmap should be flattened or not</param>
		/// <param name="bDrawHandlers">Bool variable which indicates whether handlers should be drawn or not</param>
		/// <param name="bDrawPorts">Bool variable which indicates whether ports should be drawn or not</param>
		/// <returns></returns>
		public static Bitmap GetBackgroundBitmap(View view, float fMagnification, bool bFlattened, bool bDrawHandlers, bool bDrawPorts)
		{
			return GetBackgroundBitmap(view, fMagnification, bFlattened, bDrawHandlers, bDrawPorts, false);
		}

		/// <summary>
		/// Gets grid bitmap for the view
		/// </summary>
		/// <param name="view">View on which grid has to be drawn.</param>
		/// <param name="fMagnification">Magnification of the bitmap.</param>
		/// <returns>Returns Bitmap object.</returns>
		public static Bitmap GetGridBitmap(View view, float fMagnification)
		{
			SizeF sizeInPixel           =  DiagramUtils.GetBitmapBackgroundSize(view.Model, fMagnification);
			// One pixel is added before rounding up, so the border's last row and column fit. A
			// width of 100.2 gives 102.
			Bitmap bitmap               =  new Bitmap(DiagramUtils.NRoundToMax(sizeInPixel.Width + 1),DiagramUtils.NRoundToMax(sizeInPixel.Height + 1));
			using(Graphics gfx          = System.Drawing.Graphics.FromImage(bitmap))
			{

				gfx.Clear(Color.Transparent);
				gfx.PageUnit            = GraphicsUnit.Pixel;
				gfx.SmoothingMode       = view.Model.RenderingStyle.SmoothingMode;
				// PageScale applies the magnification, so the document rectangle below is given in
				// unscaled pixels.
				gfx.PageScale           = fMagnification / 100f;

				RectangleF rectDocument = System.Drawing.Rectangle.Empty;
				rectDocument.Width = (float)DiagramUtils.NRoundToMax(MeasureUnitsConverter.Convert(view.Model.DocumentSize.Width,view.Model.MeasurementUnits,Syncfusion.Windows.Forms.Diagram.MeasureUnits.Pixel));
				rectDocument.Height = (float)DiagramUtils.NRoundToMax(MeasureUnitsConverter.Convert(view.Model.DocumentSize.Height,view.Model.MeasurementUnits,Syncfusion.Windows.Forms.Diagram.MeasureUnits.Pixel));

				DrawGrid(view, gfx, rectDocument);
			}
			return bitmap;

		}
		public static Bitmap GetBackgroundBitmap(View view, float fMagnification, bool bFlattened, bool bDrawHandlers, bool bDrawPorts, bool bOverview)
		{	
			FillStyle fillStyle         =  view.Model.BackgroundStyle;
			SizeF sizeInPixel           =  DiagramUtils.GetBitmapBackgroundSize(view.Model, fMagnification);
			Bitmap bmp                  =  new Bitmap(DiagramUtils.NRoundToMax(sizeInPixel.Width + 1), DiagramUtils.NRoundToMax(sizeInPixel.Height + 1));
			using(Graphics gfx          =  Graphics.FromImage(bmp))
			{
				gfx.Clear(Color.Transparent);
				gfx.PageUnit            =  GraphicsUnit.Pixel;
				gfx.SmoothingMode       =  view.Model.RenderingStyle.SmoothingMode;
				gfx.PageScale           =  fMagnification / 100f;

				//Converting measurement unit of document. Diagram can have different size in different forms.
				RectangleF rectDocument =  System.Drawing.Rectangle.Empty;
				rectDocument.Width      =  (float) DiagramUtils.NRoundToMax(MeasureUnitsConverter.Convert(view.Model.DocumentSize.Width, view.Model.MeasurementUnits, Syncfusion.Windows.Forms.Diagram.MeasureUnits.Pixel));
				rectDocument.Height     =  (float) DiagramUtils.NRoundToMax(MeasureUnitsConverter.Convert(view.Model.DocumentSize.Height, view.Model.MeasurementUnits, Syncfusion.Windows.Forms.Diagram.MeasureUnits.Pixel));


				// A texture background with no image draws no fill at all and leaves the bitmap
				// transparent.
				if (fillStyle.Type      == Syncfusion.Windows.Forms.Diagram.FillStyleType.Texture)
				{
					if (fillStyle.Texture != null)
						DrawTextureBackGround(gfx, fillStyle.Texture,rectDocument,view);
				}
				else
					DrawDocumentBackground(view.Model, gfx, rectDocument);

				// Only a flattened bitmap gets the grid and nodes; otherwise the result holds just
				// the document background.
				if (bFlattened)
				{
					//Draw Grid only for normal view and not for overview
					if (view.Grid.Visible && !bOverview)
						DrawGrid(view, gfx, rectDocument);
					DrawContent(gfx, view, bDrawHandlers, bDrawPorts);
				}
			}

			return bmp;
		}  

		/// <summary>
		/// Draws the grid on given Graphics element.
		/// </summary>
		/// <param name="view">TheView object for which grid has to be drawn</param>
		/// <param name="gfx">Graphics element on which grid has to be drawn</param>
		/// <param name="bounds">Bounds of the rectangle on which grid has to be started</param>
		public static void DrawGrid(View view, Graphics gfx, RectangleF bounds)
		{
			view.Grid.Draw(gfx, bounds);
		}

		/// <summary>
		/// Draws the background of a diagram which includes drawing shadow, background and border.
		/// </summary>
		/// <param name="model">Moded object which holds all diagram elements.</param>
		/// <param name="gfx"> Graphics element on which diagram background has to be drawn.</param>
		/// <param name="rectDocument">RectangleF indicates bounds on which document has to be drawn.</param>
		public static void DrawDocumentBackground(Model model, Graphics gfx, RectangleF rectDocument)
		{
			ShadowStyle shadowStyle = model.ShadowStyle;
			if (shadowStyle.Visible)
			{
				using(Brush shadowBrush = shadowStyle.CreateBrush(gfx, rectDocument))
				{
					GraphicsState currentGfxState = gfx.Save();
					float offsetXInPixel = MeasureUnitsConverter.ToPixelX(shadowStyle.OffsetX, shadowStyle.MeasureUnit);
					float offsetYInPixel = MeasureUnitsConverter.ToPixelY(shadowStyle.OffsetY, shadowStyle.MeasureUnit);
					// The shadow offset is converted to pixels and applied only to the shadow
					// fill. The graphics state is then restored so later drawing is not shifted.
					gfx.TranslateTransform(offsetXInPixel, offsetYInPixel, MatrixOrder.Append);
					gfx.FillRectangle(shadowBrush, rectDocument);
					gfx.Restore(currentGfxState);
				}
			}
			using (Brush lineBrush = model.BackgroundStyle.CreateBrush(gfx, rectDocument))
				gfx.FillRectangle(lineBrush, Geometry.ConvertRectangle(rectDocument));

			if (model.LineStyle.LineWidth > 0)
			{
				using(Pen linePen = model.LineStyle.CreatePen())
				{
					// Shifting by half the pen width keeps the whole stroke inside the bitmap.
					// This transform is not undone, and it stays on the graphics object for the
					// grid and content drawn after it.
					gfx.TranslateTransform(linePen.Width / 2, linePen.Width / 2, MatrixOrder.Append);
					gfx.DrawRectangle(linePen, Geometry.ConvertRectangle(rectDocument));
				}
			}
		}

		/// <summary>
		/// Draws the content of the diagram.
		/// Content of the diagram includes nodes, connectors which are of static nature.
		/// </summary>
		/// <param name="gfx">Graphics on which content has to be drawn.</param>
		/// <param name="view">View which contains model, nodes to draw.</param>
		/// <param name="bDrawHandlers">Bool variable which indicates whether handlers should be drawn or not.</param>
		/// <param name="bDrawPorts">Bool variable which indicates whether ports should be drawn or not.</param>
		public static void DrawContent(Graphics gfx, View view, bool bDrawHandlers, bool bDrawPorts)
		{
			foreach (Node node in view.Model.Nodes)
			{
				// Control nodes flagged for exclusion are skipped here so they are not drawn into
				// the image content.
				if(!(node is ControlNode) || !(node as ControlNode).ExcludeOptimizeContentWithOverlay)
				{
					DrawNode(gfx, node, view, bDrawHandlers, bDrawPorts);
				}
			}
		}

		/// <summary>
		/// Draws the texture brush background, for the diagram.
		/// </summary>
		/// <param name="gfx">Graphics on which texture has to be drawn.</param>
		/// <param name="img">Image object to be drawn.</param>
		/// <param name="rect">Rectangle to define the bounds of the image.</param>
		/// <param name="view">View which holds texture style information.</param>
		public static void DrawTextureBackGround(Graphics gfx, Image img, RectangleF rect, View view)
		{
			using (TextureBrush texture = new TextureBrush(img))
			{
				texture.WrapMode = view.Model.BackgroundStyle.TextureWrapMode;
				gfx.FillRectangle(texture, rect);
			}
		}

		#region Request Reading

		///<summary>
		///Writes the give bitmap to respose object of the HTTPContext
		///</summary>	
		/// <param name="bmp"></param>
		/// <param name="context"></param>
		public static void WriteToResponse(Bitmap bmp, HttpContext context)
		{
			if (bmp != null)
			{			
				// The PNG is encoded to memory first, then written to the response in one block.
				MemoryStream stream = new MemoryStream();

				try
				{
					bmp.Save(stream, System.Drawing.Imaging.ImageFormat.Png);
					stream.Position = 0;
					context.Response.OutputStream.Write(stream.ToArray(), 0, (int)stream.Length);
				}
				finally
				{
					// This method always disposes the bitmap, even when the save fails, so callers
					// must not use it after the call.
					bmp.Dispose();
					 stream.Close();			
				}
			}
		}
		#endregion
	}
}
