/*
 * A test page that sets up the client-side diagrammer. During PreRender it clears the session's
 * job definition and registers the diagrammer script and three library scripts. It also adds a
 * startup script that builds a DiagramMgr from the generated palette model serialized as JSON.
 */
using System;
using System.Web.UI;
using Newtonsoft.Json.Linq;
using Pelrobex.IManWebUI.Design;
using Pelrobex.IManWebUI.Resources;
using Pelrobex.JobDefinition;
using Pelrobex.Utils;
using Pelrobex.Utils.Xml;

namespace Pelrobex.IManWebUI.Test
{
    public partial class DiagrammerTest : Page
    {
        protected void Page_Init(Object sender, EventArgs e)
        {
        }

        protected void Page_Load(Object sender, EventArgs e)
        {
            if (!IsPostBack == true)
            {
                DataBind();
            }
        }

        protected void Page_PreRender(Object sender, EventArgs e)
        {
            JobDefinitionLoader jobDefinition = null;
            // Storing null replaces any job definition already held in the session.
            HttpSessionHelper.SetSessionVariable(this, IManAdmin.SESS_VAR_JOB_DEFINITION, jobDefinition);

             if (Page != null)
            {
                Pelrobex.IManWebUI.Controls.ScriptUtils.RegisterClientScript(this, "/Design/Diagrammer.js", true);

                var paletteModelJson = JSONConverter.SerializeObject(new DiagramModelOptions
                {
                    PaletteModel = PaletteModel.GenerateModel()
                });
                // The JSON is placed straight into the script text as the DiagramMgr constructor
                // argument.
                var customizedScript = @"var _diagrammer = new DiagramMgr(" + paletteModelJson + ");";

                Pelrobex.IManWebUI.Controls.ScriptUtils.RegisterClientScript(this, "/jscript/ej2.min.js");
                Pelrobex.IManWebUI.Controls.ScriptUtils.RegisterClientScript(this, "/jscript/bootstrap.min.js");
                Pelrobex.IManWebUI.Controls.ScriptUtils.RegisterClientScript(this, "/jscript/bluebird.core.min.js");
                // The key gets a new Guid each time, so the ScriptManager never treats two
                // registrations as duplicates.
                ScriptManager.RegisterStartupScript(this.Page, typeof(Page), this.ClientID + Guid.NewGuid().ToString(), customizedScript, true);
            }
        }
    }

    /// <summary>
    /// The options object serialized into the DiagramMgr call; only PaletteModel is set on this
    /// page.
    /// </summary>
    internal class DiagramModelOptions
    {
        public PaletteModel PaletteModel { get; set; }

        public JObject DiagramModel { get; set; }
    }
}
