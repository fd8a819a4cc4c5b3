/*
 * Serves the overview image as PNG. A request names a diagram by its dID parameter and gives a
 * zoom factor. The handler finds that diagram's View, either in the shared state collection or in
 * state loaded for this request, and writes its rendered background bitmap to the response.
 */
using System.Drawing;
using System.Web;
using System.Web.SessionState;
using Syncfusion.Windows.Forms.Diagram;
using Syncfusion.Windows.Forms.Diagram.Controls;
using System.Drawing.Imaging;
using Syncfusion.Web.UI.WebControls.Selection;
using System.Globalization;

namespace Syncfusion.Web.UI.WebControls.Diagram
{
    public class OverviewDocumentRenderHandler : IHttpHandler, IRequiresSessionState
    {
        /// <summary>
        /// Static, so this one lock makes rendering run one request at a time across every handler
        /// instance.
        /// </summary>
        private static object m_sync = new object();

        #region IHttpHandler Members

        public void ProcessRequest(HttpContext context)
        {
            System.Threading.Monitor.Enter(m_sync);
            try
            {
                context.Response.ContentType = "image/png";

                string sDID = context.Request.Params["dID"] ?? "";
                // Parsed with the invariant culture, so "0.5" reads the same under any server
                // locale; a missing Zoom parameter throws before any rendering.
                float nZoom = float.Parse(context.Request.Params["Zoom"].ToString(), CultureInfo.InvariantCulture);

                View view = null;

                DiagramState state = null;
                if (DiagramStateManager.SharePointMode == true)
                {
                    state = DiagramStateManager.DiagramStateCollection[sDID];
                    view = state.DiagramView;
                }
                else
                {
                    view = DiagramStateManager.LoadDiagramViewFromState(context, sDID);
                }

                // When no view is found, the response carries only the PNG content type and no
                // image.
                if (view != null)
                {
                    Bitmap bmp = null;
                    bmp = DiagramDocumentRenderer.GetBackgroundBitmap(view, nZoom, true, false, false, true);              
                    DiagramDocumentRenderer.WriteToResponse(bmp, context);
                }
            }
            finally
            {
                System.Threading.Monitor.Exit(m_sync);
            }
        }

        public bool IsReusable
        {
            get { return true; }
        }

        #endregion
    }
}
