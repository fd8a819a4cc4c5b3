/*
 * Builds the attachment area for one workflow document. On load it binds data, creates an uploader
 * for the current document, stores any files posted with the request and adds an empty list
 * element. Before render it registers client scripts, the handler URL and the menu items taken
 * from that same uploader, so Page_Load must run before Page_PreRender. A second path writes
 * object tags and a registration script for scanning components into a placeholder on the master
 * page.
 */
namespace Pelrobex.IManWebUI.Workflow
{
    using System;
    using System.Web;
    using System.Web.UI.HtmlControls;
    using System.Web.UI.WebControls;
    using Pelrobex.IManWebUI.Upload;
    using Pelrobex.Utils;
    using Pelrobex.Utils.Entities;
    
	public class DocumentViewer : System.Web.UI.UserControl
	{
        private const string VINTASOFT_OBJECT_ID = "Vintasoft";
        private const string VINTASOFT_OBJECT_CLASS_FMT = "{0}.{1}.{2}";
        private const string VINTASOFT_VERSION = "version=7,1,3,1";
        private const string VINTASOFT_DLL_URL_FMT = "{0}://{1}{2}/Vintasoft.Twain.dll#";
        private const string VINTASOFT_HTML_OBJ_REG
                = "<object id='{0}1' width=1 height=1 classid='{1}{2}' codeBase='{3}{4}'></object>";
        private const string VINTASOFT_REG_CONTROL_INIT_SCRIPT
                = "<script language=\"JavaScript\" type=\"text/javascript\">user='{0}';server='{1}';regCode='{2}';TwainGlobalSettings1.Register(user, server, regCode);</script>";
        private const string VINTASOFT_LIC_FILE = "scan.config";
        private const string VINTASOFT_USER_CONF_SETTING = "USER";
        private const string VINTASOFT_SERVER_CONF_SETTING = "SERVER";
        private const string VINTASOFT_REGCODE_CONF_SETTING = "REGCODE";

        private const string CONTROL_PAGE_PLACEHOLDER = "ScanControlsPlaceHolder";

        /// <summary>
        /// Created once per request in Page_Load and used again by Page_PreRender and
        /// UploadControl_Imported; it is null until Page_Load has run.
        /// </summary>
        private DocumentAttachmentUploader uploader;

        protected Panel ViewPanel;
        protected HtmlGenericControl viewButton;
        protected HtmlGenericControl scanButton;
        protected HtmlGenericControl attachButton;
        protected FileUpload FileUpload;
        protected HtmlGenericControl uploadButton;

        public bool CanDeleteDocuments { get; set; }
        public bool CanAttachDocuments { get; set; }
        public WorkflowDocument Document { get; set; }

        protected void Page_Load(object sender, EventArgs e)
        {
            this.DataBind();

            // Document and CanDeleteDocuments are passed in here, so the parent must set them
            // before this control's Page_Load.
            this.uploader = new DocumentAttachmentUploader(this.Document, this.CanDeleteDocuments);
            ProcessUploadFile();
            this.GenerateDocumentList();
        }

        private void ProcessUploadFile()
        {
            // Every file in the posted form is passed on, not only the one from this control's
            // FileUpload; with no files nothing is stored.
            if (Request.Files.Count > 0)
            {
                uploader.InsertAttachments(Request.Files);
            }
        }

        protected void Page_PreRender(object sender, System.EventArgs e)
        {
            if (this.Page != null)
            {
                var cm = this.Page.ClientScript;

                Pelrobex.IManWebUI.Controls.ScriptUtils.RegisterClientScript(this.Page, "/Workflow/js/jquery.contextMenu.js", false);
                Pelrobex.IManWebUI.Controls.ScriptUtils.RegisterClientScript(this.Page, "/Workflow/js/workflowDocAttachment.js", false);

                var absoluteUrl = HttpContext.Current.Request.ApplicationPath.Equals("/") ? "" : HttpContext.Current.Request.ApplicationPath;
                // The HTTP_HOST header keeps any port, such as "srv:8080", so the URL points back
                // at the same host and port the browser used.
                var hostName = HttpContext.Current.Request.ServerVariables["HTTP_HOST"];
                var scheme = HttpContext.Current.Request.Url.Scheme;

                string uploadUrl = String.Format(@"{0}://{1}{2}", scheme, hostName, absoluteUrl) + "/DocumentViewHandler.ashx";
                // Declares a global JavaScript variable that client script can read to find the
                // handler URL.
                System.Web.UI.ScriptManager.RegisterStartupScript(this.Page, typeof(System.Web.UI.Page), "documentUploadUrl", String.Format(@"var documentUploadUrl = '{0}';", uploadUrl), true);

                cm.RegisterArrayDeclaration("documentMenuInitialisation", this.uploader.RenderClientItems(true));
            }
        }


        /// <summary>
        /// Stores the files from an upload control's import event one at a time.
        /// </summary>
        protected void UploadControl_Imported(object sender, UploadedEventArgs e)
        {
            foreach (HttpPostedFileBase file in e.Files)
            {
                uploader.InsertAttachment(file);
            }
        }

        private void GenerateDocumentList()
        {
            // The list is added with no items and a fixed id, so the id is unique only while one
            // viewer is on the page.
            var docList = new HtmlGenericControl("ul");
            docList.Attributes.Add("class", "documentListMenu");
            docList.Attributes.Add("id", "documentListMenu");

            this.ViewPanel.Controls.Add(docList);
        }

        private void RegisterScanningControls()
        {
            // Needs a master page with a PlaceHolder of this id; a missing control gives null and
            // a control of another type makes the cast throw.
            var placeHolder = (PlaceHolder)this.Page.Master.FindControl(CONTROL_PAGE_PLACEHOLDER);

            // The two arrays are read together by index; index 1 joins the object prefix, "Twain"
            // and "DeviceManager" with dots.
            string[] spectrumClasses = new string[] { "Twain", "Twain", "Http" };
            string[] spectrumNames = new string[] { "TwainGlobalSettings", "DeviceManager", "HttpUpload" };
            
            // Generate the location for the DLL
            string appPath = HttpContext.Current.Request.ApplicationPath.Equals("/") ? "" : HttpContext.Current.Request.ApplicationPath;
            string hostName = HttpContext.Current.Request.ServerVariables["HTTP_HOST"];
            string scheme = HttpContext.Current.Request.Url.Scheme;

            string dllUrl = String.Format(VINTASOFT_DLL_URL_FMT, scheme, hostName, appPath);

            for (int x = 0; x < spectrumNames.Length; x++)
            {
                string classType = String.Format(VINTASOFT_OBJECT_CLASS_FMT, VINTASOFT_OBJECT_ID, spectrumClasses[x], spectrumNames[x]);

                var classIdHolder = new HtmlGenericControl();
                // Each object id is the name plus "1", such as "TwainGlobalSettings1", which the
                // registration script calls; classid is the DLL URL plus the class string and
                // codeBase is the DLL URL plus the version.
                classIdHolder.InnerHtml = String.Format(VINTASOFT_HTML_OBJ_REG, spectrumNames[x], dllUrl, classType, dllUrl, VINTASOFT_VERSION);

                // Add in the init script
                if (x == 0)
                {
                    classIdHolder.InnerHtml += this.RegisterVintasoftLicense();
                }

                placeHolder.Controls.Add(classIdHolder);
            }

            RegisterVintasoftLicense();
        }

        private string RegisterVintasoftLicense()
        {
            string user = string.Empty; ;
            string server = string.Empty;
            string regCode = string.Empty;

            // Without the config file all three values stay empty, and the script is still built
            // with empty strings.
            if (ConfigurationFile.ConfigFileExists(VINTASOFT_LIC_FILE, Pelrobex.Workflow.WorkflowServices.ConfigurationServices))
            {
                ConfigurationFile file = new ConfigurationFile(VINTASOFT_LIC_FILE, Pelrobex.Workflow.WorkflowServices.ConfigurationServices);

                user = file.ConfigurationSetting(VINTASOFT_USER_CONF_SETTING);
                server = file.ConfigurationSetting(VINTASOFT_SERVER_CONF_SETTING);
                regCode = file.ConfigurationSetting(VINTASOFT_REGCODE_CONF_SETTING);
            }

            // The values are placed as they are inside single-quoted JavaScript strings.
            return String.Format(VINTASOFT_REG_CONTROL_INIT_SCRIPT, user, server, regCode);            
        }
    }
}
