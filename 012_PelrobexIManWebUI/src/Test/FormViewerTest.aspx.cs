/*
 * Builds an in-memory invoice transaction for the form viewer control from a hard-coded job
 * mapping. The mapping has one top-level transform, which holds an Invoice header record and an
 * InvoiceDetails child record. CreateTransaction parses the mapping and creates a header
 * transaction and two detail transactions from its record definitions. It fills each one from a
 * positional value array through SetFieldValuesToTran, then nests the details under the header.
 * The Transaction property runs this whole build on every read, and Page_Load triggers data
 * binding only on the first request.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Pelrobex.JobDefinition;
using System.Xml;
using Pelrobex.Data.Transform;

namespace Pelrobex.IManWebUI.Test
{
    public partial class FormViewerTest : Page
    {
        /// <summary>
        /// Field order within each RECORD sets the positions that the value arrays in
        /// CreateTransaction must follow. Invoice has 11 fields and InvoiceDetails has 6, and
        /// InvoiceDetails names Invoice as its parent.
        /// </summary>
        private const string JOB_DEF = @"<MAPPING version=""1.6"">
  <OPTIONS>
    <OPTION name=""id"" value=""YCOINV"" />
    <OPTION name=""name"" value=""YCO A/P Invoice Workflow"" />
    <OPTION name=""comment"" value="""" />
    <OPTION name=""actiontransformfail"" value=""1"" />
    <OPTION name=""actiontransformerror"" value=""1"" />
  </OPTIONS>
  <TRANSFORMS>
    <TRANSFORM id=""Generate"" parentid="""" type=""14"" hashcode=""MUJQRFXJ"" priority=""1"" top=""119"" left=""81"">
      <AUDIT>
        <OPTIONS>
          <OPTION name=""logstart"" value=""False"" />
          <OPTION name=""logend"" value=""False"" />
          <OPTION name=""rptwarnings"" value=""False"" />
          <OPTION name=""rptgroup"" value=""RptGrp"" />
          <OPTION name=""summaryhdr"" value="""" />
          <OPTION name=""auditsummary"" list=""1"">
            <VALUES>
            </VALUES>
          </OPTION>
          <OPTION name=""actiontransformerror"" value=""1"" />
        </OPTIONS>
      </AUDIT>
      <OPTIONS>
      </OPTIONS>
      <WORKFLOW>
        <OPTIONS>
          <OPTION name=""wkflowid"" value=""YCOINV"" />
        </OPTIONS>
      </WORKFLOW>
      <TRANSFORMDETAIL>
        <RECORDS>
          <RECORD id=""Invoice"" parentid="""" hashcode=""55429233"">
            <FIELD name=""WorkflowGroup"" type=""3"" hashcode=""KKIXOPL"" wkflowtype=""8"" wkflowdef=""groupId:"" fmtname=""Workflow Group"" />
            <FIELD name=""CompanyId"" type=""3"" hashcode=""HHSZXOPL"" wkflowtype=""7"" wkflowdef=""formula:%Invoice.WorkflowGroup.COID|frcupdate:true"" fmtname=""Company Id"" />
            <FIELD name=""Supplier"" type=""3"" hashcode=""ISRFHJUH"" wkflowtype=""5"" wkflowdef=""lookupid:YSUPPLIER|datafld:VENDORID|descfld:VENDNAME|disponlydesc:false|mustselect:true|selectbehaviour:false"" fmtname=""Supplier"" />
            <FIELD name=""Document"" type=""3"" hashcode=""FQTDHTKQ"" wkflowtype=""1"" wkflowdef=""length:12|mustselect:true"" naturalid=""true"" fmtname=""Document"" />
            <FIELD name=""PONumber"" type=""3"" hashcode=""FQTDHTKQ"" wkflowtype=""1"" wkflowdef=""length:12|"" fmtname=""PO Number"" />
            <FIELD name=""InvoiceDate"" type=""4"" hashcode=""KLNNTPLS"" wkflowtype=""3"" wkflowdef=""format:dd/mm/yyyy|"" fmtname=""Invoice Date"" />
            <FIELD name=""Description"" type=""3"" hashcode=""ZILEZHDH"" wkflowtype=""1"" wkflowdef=""length:60|"" fmtname=""Description"" />
            <FIELD name=""InvoiceTotal"" type=""2"" hashcode=""JJLEZHDH"" wkflowtype=""2"" wkflowdef=""decimals:2|min:-9999999|max:9999999|format:0.00|formula:sum('LineTotal', 'InvoiceDetails')|frcupdate:true"" enabled=""false"" fmtname=""Invoice Total"" />
            <FIELD name=""Currency"" type=""3"" hashcode=""JJLEZHDH"" wkflowtype=""1"" wkflowdef=""length:6|formula:%Invoice.Supplier.CURNCODE"" enabled=""false"" fmtname=""Currency"" />
            <FIELD name=""SYS.DOCIMAGE1"" type=""5"" hashcode=""HHSJDJD"" wkflowtype=""100"" />
            <FIELD name=""SYS.DOCIMAGEPROP1"" type=""3"" hashcode=""LLSAOSHS"" wkflowtype=""100"" />
          </RECORD>
          <RECORD id=""InvoiceDetails"" parentid=""Invoice"" hashcode=""55411233"">
            <FIELD name=""Distribution"" type=""3"" hashcode=""ISRFHJUH"" wkflowtype=""5"" wkflowdef=""lookupid:YDIST|datafld:DISTID|descfld:TEXTDESC|disponlydesc:false|depgrp:DistCode|mustselect:true|selectbehaviour:false"" fmtname=""Distribution"" />
            <FIELD name=""Description"" type=""3"" hashcode=""ISRFHJYY"" wkflowtype=""1"" wkflowdef=""length:60|formula:%Distribution.TEXTDESC|depgrp:DistCode"" fmtname=""Description"" />
            <FIELD name=""Amount"" type=""2"" hashcode=""FQTDHTKQ"" wkflowtype=""2"" wkflowdef=""decimals:2|min:-9999999|max:9999999|format:0.00|selectbehaviour:true"" fmtname=""Amount"" />
            <FIELD name=""TaxCode"" type=""1"" hashcode=""FQTDHTKQ"" wkflowtype=""5"" wkflowdef=""lookupid:YTAX|datafld:CLASS|descfld:[DESC]|disponlydesc:false|formula:formula:%Invoice.Supplier.TAXCLASS1|selectbehaviour:true"" fmtname=""Tax Code"" />
            <FIELD name=""TaxAmount"" type=""2"" hashcode=""JJLEZDSA"" wkflowtype=""2"" wkflowdef=""decimals:2|min:-9999999|max:9999999|format:0.00|formula:if(%Invoice.Supplier.SWTXINC1) {%InvoiceDetails.Amount * (1-(1/(1+ %InvoiceDetails.TaxCode.ITEMRATE1/100))) } else { %InvoiceDetails.Amount * %InvoiceDetails.TaxCode.ITEMRATE1/100 }"" fmtname=""Tax Amount"" />
            <FIELD name=""LineTotal"" type=""2"" hashcode=""JJLEZDSA"" wkflowtype=""2"" wkflowdef=""decimals:2|min:-9999999|max:9999999|format:0.00|formula:if(%Invoice.Supplier.SWTXINC1) { %InvoiceDetails.Amount } else { %InvoiceDetails.Amount + %InvoiceDetails.TaxAmount }"" enabled=""false"" fmtname=""Extended Amt."" />
          </RECORD>
        </RECORDS>
      </TRANSFORMDETAIL>
    </TRANSFORM>
   </TRANSFORMS>
  <RPTGRPS>
    <RPTGRP id=""RptGrp"" hashcode=""rshlxebp"">
      <OPTIONS>
        <OPTION name=""emailsubject"" value=""Integration Manager Processing Results"" />
        <OPTION name=""emailgroup"" value=""1"" />
      </OPTIONS>
    </RPTGRP>
  </RPTGRPS>
</MAPPING>";

        /// <summary>
        /// A constant value exposed to the page through a protected property; no code in this class
        /// reads it.
        /// </summary>
        protected string Location
        {
            get { return "untitled.rdl"; }
        }

        /// <summary>
        /// Nothing is cached here: each read reparses JOB_DEF and returns a new header transaction,
        /// so two reads give two separate objects.
        /// </summary>
        protected Transaction Transaction
        {
            get { return CreateTransaction(); }
        }


        protected void Page_Load(object sender, EventArgs e)
        {
            // Binding expressions on the page and its child controls are evaluated only on the
            // first request; postbacks skip DataBind, so Transaction is not rebuilt for them.
            if (!IsPostBack)
            {
                this.DataBind();
            }
        }

        private Transaction CreateTransaction()
        {
            // Each array is positional, so element i goes to field i of the record. For example,
            // invDetFields1 gives Distribution "DistId", Description "Desc", Amount 10, TaxCode 1,
            // TaxAmount 1 and LineTotal 11. The header array has 11 entries, one per Invoice
            // field, including a 10-byte array for the image field.
            object[] invFields = new object[] { "GRP", "CoId", "SupId", "DocId", "PONum", "01/10/2011", "Desc", 100.00m, "USD", new byte[10], "IMGPROP1" };
            object[] invDetFields1 = new object[] { "DistId", "Desc", 10, 1, 1, 11 };
            object[] invDetFields2 = new object[] { "DistId2", "Desc2", 20, 2, 2, 21 };

            XmlDocument defDoc = new XmlDocument();
            defDoc.LoadXml(JOB_DEF);
            JobDefinition.JobDefinition def = new JobDefinition.JobDefinition(defDoc);


            // An empty transaction structure; the header transaction is inserted into it below,
            // while the details go under the header instead.
            XmlDocument tranDoc = TransactionFactory.CreateTransactionStructure();
            // Takes the first transform whose parent id is empty. In JOB_DEF that is the only
            // transform, "Generate", and its top record definition is Invoice.
            TransformDefinition trDef = def.TransformsByParent(string.Empty)[0];
            Transaction topRecTran = TransactionFactory.CreateTransaction(trDef.TopRecordDefinition, Pelrobex.Workflow.WorkflowServices.ConfigurationServices);

            SetFieldValuesToTran(topRecTran, invFields);
            TransactionFactory.InsertTransaction(tranDoc, topRecTran);

            // Index 1 is positional and selects the second record in the transform,
            // InvoiceDetails; reordering the RECORD elements in JOB_DEF would change which
            // definition this picks.
            TransformRecordDefinition detRecDef = trDef.TransformRecords()[1];

            // Each detail row needs its own transaction created from the same definition; both are
            // inserted under topRecTran, which gives the header two child rows.
            Transaction detRecTran = TransactionFactory.CreateTransaction(detRecDef, Pelrobex.Workflow.WorkflowServices.ConfigurationServices);
            SetFieldValuesToTran(detRecTran, invDetFields1);
            TransactionFactory.InsertTransaction(topRecTran, detRecTran);

            Transaction detRecTran2 = TransactionFactory.CreateTransaction(detRecDef, Pelrobex.Workflow.WorkflowServices.ConfigurationServices);
            SetFieldValuesToTran(detRecTran2, invDetFields2);
            TransactionFactory.InsertTransaction(topRecTran, detRecTran2);

            // Returns the header rather than tranDoc, so a caller reaches the two detail rows
            // through the header.
            return topRecTran;
        }

        /// <summary>
        /// Copies values by index onto the transaction's fields in definition order. The loop is
        /// bounded by FieldCount, not values.Length, so a shorter array throws
        /// IndexOutOfRangeException and extra elements are ignored.
        /// </summary>
        private void SetFieldValuesToTran(Transaction transaction, object[] values)
        {
            for (int i = 0; i < transaction.FieldCount; i++)
            {
                object val = values[i];
                transaction.SetFieldValue(transaction.FieldName(i), val, true);
            }

        }
    }

}
