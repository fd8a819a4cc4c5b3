/*
 * Shows the notes control for one stored workflow document. Page_Init captures the current session
 * builder. Page_Load registers jQuery on every request, and on the first request only it calls
 * LoadNote. LoadNote fetches the document through that builder and hands it to the control.
 */
using System;
using System.Threading;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using Pelrobex.Utils.OM;
using Pelrobex.Utils.Entities;
using Pelrobex.Resources;
using System.Xml;

namespace Pelrobex.IManWebUI.Test
{
    public partial class WorkflowNoteTest : System.Web.UI.Page
    {
        /// <summary>
        /// Assigned in Page_Init, which runs before Page_Load, so LoadNote can use it without a
        /// null check.
        /// </summary>
        private ISessionBuilder _builder;

        protected void Page_Init(object sender, EventArgs e)
        {
            _builder = SessionBuilderFactory.CurrentBuilder;
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            Page.ClientScript.RegisterClientScriptInclude("JQUERY", Page.ResolveClientUrl("~/jscript/jquery.min.js"));
            // Postbacks skip LoadNote, so the document is fetched and assigned once per page visit
            // rather than on every request.
            if (!IsPostBack)
            {
                LoadNote();
            }
        }

        private void LoadNote()
        {
            // The fixed key 354 ties the page to one document already stored, and the control
            // receives whatever Retrieve returns for that key.
            WorkflowNote.Document = HibernateQuery.Retrieve<WorkflowDocument>(_builder, 354);
        }

        private WorkflowDocument CreateWorkflowDocument()
        {
            WorkflowDocument doc = new WorkflowDocument(_builder)
            {
                NaturalId = "IN8899192",
                Definition = HibernateQuery.Retrieve<WorkflowDefinition>(_builder, "SIMPLEWORKFLOWROUTE"),
                Status = WorkflowDocumentStatus.Closed,
                UpdatedBy = "USERTWO",
                UserId = "USERONE",
                Document = CreateDocument(),
            };

            WorkflowNote note = new WorkflowNote { Note = "New Notes1234", UserId = "USERONE" };
            doc.Notes.Add(note);
            note = new WorkflowNote { Note = "This is a really long note to test line breaks and other wrapping mechanisms", UserId = "USERTHREE" };
            doc.Notes.Add(note);
            note = new WorkflowNote { Note = "This is another really long note to test line breaks and other wrapping mechanisms", UserId = "USERTHREE" };
            doc.Notes.Add(note);
            note = new WorkflowNote { Note = "2nd Notes567", UserId = "USERTHREE" };
            doc.Notes.Add(note);
            note = new WorkflowNote { Note = "Resubmitted for re-authorisation and re-entering and re-approval.", UserId = "USERONE" };
            doc.Notes.Add(note);
            Thread.Sleep(1000);
            note = new WorkflowNote { Note = "This is a note to test an invalid or deleted user; this should appear last.", UserId = "USERFOUR" };
            doc.Notes.Add(note);

            return doc;
        }

        private XmlDocument CreateDocument()
        {
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.LoadXml(@"<?xml version=""1.0""?><DATA><RECORDS id=""Orders""><RECORD timestamp=""19:49:43:672""><FIELD name=""OrderId""><VALUES><VALUE>WEB0234</VALUE></VALUES></FIELD><FIELD name=""CustomerId""><VALUES><VALUE>1400</VALUE></VALUES></FIELD><FIELD name=""ShipDate""><VALUES><VALUE>12/08/2010 00:00:00</VALUE></VALUES></FIELD><FIELD name=""OrderComments""><VALUES><VALUE>Please ship complete.</VALUE></VALUES></FIELD><FIELD name=""OrderTotal""><VALUES><VALUE>377.9</VALUE></VALUES></FIELD><FIELD name=""PaymentAmount""><VALUES><VALUE>377.9</VALUE></VALUES></FIELD><FIELD name=""SalesPerson""><VALUES><VALUE>SP</VALUE></VALUES></FIELD><FIELD name=""LineNo""><VALUES><VALUE>1</VALUE></VALUES></FIELD><FIELD name=""ItemNo""><VALUES><VALUE>A11050</VALUE></VALUES></FIELD><FIELD name=""Description""><VALUES><VALUE>Mini Lights</VALUE></VALUES></FIELD><FIELD name=""Qty""><VALUES><VALUE>2</VALUE></VALUES></FIELD><FIELD name=""Price""><VALUES><VALUE>7.5</VALUE></VALUES></FIELD><FIELD name=""LineDisc""><VALUES><VALUE>3.1</VALUE></VALUES></FIELD></RECORD></RECORDS></DATA>");
            return xmlDoc;
        }
    }
}
