namespace Pelrobex.IManWebUI.Test
{
    public partial class RouteSecurityMaintenanceTest
    {
        protected global::Pelrobex.IManWebUI.Workflow.RouteSecurityMaintenance RouteSecurityMaintenance;
    }
}
