/*
 * A test page keeps one workflow document in the session and shows a dynamic lookup control whose
 * value is read back on a button click. Page_Init captures the current session builder, and the
 * document is built with it the first time it is needed. The document carries an open status, a
 * workflow definition read by name, six notes from three users, and an XML order record whose
 * customer id matches the lookup's initial value.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using Pelrobex.Utils.UriSchemes;
using Pelrobex.IManWebUI;
using Pelrobex.Utils;
using System.Linq;
using System.Xml;
using System.Web.Security;
using Pelrobex.IManWebUI.Controls;
using Pelrobex.IManWebUI.DynamicUI;
using Pelrobex.Utils.Entities;
using System.Threading;
using Pelrobex.Utils.OM;
using Pelrobex.Utils.Collections;
using Pelrobex.Resources;

namespace Pelrobex.IManWebUI.Test
{
    public partial class FlexBoxLookupTest : Page
    {
        private const string FB_CTL_ID = "FlexBoxCtl";
        /// <summary>
        /// This is set in Page_Init, which ASP.NET runs before Page_Load, so it is ready when
        /// CreateWorkflowDocument uses it.
        /// </summary>
        private ISessionBuilder _builder;

        protected void Page_Init(object sender, EventArgs e)
        {
            this._builder = SessionBuilderFactory.CurrentBuilder;
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            // This ensures the session holds the workflow document before the lookup control is
            // built. The document is created only when the session has none.
            WorkflowDocument wfDoc = LoadDocument();

            CreateDynamicCtl();
        }

        private void CreateDynamicCtl()
        {
            // The lookup is rebuilt and added on every request so that ASP.NET can restore its
            // state on postback and DynUIBtn_Click can find it by ID.
            var instance = (LookupUIControl)(DynamicUIFactory.GenerateUIInstance(DynamicFieldType.eLookup));
            {
                instance.ID = FB_CTL_ID;
                instance.InternalFieldId = "DynLookupFld";
                instance.LookupId = "YSUPPLIER";
                instance.DataField = "VENDORID";
                instance.DescriptionField = "VENDNAME";
                instance.FormatControlType = eRuntimeFormat.eFormFormat;
                instance.IsContextual = true;
                instance.SelectBehaviour = true;
                DynUIPlaceholder.Controls.Add(instance);

                if (!IsPostBack)
                {
                    // "1400" matches the CustomerId value in the XML record from CreateDocument.
                    // It is set only on the first request, so a posted selection is kept.
                    instance.Value = "1400";
                }
            }
        }

        protected void ReloadBtn_Click(object sender, EventArgs e)
        {

        }

        protected void DynUIBtn_Click(object sender, EventArgs e)
        {
            LookupUIControl instance = (LookupUIControl)DynUIPlaceholder.FindControl(FB_CTL_ID);
            DynUIValue.Text = instance.Value.ToString();
        }

        private WorkflowDocument LoadDocument()
        {
            // We want to hold a single instance of the document
            WorkflowDocument rv = HttpSessionHelper.GetSessionVariable("WKFLOWDOC") as WorkflowDocument;
            // The session variable may be absent, or it may not be a WorkflowDocument, which "as"
            // also turns into null. In either case a new document is built and stored under the
            // same key, so later requests reuse it.
            if (rv == null)
            {
                rv = CreateWorkflowDocument();
                HttpSessionHelper.SetSessionVariable("WKFLOWDOC", rv);
            }

            return rv;
        }

        private WorkflowDocument CreateWorkflowDocument()
        {
            WorkflowDocument rv = new WorkflowDocument(this._builder);
            rv.NaturalId = "IN8899192";
            // The workflow definition named "SIMPLEWORKFLOWROUTE" is retrieved through the same
            // builder held in _builder.
            rv.Definition = HibernateQuery.Retrieve<WorkflowDefinition>(_builder, "SIMPLEWORKFLOWROUTE");
            rv.Status = WorkflowDocumentStatus.Open;
            rv.UpdatedBy = "OPERATOR1";
            rv.UserId = "USERONE";
            rv.Document = CreateDocument();
            WorkflowNote note = new WorkflowNote();
            note.Note = "New Notes1234";
            note.UserId = "USERONE";
            rv.Notes.Add(note);
            note = new WorkflowNote();
            note.Note = "This is a really long note to test line breaks and other wrapping mechanisms";
            note.UserId = "USERTWO";
            rv.Notes.Add(note);
            note = new WorkflowNote();
            note.Note = "This is another really long note to test line breaks and other wrapping mechanisms";
            note.UserId = "USERTWO";
            rv.Notes.Add(note);
            note = new WorkflowNote();
            note.Note = "2nd Notes567";
            note.UserId = "USERTWO";
            rv.Notes.Add(note);
            note = new WorkflowNote();
            note.Note = "Resubmitted for re-authorisation and re-entering and re-approval.";
            note.UserId = "USERONE";
            rv.Notes.Add(note);
            // This pauses for one second before the sixth note is created, putting that gap
            // between it and the five notes before it. The note's own text says it should appear
            // last.
            Thread.Sleep(1000);
            note = new WorkflowNote();
            note.Note = "This is a note to test an invalid or deleted user; this should appear last.";
            note.UserId = "USERTHREE";
            rv.Notes.Add(note);

            return rv;
        }

        private XmlDocument CreateDocument()
        {
            XmlDocument rv = new XmlDocument();
            // The XML holds one RECORDS element with id "Orders" and a single RECORD, where each
            // FIELD carries its values in VALUES/VALUE. For example, OrderTotal and PaymentAmount
            // are both 377.9. LoadXml throws XmlException if the text is not well-formed.
            rv.LoadXml(
@"<?xml version=""1.0""?><DATA><RECORDS id=""Orders""><RECORD timestamp=""19:49:43:672""><FIELD name=""OrderId""><VALUES><VALUE>WEB0234</VALUE></VALUES></FIELD><FIELD name=""CustomerId""><VALUES><VALUE>1400</VALUE></VALUES></FIELD><FIELD name=""ShipDate""><VALUES><VALUE>12/08/2010 00:00:00</VALUE></VALUES></FIELD><FIELD name=""OrderComments""><VALUES><VALUE>Please ship complete.</VALUE></VALUES></FIELD><FIELD name=""OrderTotal""><VALUES><VALUE>377.9</VALUE></VALUES></FIELD><FIELD name=""PaymentAmount""><VALUES><VALUE>377.9</VALUE></VALUES></FIELD><FIELD name=""SalesPerson""><VALUES><VALUE>SP</VALUE></VALUES></FIELD><FIELD name=""LineNo""><VALUES><VALUE>1</VALUE></VALUES></FIELD><FIELD name=""ItemNo""><VALUES><VALUE>A11050</VALUE></VALUES></FIELD><FIELD name=""Description""><VALUES><VALUE>Mini Lights</VALUE></VALUES></FIELD><FIELD name=""Qty""><VALUES><VALUE>2</VALUE></VALUES></FIELD><FIELD name=""Price""><VALUES><VALUE>7.5</VALUE></VALUES></FIELD><FIELD name=""LineDisc""><VALUES><VALUE>3.1</VALUE></VALUES></FIELD></RECORD></RECORDS></DATA>");
            return rv;
        }
    }
}
