namespace Pelrobex.IManWebUI.Workflow
{
    public partial class FormViewer
    {
        protected global::Microsoft.Reporting.WebForms.ReportViewer ReportViewer;
    }
}
