using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace Pelrobex.IManWebUI.Upload
{
    /// <summary>
    /// Event Args for uploading files. This encapsulates the collection of files which have been uploaded,
    /// can be extended to pass further parameters
    /// </summary>
    public class UploadedEventArgs
    {
        internal UploadedEventArgs(IList<HttpPostedFileBase> files)
        {
            Files = files;
        }

        /// <summary>
        /// Gets the list of files uploaded
        /// </summary>
        /// <value></value>
        public IList<HttpPostedFileBase> Files { get; private set; }
    }

    /// <summary>
    /// An uploaded file's name, type and content, copied out of its request so that the page that reads it from the
    /// session on a later request still has the data (a posted file's stream ends with its request)
    /// </summary>
    public class UploadedFile : HttpPostedFileBase
    {
        private readonly byte[] _content;

        private UploadedFile(HttpPostedFile file)
        {
            FileName = file.FileName;
            ContentType = file.ContentType;
            var content = new MemoryStream();
            file.InputStream.CopyTo(content);
            _content = content.ToArray();
        }

        public override string FileName { get; }
        public override string ContentType { get; }
        public override int ContentLength { get { return _content.Length; } }
        public override Stream InputStream { get { return new MemoryStream(_content, false); } }

        /// <summary>
        /// Copies each file of the request's file collection
        /// </summary>
        internal static IList<HttpPostedFileBase> Copy(HttpFileCollection files)
        {
            var copies = new List<HttpPostedFileBase>();
            for (int i = 0; i < files.Count; i++)
            {
                copies.Add(new UploadedFile(files[i]));
            }
            return copies;
        }
    }

    /// <summary>
    /// A vanilla ASPX page for handling the upload of files. This page handles the upload then signals the
    /// parent page of the new files.
    /// Alternative mechanism would be simply to process the uploaded files here. However passing back the uploaded
    /// files to the requester keeps this control flexible to the situation.
    /// 
    /// As this is not in a master page the JQUERY javascript file is explicitly downloaded
    /// </summary>
    public class UploadForm : Page
    {
        /// <summary>
        /// The session variable value passed back if files are uploaed
        /// </summary>
        internal const string SESSION_VAR_UPLOAD_RESULT = "UploadResult";
        /// <summary>
        /// The session variable value an empty or exception message
        /// </summary>
        internal const string SESSION_VAR_MESSAGE = "UploadMessage";

        /// <summary>
        /// The session variable containing the files uploaded
        /// </summary>
        internal const string SESSION_VAR_FILES = "UploadFiles";

        /// <summary>
        /// Session key for the allowed-file pattern; a missing or empty value falls back to "*".
        /// </summary>
        internal const string SESSION_ALLOWED_FILES = "AllowedFiles";

        private const string SESSION_ALLOWED_FILES_DEFAULT = "*"; /*wildcard*/

        protected HtmlForm form1;
        protected HtmlInputFile FileInput;
        protected Button btnUpload;

        protected void Page_Load(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Handles the PreRender event of the Page control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        protected void Page_PreRender(object sender, EventArgs e)
        {
            String allowedFiles = Session[SESSION_ALLOWED_FILES] as string;
            if (String.IsNullOrEmpty(allowedFiles))
            {
                allowedFiles = SESSION_ALLOWED_FILES_DEFAULT;
            }
            if (Page != null)
            {
                ClientScriptManager cs = Page.ClientScript;
                // The "JQUERY" key means a second registration under that key on the same page is
                // ignored.
                Page.ClientScript.RegisterClientScriptInclude("JQUERY", Page.ResolveClientUrl("~/jscript/jquery.min.js"));

                StringBuilder script = new StringBuilder();
                // Builds a client object literal such as { UploadFormControl:'<client id>',
                // AllowedFiles:'*'}, with both values inserted as they stand.
                script.Append("{ UploadFormControl:'");
                script.Append(FileInput.ClientID);
                script.Append("', ");
                script.Append("AllowedFiles:'");
                script.Append(allowedFiles);
                script.Append("'}");

                // Adds the literal as one element of the client array uploadFormInitialisation,
                // which client script reads to set up the input.
                Page.ClientScript.RegisterArrayDeclaration("uploadFormInitialisation", script.ToString());
            }
        }

        protected void Upload_Click(object sender, EventArgs e)
        {
            try
            {
                // With no files posted, neither the result nor the files are written, so session
                // values from an earlier upload remain.
                if (Request.Files.Count > 0)
                {
                    Session[SESSION_VAR_UPLOAD_RESULT] = bool.TrueString;
                    // Stores copies of the request's files so the parent page can read them from
                    // session after its postback.
                    Session[SESSION_VAR_FILES] = UploadedFile.Copy(Request.Files);
                }
            }
            catch (Exception ex)
            {
                // On failure the result is "False" and the message holds the formatted exception
                // text.
                Session[SESSION_VAR_UPLOAD_RESULT] = bool.FalseString;
                Session[SESSION_VAR_MESSAGE] = string.Format(Resources.IManAdmin.UPLOAD_ERROR, ex.Message);
            }
            // Always registered, whether the upload succeeded, failed or had no files, so the
            // parent page always posts back and reads the session values.
            ScriptManager.RegisterStartupScript(Page, typeof(Page), "RefreshParent", "parent.raiseUploadPostBack();", true);
        }
    }
}
