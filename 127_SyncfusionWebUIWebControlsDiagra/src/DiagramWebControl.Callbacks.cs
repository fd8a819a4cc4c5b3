/*
 * Handles the server side of the diagram control's callbacks and uploads. AddUploadControl builds
 * a hidden file-upload popup and three hidden fields, and stores them in the uploadCtrl, btnOk,
 * uploadStatus, uploadX and uploadY fields, so it must run before CompleteAction or SaveFile touch
 * them. CompleteAction turns a finished drawing-tool gesture into a diagram node, appends it to
 * Model and makes it the only selection. SaveFile then relies on that selection to put an uploaded
 * image into a BitmapNode. The callback overrides fetch the renderer through
 * EnsureAssociatedRenderer, build the reply script and text, and send each callback argument
 * either to the refresh handler or to RaisePostBackEvent.
 */
namespace Syncfusion.Web.UI.WebControls.Diagram
{
    #region usings

    using System;
    using System.Runtime.InteropServices;

    #region Syncfusion namespaces
    using Syncfusion.Web.UI.WebControls.Shared;
    using Syncfusion.Web.UI.CSSManager;

    using Syncfusion.Windows.Forms.Diagram;
    using Syncfusion.Web.UI.HTML;

    #endregion

    #region System namespaces
    using System.Web.UI.WebControls;
    using System.ComponentModel;
    using System.Web.UI;
    using System.Web;
    using System.Collections;
    using System.IO;
    using System.Drawing;
    using System.Drawing.Imaging;
    using System.Security.Permissions;
    using System.Web.UI.HtmlControls;

    #endregion

    #region DiagramWebControl

    public partial class DiagramWebControl : CallbackWebControl, IWaitingPopupAutoFormat, Syncfusion.Windows.Forms.Diagram.IServiceReferenceProvider, ISupportInitialize, IPostBackEventHandler
    {
        #region Methods

        /// <summary>
        /// Builds an absolute URL for the current request's host, with the port if the authority
        /// has one, and picks the scheme from whether the request came over a secure connection.
        /// </summary>
        string ConvertRelativeUrlToAbsoluteUrl(string relativeUrl)
        {
            if (this.Page.Request.IsSecureConnection)
            {
                return string.Format("https://{0}/{1}",
                    this.Page.Request.Url.Authority,
                    this.Page.ResolveUrl(relativeUrl));
            }
            return string.Format("http://{0}/{1}",
                    this.Page.Request.Url.Authority,
                    this.Page.ResolveUrl(relativeUrl));
        }

        /// <summary>
        /// Adds the upload control.
        /// </summary>
        /// <param name="uploadUrl">The upload URL.</param>
        void AddUploadControl(string uploadUrl)
        {
            string clientObjectId;
            // When ClientObjectId is empty, the client object name falls back to "_sf" plus
            // ClientID, and the Cancel button's script calls the client-side hide method on that
            // name.
            if (ClientObjectId != string.Empty)
                clientObjectId = ClientObjectId;
            else
                clientObjectId = "_sf" + this.ClientID;


            //Declare popup
            HtmlBlockElement fileUpload = new HtmlBlockElement();
            //Ensure unique ID
            fileUpload.ID = ID + "_OpenFilePopup";

            //Apply style
            HtmlGenericControlEx.SetStyle(fileUpload, CSSStyle.MultimediaFile, uploadUrl);
            // The popup is absolutely positioned, starts with visibility None and sits at z-index
            // 5000, so it is drawn above the diagram once client script shows it.
            HtmlGenericControlEx.SetStyle(fileUpload, CSSStyle.WrapMode, "Middle");
            HtmlGenericControlEx.SetStyle(fileUpload, CSSStyle.TextAlign, "right");
            HtmlGenericControlEx.SetStyle(fileUpload, CSSStyle.PositioningMode, "Absolute");
            HtmlGenericControlEx.SetStyle(fileUpload, CSSStyle.Visibility, "None");
            HtmlGenericControlEx.SetStyle(fileUpload, CSSStyle.Width, "235px");
            HtmlGenericControlEx.SetStyle(fileUpload, CSSStyle.Height, "75px");
            HtmlGenericControlEx.SetStyle(fileUpload, CSSStyle.ZIndex, "5000");

            HtmlTable ht = new HtmlTable();
            HtmlGenericControlEx.SetStyle(ht, CSSStyle.Width, "230px");
            HtmlGenericControlEx.SetStyle(ht, CSSStyle.Height, "60px");

            HtmlTableRow topRow = new HtmlTableRow();
            HtmlTableCell cell = new HtmlTableCell();
            cell.ID = this.ID + "_TopCell";

            HtmlGenericControlEx.SetStyle(cell, CSSStyle.Height, "15px");
            topRow.Controls.Add(cell);

            HtmlTableRow fileRow = new HtmlTableRow();
            cell = new HtmlTableCell();
            cell.ID = this.ID + "_FileCell";
            HtmlGenericControlEx.SetStyle(cell, CSSStyle.Height, "20px");
            HtmlGenericControlEx.SetStyle(cell, CSSStyle.TextAlign, "right");
            fileRow.Controls.Add(cell);

            HtmlTableRow buttonsRow = new HtmlTableRow();
            cell = new HtmlTableCell();
            cell.ID = this.ID + "_ButtonsCell";
            HtmlGenericControlEx.SetStyle(cell, CSSStyle.Height, "10px");
            HtmlGenericControlEx.SetStyle(cell, CSSStyle.TextAlign, "right");
            buttonsRow.Controls.Add(cell);

            ht.Controls.Add(topRow);
            ht.Controls.Add(fileRow);
            ht.Controls.Add(buttonsRow);

            // These controls are kept in fields, and SaveFile later reads the chosen file name
            // from uploadCtrl.
            uploadCtrl = new FileUpload();
            uploadCtrl.ID = this.ID + "_OpenFileEl";
            uploadCtrl.Width = Unit.Pixel(220);
            HtmlGenericControlEx.SetStyle(uploadCtrl, CSSStyle.TextAlign, "right");

            btnOk = new Button();
            btnOk.Text = "Upload";
            btnOk.ID = this.ID + "_Ok";
            // Upload posts back to the server through btnOk_Click.
            btnOk.Click += new EventHandler(btnOk_Click);

            HtmlInputButton cancelButton = new HtmlInputButton();
            cancelButton.Value = "Cancel";
            cancelButton.ID = this.ID + "_Cancel";
            // Cancel is a plain HTML button with only a client-side handler, so pressing it causes
            // no postback.
            HtmlGenericControlEx.SetOnClick(cancelButton, clientObjectId + ".HideFileUploadPopup()");


            ht.Rows[1].Cells[0].Controls.Add(uploadCtrl);
            ht.Rows[2].Cells[0].Controls.Add(btnOk);
            ht.Rows[2].Cells[0].Controls.Add(cancelButton);
            fileUpload.Controls.Add(ht);

            // uploadStatus carries "Show" or "Hide" to the client. CompleteAction sets it to
            // "Show" for a sized BitmapTool node, and SaveFile resets it to "Hide".
            uploadStatus = new HtmlInputHidden();
            uploadStatus.ID = this.ID + "_UploadStatusField";
            uploadStatus.Value = "Hide";

            // uploadX and uploadY start empty, and nothing shown here assigns them.
            uploadX = new HtmlInputHidden();
            uploadX.ID = this.ID + "_UploadXField";
            uploadX.Value = "";

            uploadY = new HtmlInputHidden();
            uploadY.ID = this.ID + "_UploadYField";
            uploadY.Value = "";

            // Each ID is built from this control's ID, so two diagram controls on one page get
            // distinct popup and field IDs.
            this.Controls.Add(fileUpload);
            this.Controls.Add(uploadStatus);
            this.Controls.Add(uploadX);
            this.Controls.Add(uploadY);

        }

        /// <summary>
        /// Returns the Name of the node it created, or null when the tool name is unknown or a
        /// sized shape has zero width or height.
        /// </summary>
        string CompleteAction(string sToolName, int x, int y, int c_nWidth,
            int c_nHeight, string[] points)
        {
            Node completedNode = null;
            PointF[] nodePoints = new PointF[0];
            ArrayList pointsList = new ArrayList();
            string nodeName = string.Empty;
            // Negative sizes are made positive while x and y stay the same. For example, a width
            // of -40 becomes 40.
            if (c_nWidth < 0)
                c_nWidth = -c_nWidth;
            if (c_nHeight < 0)
                c_nHeight = -c_nHeight;

            // Only these point-based tools read the points array, which holds alternating x and y
            // strings.
            if (sToolName == "PolygonTool" ||
                sToolName == "ClosedCurveTool" ||
                sToolName == "LineConnectorTool" ||
                sToolName == "DirectedLineConnectorTool" ||
                sToolName == "OrthogonalConnectorTool" ||
                sToolName == "PolyLineConnectorTool" ||
                sToolName == "SplineTool" ||
                sToolName == "CurveTool")
            {
                // Reads the strings in pairs and drops an odd trailing element. For example,
                // ["10","20","30","40","50"] gives (10,20) and (30,40). int.Parse throws
                // FormatException on any non-integer string.
                for (int index = 0, sindex = 1; index < points.Length && sindex < points.Length; index += 2, sindex += 2)
                {
                    int xval = int.Parse(points[index]);
                    int yval = int.Parse(points[sindex]);
                    PointF point = new PointF(xval, yval);
                    pointsList.Add(point);
                }
                nodePoints = (PointF[])pointsList.ToArray(typeof(PointF));
            }

            switch (sToolName)
            {
                case "EllipseTool":
                    // Every sized shape needs a nonzero width and height. Otherwise completedNode
                    // stays null and the method returns null.
                    if (c_nWidth != 0 && c_nHeight != 0)
                        completedNode = new Ellipse(x, y, c_nWidth, c_nHeight);
                    break;
                case "RectangleTool":
                    if (c_nWidth != 0 && c_nHeight != 0)
                        completedNode = new Syncfusion.Windows.Forms.Diagram.Rectangle(x, y, c_nWidth, c_nHeight);
                    break;
                case "RoundRectTool":
                    if (c_nWidth != 0 && c_nHeight != 0)
                        completedNode = new RoundRect(new RectangleF(x, y, c_nWidth, c_nHeight));
                    break;
                case "SemiCircleTool":
                    if (c_nWidth != 0 && c_nHeight != 0)
                        completedNode = new SemiCircle(new RectangleF(x, y, c_nWidth, c_nHeight));
                    break;
                case "CircularArcTool":
                    if (c_nWidth != 0 && c_nHeight != 0)
                        completedNode = new CircularArc(new RectangleF(x, y, c_nWidth, c_nHeight));
                    break;
                case "TextNodeTool":
                    if (c_nWidth != 0 && c_nHeight != 0)
                        completedNode = new TextNode("", new RectangleF(x, y, c_nWidth, c_nHeight));
                    break;
                case "RichTextTool":
                    if (c_nWidth != 0 && c_nHeight != 0)
                        completedNode = new RichTextNode("", new RectangleF(x, y, c_nWidth, c_nHeight));
                    break;
                case "BitmapTool":
                    if (c_nWidth != 0 && c_nHeight != 0)
                    {
                        // The node starts as a blank bitmap of the drawn size, and "Show" tells
                        // the client to open the upload popup so an image can replace it.
                        completedNode = new BitmapNode(new Bitmap(c_nWidth, c_nHeight), new RectangleF(x, y, c_nWidth, c_nHeight));
                        uploadStatus.Value = "Show";
                    }
                    else uploadStatus.Value = "Hide";
                    break;
                case "BezierTool":
                    if (c_nWidth != 0 && c_nHeight != 0)
                        completedNode = new BezierCurve(new PointF(x, y), new PointF(x + c_nWidth, y + c_nHeight));
                    break;
                // Point-based tools have no size check. The connectors below need at least one
                // parsed pair, because they read nodePoints[0].
                case "PolygonTool":
                    completedNode = new Polygon(nodePoints);
                    break;
                case "ClosedCurveTool":
                    completedNode = new ClosedCurveNode(nodePoints);
                    break;
                case "LineConnectorTool":
                    // Only the first and last points are used, and the points in between are
                    // ignored. A single pair gives a connector that starts and ends at the same
                    // point.
                    completedNode = new LineConnector(nodePoints[0], nodePoints[nodePoints.Length - 1]);
                    break;
                case "DirectedLineConnectorTool":
                    completedNode = new LineConnector(nodePoints[0], nodePoints[nodePoints.Length - 1]);
                    ((LineConnector)completedNode).HeadDecorator.DecoratorShape = DecoratorShape.ShortArrow;
                    break;
                case "OrthogonalConnectorTool":
                    completedNode = new OrthogonalConnector(nodePoints[0], nodePoints[nodePoints.Length - 1]);
                    break;
                case "PolyLineConnectorTool":
                    completedNode = new PolyLineConnector(nodePoints);
                    break;
                case "SplineTool":
                    completedNode = new SplineNode(nodePoints);
                    break;
                case "CurveTool":
                    completedNode = new CurveNode(nodePoints);
                    break;
            }


            if (completedNode != null)
            {
                // The new node becomes the only selected item. SaveFile later looks for a
                // BitmapNode in the first selected slot.
                Model.AppendChild(completedNode);
                nodeName = completedNode.Name;
                View.SelectionList.Clear();
                View.SelectionList.Add(completedNode);
                return nodeName;
            }
            return null;
        }

        void SaveFile(HttpPostedFile file)
        {
            // Temporary files are named temp path + DocumentID + "_" + file name. Path.GetFileName
            // removes any directory part the browser sent.
            string nodeImagePath = Path.GetTempPath() + DocumentID.ToString() + "_";
            string fileName = Path.GetFileName(uploadCtrl.FileName);
            string destPath = nodeImagePath + fileName;
            string counter = string.Empty;
            // On a name clash the code tries numeric prefixes from 2 upward until a free name
            // turns up. For example, if 7_a.png exists it tries 7_2a.png, then 7_3a.png.
            if (File.Exists(destPath))
            {
                int i = 2;
                while (File.Exists(destPath))
                {
                    counter = i.ToString() + fileName;
                    destPath = nodeImagePath + counter;
                    i++;
                }
                fileName = counter;
            }

            nodeImagePath = nodeImagePath + fileName;
            this.uploadCtrl.SaveAs(nodeImagePath);
            uploadStatus.Value = "Hide";
            // The image is applied only if the first selected item is a BitmapNode. In every case
            // the temporary file is deleted at the end.
            if (View.SelectionList.Count > 0)
            {
                if (View.SelectionList[0] is BitmapNode)
                {
                    BitmapNode li = View.SelectionList[0] as BitmapNode;

                    // A GDI+ Bitmap loaded from a file keeps that file locked until it is
                    // disposed. Cloning the pixels and disposing the loaded bitmap lets the node
                    // keep an image while File.Delete below can still remove the file.
                    using (Bitmap fs = new Bitmap(nodeImagePath))
                    {
                        Bitmap bmp = CloneImage(fs);
                        li.Image = bmp;

                    }
                }
            }
            File.Delete(nodeImagePath);
        }

        /// <summary>
        /// Makes a pixel-for-pixel copy with the same size and pixel format, and returns null when
        /// given null.
        /// </summary>
        private Bitmap CloneImage(Bitmap src)
        {

            if (src == null) return src;

            Size size = src.Size;

            Bitmap bmp = new Bitmap(size.Width, src.Size.Height, src.PixelFormat);
            // Indexed formats store colour indices rather than colours, so the palette must be
            // copied too or the copy would show the wrong colours.
            if ((src.PixelFormat & PixelFormat.Indexed) != 0)
                bmp.Palette = src.Palette;
            System.Drawing.Rectangle rec = new System.Drawing.Rectangle(0, 0, src.Width, src.Height);

            BitmapData dataSrc = src.LockBits(rec, ImageLockMode.ReadWrite, src.PixelFormat);
            BitmapData dataDest = bmp.LockBits(rec, ImageLockMode.ReadWrite, src.PixelFormat);
            IntPtr iPtrSrc = dataSrc.Scan0;
            IntPtr iPtrDest = dataDest.Scan0;
            // The byte count is the absolute row stride times the height. For example, a
            // 100-pixel-wide 24bpp image has a stride of 300, so 50 rows give 15000 bytes. The
            // destination has the same width and format, so its stride matches.
            int len = Math.Abs(dataSrc.Stride) * src.Height;

            byte[] data = new byte[len];
            // The bytes pass through a managed array because Marshal.Copy copies between unmanaged
            // memory and arrays, not from one pointer to another.
            System.Runtime.InteropServices.Marshal.Copy(iPtrSrc, data, 0, len);
            System.Runtime.InteropServices.Marshal.Copy(data, 0, iPtrDest, len);

            bmp.UnlockBits(dataDest);
            src.UnlockBits(dataSrc);
            return bmp;

        }
        #region Overriden Methods

        /// <summary>
        /// Retrieves the name of the JavaScript client instance type to create
        /// for this web control.
        /// </summary>
        /// <returns>return the empty string.</returns>
        override protected string GetClientInstanceTypeName()
        {
            return string.Empty;
        }

        /// <summary>
        /// Provides the definition script of the control instance's properties.
        /// </summary>
        /// <remarks>
        /// Overrides the base class implementation which returns empty string
        /// since this control does not have any property.
        /// </remarks>
        override protected string GetClientObjectPropertySettingScript()
        {
            return string.Empty;
        }

        /// <summary>
        /// Registers the resource files for this control.
        /// </summary>
        override protected void RegisterResourceFiles()
        {
            // m_rbRenderer must be set up before its resources are registered, and
            // GetCallbackResultScript nulls it after each use.
            EnsureAssociatedRenderer(false);
            this.m_rbRenderer.RegisterResources(m_rbRenderer.PreRenderingContext);
            base.RegisterResourceFiles();
        }

        /// <summary>
        /// Override method.
        /// Returns the call back result script.
        /// </summary>
        /// <returns>Call back script string.</returns>
        override protected  string GetCallbackResultScript()
        {
            // update associate renderer before it got disposed.
            EnsureAssociatedRenderer(false);
            // The model's modified flag is handed to the script manager first, so either reply
            // below carries it.
            this.m_rbRenderer.ScriptManager.UpdateDocumentModifiedValue(Model.Modified);
            string scriptEnablingData;
            // A short callback sends only the update data and the view-state update script. A full
            // callback also rebuilds the rendering data and node registration and adds the
            // construction code and the base script.
            if (IsShortCallback)
            {
                scriptEnablingData = this.m_rbRenderer.ScriptManager.ControlUpdateDataScript;
                scriptEnablingData += this.CallbackEnabler.GetViewStateUpdatingScript();
            }
            else
            {
                this.m_rbRenderer.ScriptManager.SetupRenderingData(this);
                if (Model != null)
                {
                    // Links are sent to the back before the nodes are registered for the client.
                    if (SendAllLinksToBack) SendLiksToBack();
                    this.m_rbRenderer.ScriptManager.SetupNodesRegistration(View);
                }
                scriptEnablingData = this.m_rbRenderer.ScriptManager.ControlConstructionCode;
                scriptEnablingData += this.m_rbRenderer.ScriptManager.ControlUpdateDataScript;
                scriptEnablingData += base.GetCallbackResultScript();
            }
            // The document explorer refresh script is appended to both short and full replies.
            if (ShouldRefreshDocumentExplorer)
            {
                scriptEnablingData += this.m_rbRenderer.ScriptManager.GetDocumentExplorerRefreshScript();
            }
            // The renderer reference is dropped after each reply, which is why each method here
            // calls EnsureAssociatedRenderer before using it.
            this.m_rbRenderer = null;
            return scriptEnablingData;
        }

        override protected string GetCallbackResultText()
        {
            string result;
            // A short callback returns the marker "sc" instead of the base result text, and it
            // follows the same IsShortCallback flag as GetCallbackResultScript.
            if (this.IsShortCallback)
                result = "sc";
            else
                result = base.GetCallbackResultText();
            return result;
        }

        /// <summary>
        /// Raises the call back event.
        /// </summary>
        /// <param name="sEventArg">The s event arg.</param>
        override protected void RaiseCallbackEvent(string sEventArg)
        {
            // A refresh argument has the known prefix removed, and only the rest goes to
            // OnCallbackRefresh. m_bIsCallbackInitiator records that this control started the
            // refresh. Any other argument is handled as an ordinary postback event.
            if (IsCallbackRefreshEvent(sEventArg))
            {
                m_bIsCallbackInitiator = true;
                string sRefreshEventArg = sEventArg.Substring(c_sCallbackRefreshEventArgPrefix.Length);
                CallbackEventArgs args = new CallbackEventArgs(sRefreshEventArg);
                OnCallbackRefresh(args);
            }
            else
                RaisePostBackEvent(sEventArg);
        }

        /// <summary>
        /// Determines whether specified event string is callback refresh event.
        /// </summary>
        /// <param name="sEventArg">The event argument.</param>
        /// <returns>
        /// 	<c>true</c> if the specified event arg is callback refresh event; otherwise, <c>false</c>.
        /// </returns>
        protected bool IsCallbackRefreshEvent(string sEventArg)
        {
            bool bIsCallbackRefreshEvent = false;

            // An argument that Utilities.IsStringEmpty treats as empty is never a refresh event.
            if (!Utilities.IsStringEmpty(sEventArg))
            {
                // IndexOf returning 0 means the argument begins with the refresh prefix. The
                // prefix appearing later in the string does not count.
                bIsCallbackRefreshEvent = (sEventArg.IndexOf(c_sCallbackRefreshEventArgPrefix) == 0);
            }
            return bIsCallbackRefreshEvent;
        }
        #endregion
        #endregion
    }

    #endregion

  
   #endregion
}
