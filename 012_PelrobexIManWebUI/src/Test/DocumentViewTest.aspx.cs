/*
 * Shows a sample workflow document with a PDF attachment in a DocumentViewer on a test page.
 * Page_Load reuses the document held by the shared helper, and builds one only when the helper
 * holds none. It then binds the document to the viewer with deletion enabled. Finally it makes
 * sure the response carries an ASP.NET_SessionId cookie, and that no request or response cookie is
 * marked HttpOnly. Each load also writes the session id to a trace file.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.IO;
using System.Xml;
using Pelrobex.Log;
using Pelrobex.Membership;
using Pelrobex.Utils.Entities;
using Pelrobex.Utils.OM;
using Pelrobex.Resources;
using Pelrobex.IManWebUI.Workflow;

namespace Pelrobex.IManWebUI.Test
{
    public partial class DocumentViewTest : Page
    {
        protected DocumentViewer Viewer;


        protected void Page_Load(object sender, EventArgs e)
        {
            // Writes the session id to docvwdbg.txt on every load, so successive requests can be
            // checked for whether they share a session.
            WrtTrc("DocumentViewTest Page - Session - " +
                       HttpContext.Current.Session.SessionID);
            // The helper's current document is reused when present. Only a null value triggers
            // building the sample with an attachment.
            if (WorkflowDocumentHelper.CurrentWorkflowDocument == null)
            {
                WorkflowDocumentHelper.CurrentWorkflowDocument = CreateDocumentWithAttachments();
            }

            Viewer.Document = WorkflowDocumentHelper.CurrentWorkflowDocument;
            Viewer.CanDeleteDocuments = true;

            // Runs after Session has been read above, so the session id is available for the
            // cookie step.
            CheckCreateSessionCookie();
        }

        /// <summary>
        /// This function is required due to an issue with IE9 and the session cookie not being automatically created,
        /// when document are being uploaded.  The GRID just starts a new session everytime around.
        /// 
        /// The other issue is with setting the httponly flag to on.  This effectively stops the session cookies from being
        /// seen.
        /// </summary>
        private void CheckCreateSessionCookie()
        {

            bool hasSession = false;
            if (Response.Cookies.Count > 0)
            {
                // Keys are compared exactly, with case-sensitive equality. hasSession stays false
                // when the response has no cookies at all.
                foreach (string s in Response.Cookies.AllKeys)
                {
                    if (s == "ASP.NET_SessionId")
                    {
                        hasSession = true;
                    }
                }
            }

            // A cookie carrying the current session id is added only when the response lacks one
            // and a session exists.
            if (!hasSession && HttpContext.Current.Session != null)
            {
                Response.Cookies.Add(new HttpCookie("ASP.NET_SessionId", HttpContext.Current.Session.SessionID));
            }
            // Clears HttpOnly on every response cookie, including the one that may have just been
            // added.
            for (int i = 0; i < Response.Cookies.Count; i++)
            {
                Response.Cookies[i].HttpOnly = false;
            }

            // The count is read once, so the loop bound stays fixed while cookies are added to the
            // response. Request cookies are added after the loop above, so each one has HttpOnly
            // cleared here before it is echoed back.
            int len = Request.Cookies.Count;
            for (int i = 0; i < len; i++)
            {
                HttpCookie c = Request.Cookies[i];
                c.HttpOnly = false;
                Response.Cookies.Add(c);
            }
        }

        private WorkflowDocument CreateDocumentWithAttachments()
        {
            // Uses an HTTP-contextual session builder for the definition lookup and the document.
            ISessionBuilder builder = SessionBuilderFactory.GetBuilder(SessionBuilderType.HttpContextual);

            WorkflowDefinition workflowDef =
                HibernateQuery.Retrieve<WorkflowDefinition>(builder, "SIMPLEWORKFLOWROUTE");

            // Fixed created and updated timestamps give the sample the same dates on every run.
            DateTime createDate = new DateTime(2011, 2, 8, 12, 30, 45);
            DateTime updateDate = new DateTime(2011, 2, 9, 17, 30, 10);

            //Must match the detail definition in Test.RealSimpleWorkFlow.xml
            XmlDocument transformation = new XmlDocument();
            transformation.LoadXml("<?xml version=\"1.0\"?><DATA><RECORDS id=\"Orders\"><RECORD timestamp=\"19:49:43:672\"><FIELD name=\"OrderId\"><VALUES><VALUE>WEB0234</VALUE></VALUES></FIELD><FIELD name=\"CustomerId\"><VALUES><VALUE>1400</VALUE></VALUES></FIELD><FIELD name=\"ShipDate\"><VALUES><VALUE>12/08/2010 00:00:00</VALUE></VALUES></FIELD><FIELD name=\"OrderComments\"><VALUES><VALUE>Please ship complete.</VALUE></VALUES></FIELD><FIELD name=\"OrderTotal\"><VALUES><VALUE>377.9</VALUE></VALUES></FIELD><FIELD name=\"PaymentAmount\"><VALUES><VALUE>377.9</VALUE></VALUES></FIELD><FIELD name=\"SalesPerson\"><VALUES><VALUE>SP</VALUE></VALUES></FIELD><FIELD name=\"LineNo\"><VALUES><VALUE>1</VALUE></VALUES></FIELD><FIELD name=\"ItemNo\"><VALUES><VALUE>A11050</VALUE></VALUES></FIELD><FIELD name=\"Description\"><VALUES><VALUE>Mini Lights</VALUE></VALUES></FIELD><FIELD name=\"Qty\"><VALUES><VALUE>2</VALUE></VALUES></FIELD><FIELD name=\"Price\"><VALUES><VALUE>7.5</VALUE></VALUES></FIELD><FIELD name=\"LineDisc\"><VALUES><VALUE>3.1</VALUE></VALUES></FIELD></RECORD></RECORDS></DATA>");

            WorkflowDocument document =
                new WorkflowDocument(builder)
                {
                    Created = createDate,
                    NaturalId = "PO888811111",
                    Definition = workflowDef,
                    Status = WorkflowDocumentStatus.Posted,
                    Updated = updateDate,
                    UpdatedBy = "JIMBOB",
                    UserId = "JAMES",
                    Document = transformation
                };

            WorkflowDocumentAttachment attachment =
                new WorkflowDocumentAttachment
                {
                    Description = "Doc Desc",
                    User = "JAMES",
                    DocumentType = "application/pdf"
                };

            // File.Open throws if the file cannot be found or opened. The stream is closed when
            // the using block ends, so DocumentImage must take what it needs from the stream at
            // the moment it is assigned.
            using (FileStream fileStream = File.Open(@"G:\Personal\Software\IntMan\Pelrobex.Test\Resources\WkFlowPDFDocAttachTest.pdf", FileMode.Open, FileAccess.Read))
            {
                attachment.DocumentImage = fileStream;
            }

            document.Attachments.Add(attachment);
            return document;
        }


        /// <summary>
        /// Appends msg to the docvwdbg.txt trace file through TraceUtility.
        /// </summary>
        private void WrtTrc(string msg)
        {
            TraceUtility.WriteToTrace("docvwdbg.txt", msg);
        }
    }
}
