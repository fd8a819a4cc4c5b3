/*
 * Carries the uploaded file collection to Imported handlers; Files is set once at construction and
 * is read-only to callers.
 */
using System;
using System.Web;

namespace Pelrobex.IManWebUI.Upload
{
    public class UploadedEventArgs : EventArgs
    {
        public UploadedEventArgs(HttpFileCollection files)
        {
            Files = files;
        }

        /// <summary>
        /// Get the uploaded files.
        /// </summary>
        public HttpFileCollection Files { get; private set; }
    }
}
