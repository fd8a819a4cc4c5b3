/*
 * Shows a sample workflow document with one PDF attachment in the document viewer and lets the
 * viewer delete documents. The sample is built only on the first request and is stored in
 * WorkflowDocumentHelper.CurrentWorkflowDocument. On postbacks it is read back from there instead
 * of being rebuilt. CreateDocumentWithAttachments looks up a workflow definition through a session
 * builder, fills a closed document with fixed metadata and order XML, and attaches a PDF read from
 * a file.
 */
using System;
using System.IO;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Xml;
using Pelrobex.IManWebUI.Workflow;
using Pelrobex.Resources;
using Pelrobex.Utils.Entities;
using Pelrobex.Utils.OM;


namespace Pelrobex.IManWebUI.Test
{
    public partial class TestForm : System.Web.UI.Page
    {
        /// <summary>
        /// The viewer's Document and CanDeleteDocuments are assigned on every request, both the
        /// first request and postbacks, so the control gets them each time.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            WorkflowDocument doc = null;
            if (!IsPostBack)
            {
                doc = CreateDocumentWithAttachments();
                // Stored right after creation so that later postbacks hand the viewer this same
                // object rather than a freshly built one.
                WorkflowDocumentHelper.CurrentWorkflowDocument = doc;
            }
            else
            {
                doc = WorkflowDocumentHelper.CurrentWorkflowDocument;
            }
            Viewer.Document = doc;
            Viewer.CanDeleteDocuments = true;
        }

        private void CheckCreateSessionCookie()
        {
            //Cookie contains no sessionid, if thats the case, add it so that javascript can pick it up for ajax calls.
            bool hasCookie = false;
            if (Response.Cookies.Count > 0)
            {
                foreach (String strCookieName in Response.Cookies.AllKeys)
                {
                    if (strCookieName == "ASP.NET_SessionId")
                    {
                        hasCookie = true;
                    }
                }
            }
            if (!hasCookie && HttpContext.Current.Session != null)
            {
                //Add cookie to the response so that JS can pick it up to pass back in ajax calls.
                Response.Cookies.Add(new HttpCookie("ASP.NET_SessionId", HttpContext.Current.Session.SessionID));
                Response.Cookies["ASP.NET_SessionId"].HttpOnly = false;
            }
        }

        private WorkflowDocument CreateDocumentWithAttachments()
        {
            // The HttpContextual builder is used both for the definition lookup and for the
            // WorkflowDocument constructor.
            ISessionBuilder builder = SessionBuilderFactory.GetBuilder(SessionBuilderType.HttpContextual);

            #region Create doc
            DateTime crDate = new DateTime(2011, 02, 05, 12, 08, 15);
            // Looks up the definition by the key "SIMPLEWORKFLOWROUTE", and the document's
            // Definition is set to whatever this returns.
            WorkflowDefinition wkflowDef = HibernateQuery.Retrieve<WorkflowDefinition>(builder, "SIMPLEWORKFLOWROUTE");
            DateTime updDate = new DateTime(2011, 02, 08, 12, 30, 45);
            DateTime authDate = new DateTime(2011, 02, 09, 17, 30, 10);

            XmlDocument xmlDoc = new XmlDocument();
            // Order data holding one Orders record of 13 fields, OrderId through LineDisc; it
            // becomes the document's XML body.
            xmlDoc.LoadXml(@"<?xml version=""1.0""?><DATA><RECORDS id=""Orders""><RECORD timestamp=""19:49:43:672""><FIELD name=""OrderId""><VALUES><VALUE>WEB0234</VALUE></VALUES></FIELD><FIELD name=""CustomerId""><VALUES><VALUE>1400</VALUE></VALUES></FIELD><FIELD name=""ShipDate""><VALUES><VALUE>12/08/2010 00:00:00</VALUE></VALUES></FIELD><FIELD name=""OrderComments""><VALUES><VALUE>Please ship complete.</VALUE></VALUES></FIELD><FIELD name=""OrderTotal""><VALUES><VALUE>377.9</VALUE></VALUES></FIELD><FIELD name=""PaymentAmount""><VALUES><VALUE>377.9</VALUE></VALUES></FIELD><FIELD name=""SalesPerson""><VALUES><VALUE>SP</VALUE></VALUES></FIELD><FIELD name=""LineNo""><VALUES><VALUE>1</VALUE></VALUES></FIELD><FIELD name=""ItemNo""><VALUES><VALUE>A11050</VALUE></VALUES></FIELD><FIELD name=""Description""><VALUES><VALUE>Mini Lights</VALUE></VALUES></FIELD><FIELD name=""Qty""><VALUES><VALUE>2</VALUE></VALUES></FIELD><FIELD name=""Price""><VALUES><VALUE>7.5</VALUE></VALUES></FIELD><FIELD name=""LineDisc""><VALUES><VALUE>3.1</VALUE></VALUES></FIELD></RECORD></RECORDS></DATA>");

            // Marked Closed, with USERONE as the user id and USERTWO as the last updater.
            WorkflowDocument doc = new WorkflowDocument(builder)
            {
                Created = updDate,
                NaturalId = "PO888811111",
                Definition = wkflowDef,
                Status = WorkflowDocumentStatus.Closed,
                Updated = authDate,
                UpdatedBy = "USERTWO",
                UserId = "USERONE",
                Document = xmlDoc
            };
            #endregion

            #region Create attachments

            // The attachment is typed as application/pdf, to match the file whose stream is
            // assigned to it below.
            WorkflowDocumentAttachment attach = new WorkflowDocumentAttachment()
            {
                Description = "Doc Desc",
                User = "USERONE",
                DocumentType = "application/pdf"
            };



            using (FileStream fs = File.Open(@"G:\Personal\Software\IntMan\Pelrobex.Test\Resources\WkFlowPDFDocAttachTest.pdf", FileMode.Open, FileAccess.Read))
            {
                attach.DocumentImage = fs;
            }

            // Added to the document's Attachments collection, so the viewer gets the attachment
            // through the document itself.
            doc.Attachments.Add(attach);
            #endregion
            return doc;
        }
    }
}
