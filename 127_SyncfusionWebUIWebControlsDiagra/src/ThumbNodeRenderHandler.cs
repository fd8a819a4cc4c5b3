using System.Web;
using System.Web.SessionState;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using System.Drawing;
using Syncfusion.Windows.Forms.Diagram;

namespace Syncfusion.Web.UI.WebControls.Diagram
{
    /// <summary>
    /// Provides methods and properties for processing <see cref="Syncfusion.Web.UI.WebControls.Diagram.ThumbNodeRenderHandler"/> 
    /// HTTP requests.
    /// </summary>
    public class ThumbNodeRenderHandler : IHttpHandler, IRequiresSessionState
    {
        /// <summary>
        /// The lock object is static, so it serializes requests across all handler instances.
        /// </summary>
        private static object m_sync = new object();

        #region IHttpHandler Members

        /// <summary>
        /// Enables processing of HTTP Web requests by a custom HTTP handler that implements the <see cref="System.Web.IHttpHandler"/> interface.
        /// </summary>
        /// <param name="context">An <see cref="System.Web.HttpContext"/> object that provides references to the intrinsic server objects (for example, Request, Response, Session, Server, and Application) used to service HTTP requests.</param>
        public void ProcessRequest(System.Web.HttpContext context)
        {
            // The whole request runs under the lock because the palettes are shared, and the
            // node's DrawPorts flag is changed during drawing.
            lock (m_sync)
            {
                context.Response.ContentType = "image/png";

                string sPalettesID = context.Request.Params["PalettesID"] ?? "";
                // A missing or non-numeric PaletteID or NodeID throws. PalettesID falls back to an
                // empty key.
                int nPaletteId = int.Parse(context.Request.Params["PaletteID"]);
                int nNodeId = int.Parse(context.Request.Params["NodeID"]);
                string sMagnification = HttpUtility.UrlDecode(context.Request.Params["Magnification"]);
                // The invariant culture makes "150.5" parse the same on any server culture. The
                // value is a percentage: 150 becomes a PageScale of 1.5.
                float fMagnification = float.Parse(sMagnification, System.Globalization.CultureInfo.InvariantCulture);
                string sAdvanceDraw = context.Request.Params["AdvanceDraw"] ?? "false";
                // Only "true" or "false" parse, ignoring case; anything else throws.
                bool isAdvanceDraw = bool.Parse(sAdvanceDraw);


                #region get proper symbol palette
                
                // load from storage
                PaletteItemCollection palCollection = null;
                // base page
                if (PaletteStateManager.SharePointMode)
                {
                    // In SharePoint mode the collection comes from the static dictionary, and an
                    // unknown key throws KeyNotFoundException.
                    palCollection = PaletteStateManager.PaletteStateCollection[sPalettesID];
                }
                else
                {
                    palCollection = PaletteStateManager.LoadPalettesState(context, sPalettesID);
                }
                PaletteItem pi = palCollection[nPaletteId];
                SymbolPalette sp = pi.Palette;

                #endregion

            
                Node node = (Node)sp.Nodes[nNodeId];

                #region Calculate image size

                // The computed size is used only for advanced drawing; otherwise it is replaced
                // with 32 by 32.
                Size size = DiagramUtils.GetBitmapNodeSize(node, fMagnification);
                float width = size.Width;
                float height = size.Height;
                // checks for collaps mode
                if (!isAdvanceDraw)
                {
                    width = 32;
                    height = 32;
                }
                
                
                #endregion

                #region Draw and save node thumbnail image

                // Without advanced drawing, a palette that has large images serves its stored
                // image, and the node is rendered only when the list is empty.
                if (isAdvanceDraw || (sp.LargeImageList.Images.Count == 0))
                {
                    using (Bitmap image = new Bitmap((int)width, (int)height))
                    {
                        using (Graphics g = Graphics.FromImage(image))
                        {
                            g.PageUnit = GraphicsUnit.Pixel;
                            g.SmoothingMode = SmoothingMode.HighQuality;
                            g.PageScale = fMagnification / 100;

                            float leftMost = node.BoundingRectangle.Left;
                            float topMost = node.BoundingRectangle.Top;
                            // The translation shifts the node so the top-left corner of its
                            // bounding box lands at the bitmap origin.
                            g.TranslateTransform(-leftMost, -topMost);

                            bool isDrawPorts = node.DrawPorts;
                            // Ports are hidden only for the thumbnail and then restored, so the
                            // node's state is left as found.
                            node.DrawPorts = false;
                            node.Draw(g);
                            node.DrawPorts = isDrawPorts;

                            //response.PNG
                            DiagramDocumentRenderer.WriteToResponse(image, context);
                        }
                    }
                }
                else
                {
                    int count = sp.LargeImageList.Images.Count;
               
                    // An out-of-range node index writes no image, leaving a response with only the
                    // png content type.
                    if ((nNodeId >= 0) && (count > nNodeId ))
                    {
                        // there is a image to load.
                        using (Bitmap img = (Bitmap)sp.LargeImageList.Images[nNodeId])
                        {    
                            DiagramDocumentRenderer.WriteToResponse(img, context);
                        }
                    }
                }
            }
#endregion
        }

        /// <summary>
        /// Gets a value indicating whether another request can use the current instance
        /// of the <see cref="System.Web.IHttpHandler"/> interface.
        /// </summary>
        /// <value>
        /// True if another request can reuse the instance of the System.Web.IHttpHandler interface;
        /// otherwise, false.
        /// </value>
        public bool IsReusable
        {
            // Instances are reusable because the handler keeps no per-request state; the shared
            // lock is static.
            get { return true; }
        }

        #endregion //IHttpHandler Members
    }
}
