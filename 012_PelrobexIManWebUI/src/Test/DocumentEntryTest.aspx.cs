/*
 * Builds a sample invoice workflow document and stores it in the shared workflow document helper,
 * so an edit form can show it on a test page. On the first GET, and only while the helper holds no
 * document, Page_Load parses the embedded job definition and takes its top-level transform. It
 * then looks up the first persisted workflow instance for that job. GenerateNewDocument combines
 * the instance's workflow definition with a fresh transaction built from the transform's top
 * record. Later requests and postbacks reuse the document already held by the helper.
 * CreateDocument offers a second way to build a document, from a transaction structure and a
 * definition fetched by key.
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
using Pelrobex.Log;
using Pelrobex.Utils.OM;
using Pelrobex.Data.Transform;
using Pelrobex.Membership;
using Pelrobex.Utils.Entities;
using Pelrobex.JobDefinition;
using Pelrobex.Resources;
using Pelrobex.IManWebUI.Workflow;

namespace Pelrobex.IManWebUI.Test
{
    public partial class DocumentEntryTest : Page
    {
        /// <summary>
        /// Job definition parsed on first load. Its single TRANSFORM has an empty parentid, which
        /// is what Page_Load selects it by. The transform holds an Invoice record and an
        /// InvoiceDetails child record. Their FIELD attributes carry the workflow settings and
        /// formulas: for example, InvoiceTotal sums LineTotal over InvoiceDetails, and LineTotal
        /// adds TaxAmount unless the supplier's tax-included switch is set. The escaped CRLF pairs
        /// only format the text inside the string.
        /// </summary>
        private const string JOB_DEF = "<MAPPING version=\"1.6\">\r\n  <OPTIONS>\r\n    <OPTION name=\"id\" value=\"YCOINV\" />\r\n    <OPTION name=\"name\" value=\"YCO A/P Invoice Workflow\" />\r\n    <OPTION name=\"comment\" value=\"\" />\r\n    <OPTION name=\"actiontransformfail\" value=\"1\" />\r\n    <OPTION name=\"actiontransformerror\" value=\"1\" />\r\n  </OPTIONS>\r\n  <TRANSFORMS>\r\n    <TRANSFORM id=\"Generate\" parentid=\"\" type=\"14\" hashcode=\"MUJQRFXJ\" priority=\"1\" top=\"119\" left=\"81\">\r\n      <AUDIT>\r\n        <OPTIONS>\r\n          <OPTION name=\"logstart\" value=\"False\" />\r\n          <OPTION name=\"logend\" value=\"False\" />\r\n          <OPTION name=\"rptwarnings\" value=\"False\" />\r\n          <OPTION name=\"rptgroup\" value=\"RptGrp\" />\r\n          <OPTION name=\"summaryhdr\" value=\"\" />\r\n          <OPTION name=\"auditsummary\" list=\"1\">\r\n            <VALUES>\r\n            </VALUES>\r\n          </OPTION>\r\n          <OPTION name=\"actiontransformerror\" value=\"1\" />\r\n        </OPTIONS>\r\n      </AUDIT>\r\n      <OPTIONS>\r\n      </OPTIONS>\r\n      <WORKFLOW>\r\n        <OPTIONS>\r\n          <OPTION name=\"wkflowid\" value=\"YCOINV\" />\r\n        </OPTIONS>\r\n      </WORKFLOW>\r\n      <TRANSFORMDETAIL>\r\n        <RECORDS>\r\n          <RECORD id=\"Invoice\" parentid=\"\" hashcode=\"55429233\">\r\n            <FIELD name=\"WorkflowGroup\" type=\"3\" hashcode=\"KKIXOPL\" wkflowtype=\"8\" wkflowdef=\"groupId:\" fmtname=\"Workflow Group\" />\r\n            <FIELD name=\"CompanyId\" type=\"3\" hashcode=\"HHSZXOPL\" wkflowtype=\"7\" wkflowdef=\"formula:%Invoice.WorkflowGroup.COID|frcupdate:true\" fmtname=\"Company Id\" />\r\n            <FIELD name=\"Supplier\" type=\"3\" hashcode=\"ISRFHJUH\" wkflowtype=\"5\" wkflowdef=\"lookupid:YSUPPLIER|datafld:VENDORID|descfld:VENDNAME|disponlydesc:false|mustselect:true|selectbehaviour:false\" fmtname=\"Supplier\" />\r\n            <FIELD name=\"Document\" type=\"3\" hashcode=\"FQTDHTKQ\" wkflowtype=\"1\" wkflowdef=\"length:12|mustselect:true\" naturalid=\"true\" fmtname=\"Document\" />\r\n            <FIELD name=\"PONumber\" type=\"3\" hashcode=\"FQTDHTKQ\" wkflowtype=\"1\" wkflowdef=\"length:12|\" fmtname=\"PO Number\" />\r\n            <FIELD name=\"InvoiceDate\" type=\"4\" hashcode=\"KLNNTPLS\" wkflowtype=\"3\" wkflowdef=\"format:dd/mm/yyyy|\" fmtname=\"Invoice Date\" />\r\n            <FIELD name=\"Description\" type=\"3\" hashcode=\"ZILEZHDH\" wkflowtype=\"1\" wkflowdef=\"length:60|\" fmtname=\"Description\" />\r\n            <FIELD name=\"InvoiceTotal\" type=\"2\" hashcode=\"JJLEZHDH\" wkflowtype=\"2\" wkflowdef=\"decimals:2|min:-9999999|max:9999999|format:0.00|formula:sum('LineTotal', 'InvoiceDetails')|frcupdate:true\" enabled=\"false\" fmtname=\"Invoice Total\" />\r\n            <FIELD name=\"Currency\" type=\"3\" hashcode=\"JJLEZHDH\" wkflowtype=\"1\" wkflowdef=\"length:6|formula:%Invoice.Supplier.CURNCODE\" enabled=\"false\" fmtname=\"Currency\" />\r\n            <FIELD name=\"SYS.DOCIMAGE1\" type=\"5\" hashcode=\"HHSJDJD\" wkflowtype=\"100\" />\r\n            <FIELD name=\"SYS.DOCIMAGEPROP1\" type=\"3\" hashcode=\"LLSAOSHS\" wkflowtype=\"100\" />\r\n          </RECORD>\r\n          <RECORD id=\"InvoiceDetails\" parentid=\"Invoice\" hashcode=\"55411233\">\r\n            <FIELD name=\"Distribution\" type=\"3\" hashcode=\"ISRFHJUH\" wkflowtype=\"5\" wkflowdef=\"lookupid:YDIST|datafld:DISTID|descfld:TEXTDESC|disponlydesc:false|depgrp:DistCode|mustselect:true|selectbehaviour:false\" fmtname=\"Distribution\" />\r\n            <FIELD name=\"Description\" type=\"3\" hashcode=\"ISRFHJYY\" wkflowtype=\"1\" wkflowdef=\"length:60|formula:%Distribution.TEXTDESC|depgrp:DistCode\" fmtname=\"Description\" />\r\n            <FIELD name=\"Amount\" type=\"2\" hashcode=\"FQTDHTKQ\" wkflowtype=\"2\" wkflowdef=\"decimals:2|min:-9999999|max:9999999|format:0.00|selectbehaviour:true\" fmtname=\"Amount\" />\r\n            <FIELD name=\"TaxCode\" type=\"1\" hashcode=\"FQTDHTKQ\" wkflowtype=\"5\" wkflowdef=\"lookupid:YTAX|datafld:CLASS|descfld:[DESC]|disponlydesc:false|formula:formula:%Invoice.Supplier.TAXCLASS1|selectbehaviour:true\" fmtname=\"Tax Code\" />\r\n            <FIELD name=\"TaxAmount\" type=\"2\" hashcode=\"JJLEZDSA\" wkflowtype=\"2\" wkflowdef=\"decimals:2|min:-9999999|max:9999999|format:0.00|formula:if(%Invoice.Supplier.SWTXINC1) {%InvoiceDetails.Amount * (1-(1/(1+ %InvoiceDetails.TaxCode.ITEMRATE1/100))) } else { %InvoiceDetails.Amount * %InvoiceDetails.TaxCode.ITEMRATE1/100 }\" fmtname=\"Tax Amount\" />\r\n            <FIELD name=\"LineTotal\" type=\"2\" hashcode=\"JJLEZDSA\" wkflowtype=\"2\" wkflowdef=\"decimals:2|min:-9999999|max:9999999|format:0.00|formula:if(%Invoice.Supplier.SWTXINC1) { %InvoiceDetails.Amount } else { %InvoiceDetails.Amount + %InvoiceDetails.TaxAmount }\" enabled=\"false\" fmtname=\"Extended Amt.\" />\r\n          </RECORD>\r\n        </RECORDS>\r\n      </TRANSFORMDETAIL>\r\n    </TRANSFORM>\r\n   </TRANSFORMS>\r\n  <RPTGRPS>\r\n    <RPTGRP id=\"RptGrp\" hashcode=\"rshlxebp\">\r\n      <OPTIONS>\r\n        <OPTION name=\"emailsubject\" value=\"Integration Manager Processing Results\" />\r\n        <OPTION name=\"emailgroup\" value=\"1\" />\r\n      </OPTIONS>\r\n    </RPTGRP>\r\n  </RPTGRPS>\r\n</MAPPING>";
        protected EditForm EditForm;

        protected void Page_Load(object sender, EventArgs e)
        {
            // Runs on every request, postbacks included. Registering under the fixed key "JQUERY"
            // means the include is emitted once, even if it is registered again under that key.
            Page.ClientScript.RegisterClientScriptInclude("JQUERY", Page.ResolveClientUrl("~/jscript/jquery.min.js"));

            // A document is built only on the first GET and only when the helper holds none. Later
            // requests and postbacks therefore keep working on the same document and any edits
            // made to it.
            if (!IsPostBack && WorkflowDocumentHelper.CurrentWorkflowDocument == null)
            {
                //load the job definition
                XmlDocument xmlDoc = new XmlDocument();
                // LoadXml throws XmlException if the constant is not well-formed XML. The parsed
                // tree is then handed to JobDefinition, which reads its transforms.
                xmlDoc.LoadXml(JOB_DEF);
                JobDefinition.JobDefinition jobDef = new JobDefinition.JobDefinition(xmlDoc);

                //load the workflow instance
                TransformDefinition transformDef = jobDef.TransformsByParent(string.Empty)[0];

                // transformDef is the first transform whose parent id is empty, which here is the
                // Generate transform in JOB_DEF. Indexing with [0] throws if no such transform
                // exists. The definition is stored in the helper together with the document that
                // is built from it.
                WorkflowDocumentHelper.CurrentTransformDefinition = transformDef;

                // This query is deferred: it reaches the database only when First is called below.
                // First throws InvalidOperationException if no instance has this job's JobId, so
                // at least one matching instance must already be persisted.
                var instances = from t in HibernateQuery.Query<WorkflowInstance>(SessionBuilderFactory.CurrentBuilder) where t.JobId == jobDef.JobId select t;

                WorkflowDocumentHelper.CurrentTransformDefinition = transformDef;
                // Only the first matching instance is used, and its workflow definition becomes
                // the document's definition.
                WorkflowDocumentHelper.CurrentWorkflowDocument = GenerateNewDocument(transformDef, instances.First());
            }
        }

        /// <summary>
        /// Combines a job instance with a transform definition. The instance supplies the workflow
        /// definition, and the transform's top record definition shapes the new transaction's data.
        /// </summary>
        private WorkflowDocument GenerateNewDocument(TransformDefinition tfmDef, WorkflowInstance instance)
        {
            WorkflowDefinition workflowDef = instance.Definition;

            //	Generate a new transformation
            Transaction transformation = TransactionFactory.CreateTransaction(tfmDef.TopRecordDefinition, true, Pelrobex.Workflow.WorkflowServices.ConfigurationServices);

            // Document is set to the transaction's owner XmlDocument, meaning the whole tree that
            // contains transformation.Data, not the data node alone. UserId comes from the current
            // membership user, and the status starts as Posted.
            WorkflowDocument document = new WorkflowDocument
            {
                UserId = MembershipHelper.GetCurrentUserId(),
                Definition = workflowDef,
                Status = WorkflowDocumentStatus.Posted,
                Document = transformation.Data.OwnerDocument
            };

            return document;
        }

        /// <summary>
        /// Differs from GenerateNewDocument in two ways. It fetches the workflow definition by the
        /// key SIMPLEWORKFLOWROUTE instead of taking it from a job instance. It also stores a
        /// separate transaction structure as the document instead of the transaction's own owner
        /// document. The natural id and user fields are fixed test values.
        /// </summary>
        private WorkflowDocument CreateDocument(TransformDefinition tfmDef)
        {
            WorkflowDefinition workflowDef = HibernateQuery.Retrieve<WorkflowDefinition>(SessionBuilderFactory.CurrentBuilder, "SIMPLEWORKFLOWROUTE");

            XmlDocument transformationStruct = TransactionFactory.CreateTransactionStructure();
            Transaction transformation = TransactionFactory.CreateTransaction(tfmDef.TopRecordDefinition, Pelrobex.Workflow.WorkflowServices.ConfigurationServices);
            // The structure must exist before the insert, because the transaction is placed inside
            // it. The document built below stores that structure, so the transaction reaches the
            // document only through this insert.
            TransactionFactory.InsertTransaction(transformationStruct, transformation);

            WorkflowDocument document = new WorkflowDocument(SessionBuilderFactory.CurrentBuilder)
            {
                NaturalId = "PO888811111",
                Definition = workflowDef,
                Status = WorkflowDocumentStatus.Posted,
                UpdatedBy = "TESTUSER",
                UserId = "TESTUSER",
                Document = transformationStruct
            };

            return document;
        }
    }
}
