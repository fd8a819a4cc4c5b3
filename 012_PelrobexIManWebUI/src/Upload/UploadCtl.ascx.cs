/*
 * Moves uploaded files from a postback to the hosting page through session state. Upload_Click
 * copies the posted files into session with a success flag, or stores a formatted error. It then
 * always registers a script calling parent.raiseUploadPostBack(). On a later load, Page_Load shows
 * any stored message in UploadStatus. When a handler is attached and the flag is true, Page_Load
 * also takes the files from session and raises Imported. PreRender registers jQuery and this
 * control's client settings.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

namespace Pelrobex.IManWebUI.Upload
{
    public delegate void UploadedHandler(object sender, UploadedEventArgs e);

    public partial class UploadCtl : UserControl
    {
        /// <summary>
        /// These session keys carry the upload outcome from the click postback to a later page
        /// load; being per session, uploads within one session share them.
        /// </summary>
        internal const string SESSION_VAR_UPLOAD_RESULT = "UploadResult";
        internal const string SESSION_VAR_MESSAGE = "UploadMessage";
        internal const string SESSION_VAR_FILES = "UploadFiles";
        internal const string SESSION_ALLOWED_FILES = "AllowedFiles";
        private const string SESSION_ALLOWED_FILES_DEFAULT = "*";
        
        /// <summary>
        /// A null or empty stored value reads as "*", so assigning null or "" restores the default.
        /// </summary>
        public string AllowedFiles
        {
            get
            {
                var allowedFiles = Session[SESSION_ALLOWED_FILES] as string;
                return string.IsNullOrEmpty(allowedFiles) 
                    ? SESSION_ALLOWED_FILES_DEFAULT : allowedFiles;
            }
            set
            {
                Session[SESSION_ALLOWED_FILES] = value;
            }
        }

        public event UploadedHandler Imported;

        protected void Page_Load(object sender, EventArgs e)
        {
            UploadStatus.ClearErrors();
            // A stored message is shown once: it is copied into the report and its key cleared,
            // and with no message the report is hidden.
            if ( Session[ SESSION_VAR_MESSAGE ] != null )
            {
                UploadStatus.AddError( Session[ SESSION_VAR_MESSAGE ].ToString() );
                UploadStatus.Display = true;
                Session[ SESSION_VAR_MESSAGE ] = null;
            }
            else
                UploadStatus.Display = false;

            // LOAD UP A STREAM
            if ( ( Imported != null ) && ( Session[ SESSION_VAR_UPLOAD_RESULT ] != null )
                 && Convert.ToBoolean( Session[ SESSION_VAR_UPLOAD_RESULT ] ) )
            {
                var files = Session[ SESSION_VAR_FILES ] as IList<HttpPostedFileBase>;
                // Both keys are cleared before Imported is raised, so the files are delivered
                // once; with no handler attached the flag stays set for a later load.
                Session[ SESSION_VAR_UPLOAD_RESULT ] = null;
                Session[ SESSION_VAR_FILES ] = null;

                Imported( this, new UploadedEventArgs( files ) );
            }
        }

        protected void Page_PreRender(object sender, EventArgs e)
        {
            var allowedFiles = Session[SESSION_ALLOWED_FILES] as string;
            if (string.IsNullOrEmpty(allowedFiles))
            {
                allowedFiles = SESSION_ALLOWED_FILES_DEFAULT;   
            }

            if (Page != null)
            {
                Page.ClientScript.RegisterClientScriptInclude("JQUERY", Page.ResolveClientUrl("~/jscript/jquery.min.js"));

                var sb = new StringBuilder();
                sb.Append("{ UploadFormControl:'");
                sb.Append(FileInput.ClientID);
                sb.Append("', ");
                sb.Append("AllowedFiles:'");
                sb.Append(allowedFiles);
                sb.Append("'}");
                // Each control instance appends one object literal to the uploadFormInitialisation
                // array, for example { UploadFormControl:'ctl00_FileInput', AllowedFiles:'*'}.
                Page.ClientScript.RegisterArrayDeclaration("uploadFormInitialisation", sb.ToString());
            }
        }

        protected void Upload_Click(object sender, EventArgs e)
        {
            try
            {
                // With no posted files neither key is set, so the next load raises nothing; the
                // refresh script below still runs.
                if ( Request.Files.Count > 0 )
                {
                    Session[ SESSION_VAR_UPLOAD_RESULT ] = bool.TrueString;
                    Session[ SESSION_VAR_FILES ] = UploadedFile.Copy( Request.Files );
                }
            }
            catch ( Exception ex )
            {
                // On failure the flag is False and the message key holds the formatted error,
                // which the next Page_Load shows.
                Session[ SESSION_VAR_UPLOAD_RESULT ] = bool.FalseString;
                Session[ SESSION_VAR_MESSAGE ] = string.Format( Resources.IManAdmin.UPLOAD_ERROR, ex.Message );
            }

            // FORCE THE PARENT TO LOAD (otherwise we'll be retaining history on JScript performance
            ScriptManager.RegisterStartupScript( Page, typeof( Page ), "RefreshParent", "parent.raiseUploadPostBack();", true );
        }
    }
}
