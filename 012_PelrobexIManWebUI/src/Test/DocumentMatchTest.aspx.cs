/*
 * Drives a test page for a dynamically created document-matcher lookup control. On every request,
 * a sample workflow document is cached in session state, and the lookup control is rebuilt under a
 * fixed ID. On the first GET the control also receives a default value. The DynUIBtn handler finds
 * the control again by that ID and shows its current value in a label. The sample document carries
 * an Orders record and a set of notes, and is built once per session.
 */
using System;
using System.Web;
using System.Web.Script.Serialization;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Xml.Serialization;
using System.Xml;
using System.Xml.Xsl;
using System.Linq;
using System.Threading;
using Pelrobex.Log;
using Pelrobex.Resources;
using Pelrobex.Utils.OM;
using Pelrobex.Data.Transform;
using Pelrobex.Membership;
using Pelrobex.Utils.Entities;
using Pelrobex.IManWebUI.DynamicUI;
using Pelrobex.IManWebUI.Workflow;
using WorkflowNote = Pelrobex.Utils.Entities.WorkflowNote;


namespace Pelrobex.IManWebUI.Test
{
    public partial class DocumentMatchTest : Page
    {
        /// <summary>
        /// Set in Page_Init, which runs before Page_Load. It is therefore ready when LoadDocument
        /// calls CreateWorkflowDocument.
        /// </summary>
        private ISessionBuilder _builder = null;
        /// <summary>
        /// The fixed ID lets ASP.NET match posted data to the dynamically added control on each
        /// request. It also lets DynUIBtn_Click locate the control with FindControl.
        /// </summary>
        private const string FB_CTL_ID = "DocMatchCtl";
        protected TextBox UserId;
        protected Button ReloadBtn;
        protected PlaceHolder DynUIPlaceholder;
        protected Button DynUIBtn;
        protected Label DynUIValue;

        protected void Page_Init(object sender, EventArgs e)
        {
            _builder = SessionBuilderFactory.CurrentBuilder;
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            //Load the document into the session to cache repeated db hits.
            LoadDocument();

            // Dynamically added controls are not kept by ASP.NET between requests, so this control
            // is rebuilt on every load, postbacks included, under the same ID.
            CreateDynamicCtl();
        }

        private void CreateDynamicCtl()
        {
            // The as-cast returns null if the factory's eLookup control is not a
            // DocumentMatcherUIControl. The ID assignment below would then throw
            // NullReferenceException.
            DocumentMatcherUIControl documentLookupCtl =
                DynamicUIFactory.GenerateUIInstance(DynamicFieldType.eLookup) as
                    DocumentMatcherUIControl;

            documentLookupCtl.ID = FB_CTL_ID;
            documentLookupCtl.InternalFieldId = "DynLookupFld";
            documentLookupCtl.InstanceId = 5;
            documentLookupCtl.AllowNoMatch = true;
            documentLookupCtl.FilterField = "Supplier";
            documentLookupCtl.FormatControlType = DynamicUI.eRuntimeFormat.eFormFormat;
            documentLookupCtl.IsContextual = true;

            //set default value if ctl has no data posted AND ctl value CANNOT be loaded
            //from post.
            
            DynUIPlaceholder.Controls.Add(documentLookupCtl);

            
            // The default "1400" is applied only on the first GET. On postbacks the value is left
            // to what the control loads from the request.
            if (!IsPostBack)
            {
                documentLookupCtl.Value = "1400";
            }
        }

        protected void ReloadBtn_Click(object sender, EventArgs e)
        {
        }

        
        /// <summary>
        /// Click handlers run after Page_Load, so the control has already been re-added and
        /// FindControl can locate it. If FindControl returns null, or the control's Value is null,
        /// this line throws.
        /// </summary>
        protected void DynUIBtn_Click(object sender, EventArgs e)
        {
            UIControl documentLookupCtl =
                DynUIPlaceholder.FindControl(FB_CTL_ID) as
                    DocumentMatcherUIControl;

            DynUIValue.Text = documentLookupCtl.Value.ToString();
        }

        /// <summary>
        /// Returns the document cached under the session key WKFLOWDOC. A new document is built and
        /// stored only when the session has none, so the note building and its one-second pause
        /// happen once per session.
        /// </summary>
        private WorkflowDocument LoadDocument()
        {
            WorkflowDocument document = HttpSessionHelper.GetSessionVariable("WKFLOWDOC") as
                                        WorkflowDocument;

            if (document == null)
            {
                document = CreateWorkflowDocument();
                HttpSessionHelper.SetSessionVariable("WKFLOWDOC", document);
            }

            return document;
        }

        private WorkflowDocument CreateWorkflowDocument()
        {
            // The definition is fetched by its key through _builder, and the XML data comes from
            // CreateDocument.
            WorkflowDocument document =
                new WorkflowDocument(_builder)
                {
                    NaturalId = "IN8899192",
                    Definition = HibernateQuery.Retrieve<WorkflowDefinition>(_builder, "SIMPLEWORKFLOWROUTE"),
                    Status = WorkflowDocumentStatus.Posted,
                    UpdatedBy = "JIMBOB",
                    UserId = "JAMES",
                    Document = CreateDocument()
                };

            WorkflowNote note = new WorkflowNote
            {
                Note = "New Notes1234",
                UserId = "JAMES"
            };
            // Six notes are appended in a fixed order, mixing short and long texts that test
            // wrapping and coming from several user ids.
            document.Notes.Add(note);

            note = new WorkflowNote
            {
                Note = "This is a really long note to test line breaks and other wrapping mechanisms",
                UserId = "TESTUSER"
            };
            document.Notes.Add(note);

            note = new WorkflowNote
            {
                Note = "This is another really long note to test line breaks and other wrapping mechanisms",
                UserId = "TESTUSER"
            };
            document.Notes.Add(note);

            note = new WorkflowNote
            {
                Note = "2nd Notes567",
                UserId = "TESTUSER"
            };
            document.Notes.Add(note);

            note = new WorkflowNote
            {
                Note = "Resubmitted for re-authorisation and re-entering and re-approval.",
                UserId = "JAMES"
            };

            document.Notes.Add(note);

            // Blocks the request thread for one second before the last note is created. That
            // note's own text expects it to be listed after the others.
            Thread.Sleep(1000);
            note = new WorkflowNote
            {
                Note = "This is a note to test an invalid or deleted user; this should appear last.",
                UserId = "JASON"
            };

            document.Notes.Add(note);

            return document;
        }

        private XmlDocument CreateDocument()
        {
            XmlDocument document = new XmlDocument();

            // Holds a single Orders record of flat fields. Its CustomerId of 1400 equals the
            // default the lookup control receives on first load.
            document.LoadXml("<?xml version=\"1.0\"?><DATA><RECORDS id=\"Orders\"><RECORD timestamp=\"19:49:43:672\"><FIELD name=\"OrderId\"><VALUES><VALUE>WEB0234</VALUE></VALUES></FIELD><FIELD name=\"CustomerId\"><VALUES><VALUE>1400</VALUE></VALUES></FIELD><FIELD name=\"ShipDate\"><VALUES><VALUE>12/08/2010 00:00:00</VALUE></VALUES></FIELD><FIELD name=\"OrderComments\"><VALUES><VALUE>Please ship complete.</VALUE></VALUES></FIELD><FIELD name=\"OrderTotal\"><VALUES><VALUE>377.9</VALUE></VALUES></FIELD><FIELD name=\"PaymentAmount\"><VALUES><VALUE>377.9</VALUE></VALUES></FIELD><FIELD name=\"SalesPerson\"><VALUES><VALUE>SP</VALUE></VALUES></FIELD><FIELD name=\"LineNo\"><VALUES><VALUE>1</VALUE></VALUES></FIELD><FIELD name=\"ItemNo\"><VALUES><VALUE>A11050</VALUE></VALUES></FIELD><FIELD name=\"Description\"><VALUES><VALUE>Mini Lights</VALUE></VALUES></FIELD><FIELD name=\"Qty\"><VALUES><VALUE>2</VALUE></VALUES></FIELD><FIELD name=\"Price\"><VALUES><VALUE>7.5</VALUE></VALUES></FIELD><FIELD name=\"LineDisc\"><VALUES><VALUE>3.1</VALUE></VALUES></FIELD></RECORD></RECORDS></DATA>");

            return document;
        }
    }
}
