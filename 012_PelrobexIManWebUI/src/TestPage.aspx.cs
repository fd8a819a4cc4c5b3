/*
 * Test page that builds an in-memory job definition with one date field and renders that field's
 * dynamic UI control into a placeholder. On the first request, Page_Load builds the job through
 * InitialiseJob and passes the field to GenerateControl. Page_Unload stores the job definition in
 * session under "JobDef", where the two Load methods read it back.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Xml.Linq;
using Pelrobex.Functions;
using Pelrobex.IManWebUI;
using Pelrobex.Resources;
using Pelrobex.JobDefinition;
using Syncfusion.Grouping;
using System.Collections.Generic;
using Pelrobex.Utils.Xml;
using Pelrobex.Utils;
using Pelrobex.IManWebUI.DynamicUI;
using Pelrobex.Utils.OM;


namespace Pelrobex.IManWebUI
{
    public class TestPage : System.Web.UI.Page
    {
        private JobDefinition.JobDefinition _jobDef;

        protected HtmlForm form1;
        protected ScriptManager ScriptMgr;
        protected PlaceHolder FldDisplay;

        private const string VIEWSTATE_VAR_FLD_MAP_EDIT_MODE = "FieldMappingGridEditMode";

        /// <summary>
        /// An absent key reads as false. Setting false removes the key, so view state carries the
        /// flag only while it is true.
        /// </summary>
        private bool FieldMappingGridEditMode
        {
            get
            {
                object value = ViewState[VIEWSTATE_VAR_FLD_MAP_EDIT_MODE];
                return (value != null) && (bool)value;
            }
            set
            {
                if (value == false)
                {
                    ViewState.Remove(VIEWSTATE_VAR_FLD_MAP_EDIT_MODE);
                }
                else
                {
                    ViewState[VIEWSTATE_VAR_FLD_MAP_EDIT_MODE] = true;
                }
            }
        }

        #region Events

        protected override void OnInit(EventArgs e)
        {
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            // Registered on every request, postbacks included, before any control is generated.
            Pelrobex.IManWebUI.Controls.ScriptUtils.RegisterClientScript(this, "/Controls/Embedded/jquery.validate.js", false);

            if (!IsPostBack) 
            {
                InitialiseJob();
                // The transform, record and field ids here must match the ones InitialiseJob
                // creates.
                TransformRecordFieldDynamicField fld = new TransformRecordFieldDynamicField(_jobDef.TransformDefinition("NEWTFM")["NEWREC"].FieldByName("NEWDATEFLD"));
                // Controls are created only on the first request, so nothing is rendered into
                // FldDisplay from here on a postback.
                GenerateControl(fld, FldDisplay);
            }
        }

        /// <summary>
        /// Builds job "TEST" with one generate transform (as the harness's other workflow jobs) whose single field is a date-time,
        /// marked for date formatting with the pattern "format:dd/mm/yy|".
        /// </summary>
        private void InitialiseJob()
        {
            _jobDef = new JobDefinition.JobDefinition();
            _jobDef.JobId = "TEST";
            TransformDefinition transform = _jobDef.CreateTransform();
            transform.TransformType = TransformTypes.eGenerate;
            // Page_Load looks the transform up by this id.
            transform.TransformId = "NEWTFM";
            TransformRecordField fld = transform.CreateTransformRecord("NEWREC").CreateField("NEWDATEFLD");
            fld.Attributes.SetAttribute("wkflowtype", (int)DynamicFieldType.eDateTime);
            fld.Attributes.SetAttribute("wkflowdef", "format:dd/mm/yy|");
            fld.Attributes.SetAttribute("fmtname", "PO Date");
            fld.Type = IntManFieldTypeEnum.eDate;
        }

        protected void UploadOuter_Imported(object sender, EventArgs e)
        {

        }

        private void UpdateLabel()
        {
            string fileName = string.Empty;

        }

        protected void Page_Unload(object sender, EventArgs e)
        {
            // Runs at the end of every request and stores _jobDef as it stands, which is null when
            // nothing assigned it during this request.
            HttpSessionHelper.SetSessionVariable("JobDef", _jobDef);
        }
        #endregion

        #region LoadMethods

        private void LoadCommitTransaction()
        {
            // Reads back the job stored by Page_Unload. The as cast yields null when the key is
            // absent or holds another type.
            _jobDef = HttpSessionHelper.GetSessionVariable("JobDef") as JobDefinition.JobDefinition;
        }

        private void LoadIOControllerCoordinator()
        {
            _jobDef = HttpSessionHelper.GetSessionVariable("JobDef") as JobDefinition.JobDefinition;
        }

        #endregion

        protected void SaveController_Click(object sender, EventArgs e)
        {
        }

        protected void Grid_Load(object sender, EventArgs e)
        {

        }


        protected void Grid_Init(object sender, EventArgs e)
        {

        }

        private DataTable GetData()
        {
            // Builds a four-row table whose two columns hold 0 to 3, each row carrying the same
            // number in both.
            DataTable dt = new DataTable("Test");
            dt.Columns.Add("Fld1");
            dt.Columns.Add("Fld2");
            for (int i = 0; i < 4; i++)
            {
                DataRow dr = dt.NewRow();

                dr["Fld1"] = i;
                dr["Fld2"] = i;

                dt.Rows.Add(dr);
            }

            return dt;
        }

        protected void Grid_CurrentRecordContextChange(object sender, CurrentRecordContextChangeEventArgs e)
        {

        }

        protected void Grid_PreRender(object sender, EventArgs e)
        {

        }

        private void GenCtl()
        {

        }

        protected List<string> GetVals()
        {
            return new List<string>() { "sample.user@mail.example", "helpdesk@mail.example"};
        }

        protected void Test_Click(object sender, EventArgs e)
        {

        }

        protected void GetValBtn_Click(object sender, EventArgs e)
        {

        }

        private DynamicField GetFld()
        {
            Pelrobex.Utils.OM.LookupTable t = new LookupTable("TGITAXCODE");
            // Index 1 selects the second definable field of the lookup table.
            return t.DefinableFields[1];
        }

        private void GenerateControl(DynamicField fld, PlaceHolder holder)
        {
            // The factory picks the control class from the field. Form format is set before
            // GenerateControl adds the controls to the holder.
            UIControl ctl = DynamicUIFactory.GenerateUIInstance(fld);
            ctl.FormatControlType = eRuntimeFormat.eFormFormat;
            ctl.GenerateControl(holder);
        }
    }
}
