/*
 * Hosts one group selection control built at run time by a dynamic UI factory and shows its
 * current value when the button is clicked. Page_Load re-creates the control on every request,
 * postbacks included, under the same fixed ID. That lets DynUIBtn_Click find it in the placeholder
 * and read its value. The starting value is set only on the first request. GetGroupField parses an
 * inline transform fragment and returns its WorkflowGroup field definition.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Pelrobex.IManWebUI.DynamicUI;
using Pelrobex.JobDefinition;
using Pelrobex.Resources;

namespace Pelrobex.IManWebUI.Test
{
    public partial class GroupMaintenanceTest : Page
    {
        /// <summary>
        /// Shared by CreateDynamicCtl and DynUIBtn_Click; the click handler finds the control only
        /// by this ID, so both must use the same value.
        /// </summary>
        private const string GRP_CTL_ID = "GroupCtl";
        /// <summary>
        /// Runs on every request because ASP.NET does not keep controls added in code between
        /// requests. The control has to be added again on each postback before the click handler
        /// can find it.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            Page.ClientScript.RegisterClientScriptInclude("JQUERY", Page.ResolveClientUrl("~/jscript/jquery.min.js"));
            CreateDynamicCtl();
        }

        /// <summary>
        /// Looks the control up by ID instead of holding a reference, because each request creates
        /// a new instance; the cast requires the placeholder's control to be a GroupUIControl.
        /// </summary>
        protected void DynUIBtn_Click(object sender, EventArgs e)
        {
            var ctl = (GroupUIControl)DynUIPlaceholder.FindControl(GRP_CTL_ID);
            DynUIValue.Text = ctl.Value.ToString();
        }

        /// <summary>
        /// Asks the factory for a group-type control and sets its ID, internal field id, form
        /// format and contextual flag before adding it to the placeholder.
        /// </summary>
        private void CreateDynamicCtl()
        {
            var dynField = new TransformRecordFieldDynamicField(GetGroupField());
            var ctl = (GroupUIControl)DynamicUIFactory.GenerateUIInstance(DynamicFieldType.eGroup);
            ctl.ID = GRP_CTL_ID;
            ctl.InternalFieldId = "DynLookupFld";
            ctl.FormatControlType = eRuntimeFormat.eFormFormat;
            ctl.IsContextual = true;

            // Adding it to the placeholder puts it in the page's control tree, which is what lets
            // FindControl in the click handler reach it.
            DynUIPlaceholder.Controls.Add(ctl);

            // Only the first request seeds "66"; postbacks do not set the value here.
            if (!IsPostBack)
            {
                ctl.Value = "66";
            }

        }

        /// <summary>
        /// Parses the TRANSFORM fragment in DEF_STR, which has no surrounding MAPPING element. It
        /// returns the field named WorkflowGroup from the first entry of the parsed definition, and
        /// the first RECORD in the fragment is Invoice.
        /// </summary>
        private TransformRecordField GetGroupField()
        {
            const string DEF_STR = @"<TRANSFORM id=""Generate"" parentid="""" type=""14"" hashcode=""MUJQRFXJ"" priority=""1"" top=""119"" left=""81"">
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
          	        <FIELD name=""WorkflowGroup"" type=""3"" hashcode=""KKIXOPL"" wkflowtype=""8"" wkflowdef=""groupId:"" />
          	        <FIELD name=""CompanyId"" type=""3"" hashcode=""HHSZXOPL"" wkflowtype=""7"" wkflowdef=""formula:%WorkflowGroup.COID"" />
                    <FIELD name=""Supplier"" type=""3"" hashcode=""ISRFHJUH"" wkflowtype=""5"" wkflowdef=""lookupid:YSUPPLIER|datafld:VENDORID|descfld:VENDNAME|disponlydesc:false|mustselect:true|selectbehaviour:false"" />
                    <FIELD name=""Document"" type=""3"" hashcode=""FQTDHTKQ"" wkflowtype=""1"" wkflowdef=""length:12|mustselect:true"" naturalid=""true"" />
                    <FIELD name=""PONumber"" type=""3"" hashcode=""FQTDHTKQ"" wkflowtype=""1"" wkflowdef=""length:12|"" />
                    <FIELD name=""InvoiceDate"" type=""4"" hashcode=""KLNNTPLS"" wkflowtype=""3"" wkflowdef=""format:dd/mm/yyyy|"" />
                    <FIELD name=""Description"" type=""3"" hashcode=""ZILEZHDH"" wkflowtype=""1"" wkflowdef=""length:60|"" />
                    <FIELD name=""InvoiceTotal"" type=""2"" hashcode=""JJLEZHDH"" wkflowtype=""2"" wkflowdef=""decimals:2|min:-9999999|max:9999999|format:0.00|formula:sum('LineTotal', 'InvoiceDetails')|frcupdate:true"" enabled=""false"" />
                    <FIELD name=""Currency"" type=""3"" hashcode=""JJLEZHDH"" wkflowtype=""1"" wkflowdef=""length:6|formula:%Invoice.Supplier.CURNCODE"" enabled=""false"" />
                    <FIELD name=""SYS.DOCIMAGE1"" type=""5"" hashcode=""HHSJDJD"" wkflowtype=""100"" />
                    <FIELD name=""SYS.DOCIMAGEPROP1"" type=""3"" hashcode=""LLSAOSHS"" wkflowtype=""100"" />
                  </RECORD>
                  <RECORD id=""InvoiceDetails"" parentid=""Invoice"" hashcode=""55411233"">
                    <FIELD name=""Distribution"" type=""3"" hashcode=""ISRFHJUH"" wkflowtype=""5"" wkflowdef=""lookupid:YDIST|datafld:DISTID|descfld:TEXTDESC|disponlydesc:false|depgrp:DistCode|mustselect:true|selectbehaviour:false"" />
                    <FIELD name=""Description"" type=""3"" hashcode=""ISRFHJYY"" wkflowtype=""1"" wkflowdef=""length:60|formula:%Distribution.TEXTDESC|depgrp:DistCode"" />
                    <FIELD name=""Amount"" type=""2"" hashcode=""FQTDHTKQ"" wkflowtype=""2"" wkflowdef=""decimals:2|min:-9999999|max:9999999|format:0.00|selectbehaviour:true"" />
                    <FIELD name=""TaxCode"" type=""1"" hashcode=""FQTDHTKQ"" wkflowtype=""5"" wkflowdef=""lookupid:YTAX|datafld:CLASS|descfld:[DESC]|disponlydesc:false|formula:formula:%Invoice.Supplier.TAXCLASS1|selectbehaviour:true"" />
                    <FIELD name=""TaxAmount"" type=""2"" hashcode=""JJLEZDSA"" wkflowtype=""2"" wkflowdef=""decimals:2|min:-9999999|max:9999999|format:0.00|formula:if(%Invoice.Supplier.SWTXINC1) {%InvoiceDetails.Amount * (1-(1/(1+ %InvoiceDetails.TaxCode.ITEMRATE1/100))) } else { %InvoiceDetails.Amount * %InvoiceDetails.TaxCode.ITEMRATE1/100 }"" />
                    <FIELD name=""LineTotal"" type=""2"" hashcode=""JJLEZDSA"" wkflowtype=""2"" wkflowdef=""decimals:2|min:-9999999|max:9999999|format:0.00|formula:if(%Invoice.Supplier.SWTXINC1) { %InvoiceDetails.Amount } else { %InvoiceDetails.Amount + %InvoiceDetails.TaxAmount }"" enabled=""false"" />
                  </RECORD>
                </RECORDS>
              </TRANSFORMDETAIL>
            </TRANSFORM>";

            TransformDefinition transDef = new TransformDefinition(DEF_STR);
            return transDef[0].FieldByName("WorkflowGroup");
        }
    }
}
