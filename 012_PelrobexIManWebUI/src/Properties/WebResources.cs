// The client scripts the master page (IntManAdmin.Master) merges into its ScriptManager's composite script, by the
// names it asks for.
using System.Web.UI;

[assembly: WebResource("Pelrobex.IManWebUI.jscript.commonfunctions.js", "text/javascript")]
[assembly: WebResource("Pelrobex.IManWebUI.jscript.ExternProcedures.js", "text/javascript")]
[assembly: WebResource("Pelrobex.IManWebUI.jscript.Encoder.js", "text/javascript")]
[assembly: WebResource("Pelrobex.IManWebUI.Workflow.js.WorkflowJSONService.js", "text/javascript")]
[assembly: WebResource("Pelrobex.IManWebUI.jscript.AsynchronousSessionAuditor.js", "text/javascript")]
