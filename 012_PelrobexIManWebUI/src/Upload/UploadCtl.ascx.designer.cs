namespace Pelrobex.IManWebUI.Upload
{
    public partial class UploadCtl
    {
        protected global::System.Web.UI.HtmlControls.HtmlInputFile FileInput;

        protected global::System.Web.UI.WebControls.Button btnUpload;

        protected global::System.Web.UI.UpdatePanel ErrorReportUpdatePanel;

        protected global::Pelrobex.IManWebUI.ErrorReport UploadStatus;
    }
}
