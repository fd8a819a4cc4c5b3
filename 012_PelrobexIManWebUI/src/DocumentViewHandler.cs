/*
 * Serves document images over HTTP and takes attachment uploads. A request with posted files goes
 * to DocumentAttachmentUploader for the current workflow document; any other request is answered
 * with a document image. Image requests use an external-system requester when a "sid" parameter is
 * present, otherwise a shared IManImageRequester, and the image bytes are written with headers.
 * Failures become an HTML error message in the response body.
 */
using System;
using System.IO;
using System.Web;
using System.Web.SessionState;
using Pelrobex.Resources;
using System.Collections.Specialized;
using Pelrobex.Workflow;
using Pelrobex.IManWebUI.Resources;
using Pelrobex.IManWebUI.Workflow;

namespace Pelrobex.IManWebUI
{
    /// <summary>
    /// Summary description for DocumentViewHandler
    /// </summary>
    public class DocumentViewHandler : IHttpHandler, IRequiresSessionState
    {
        /// <summary>
        /// Static, so one requester is shared by every request, even though handler instances are
        /// not reused.
        /// </summary>
        private static readonly IImageRequester _imanImageRequester = new IManImageRequester();

        public void ProcessRequest(HttpContext context)
        {
            // Any uploaded file selects the upload path; a request with zero files is treated as
            // an image request.
            if (context.Request.Files.Count > 0)
            {
                this.ProcessImageUpload(context);
            }
            else
            {
                this.ProcessImageRequest(context);
            }
        }

        public bool IsReusable { get { return false; } }

        private void ProcessImageUpload(HttpContext context)
        {
            var uploader = new DocumentAttachmentUploader(WorkflowDocumentHelper.CurrentWorkflowDocument, true);

            uploader.InsertAttachments(context.Request.Files);

            var resp = context.Response;
            resp.Clear();
            // The earlier Clear leaves only the rendered client items in the response body.
            resp.Write(uploader.RenderClientItems(false));
            resp.End();
        }

        private void ProcessImageRequest(HttpContext context)
        {
            try
            {
                // Params merges query string, form, cookies and server variables, so "sid" and
                // other values can come from any of them.
                NameValueCollection request = context.Request.Params;
               
                // if item is from ext system
                IImageRequester requester = null;
                if(this.HasExternalSystemRequestValue(request))
                    requester = ImageRequestFactory.GetRequester(request);
                else
                    requester = _imanImageRequester;

                IDocumentImage image = requester.GetDocument(request) ;

                this.WriteImage(image, context.Response);
            }
            catch (Exception ex)
            {
                this.HandleError(context, ex);
            }

            // IIS5 Compat
            context.Response.End();
        }

        private void WriteImage(IDocumentImage documentImage, HttpResponse response)
        {
            Stream imageStream = documentImage.DocumentStream;
            // The whole stream is read into one buffer sized from its Length, so the stream must
            // report a length; Convert.ToInt32 throws OverflowException for more than int.MaxValue
            // bytes.
            int length = Convert.ToInt32(imageStream.Length);
            byte[] buffer = new byte[length];
            imageStream.Read(buffer, 0, Convert.ToInt32(length));

            response.Charset = "";
            response.ContentType = documentImage.ContentType;
            response.AddHeader("Content-Disposition", "inline; filename=" + documentImage.FileName);
            response.AddHeader("Content-Length", length.ToString());
            response.BinaryWrite(buffer);
        }

        private void HandleError(HttpContext context, Exception ex)
        {
            context.Response.Write(string.Format(IManAdmin.DOCUMENT_HANDLER_ERROR_HTML, ex.Message));
        }
        
        /// <summary>
        /// The key must be exactly "sid", compared case-sensitively; its value is not checked, so
        /// "?sid=" with an empty value still selects the external requester.
        /// </summary>
        private bool HasExternalSystemRequestValue(NameValueCollection request)
        {
            foreach (var item in request.AllKeys)
            {
                if (item == "sid")
                {
                    return true;
                }
            }

            return false;
        }
    }
}
