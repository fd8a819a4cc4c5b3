/*
 * Turns uploaded files into attachments on a workflow document and builds the list-item markup a
 * page uses to view or delete them. Each inserted file becomes a WorkflowDocumentAttachment added
 * to the document, and an li element for it is stored in _menuItems. RenderClientItems renders
 * those elements to HTML strings and serializes them to JSON. It renders either the elements
 * collected since construction or, when asked, a list rebuilt from every attachment on the
 * document. Attachments that are not yet stored (Id 0) get ids derived from their position, so
 * client links can point at them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Web;
using System.Web.Script.Serialization;
using System.Web.UI.WebControls;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using Pelrobex.Utils.Entities;
using Syncfusion.Web.UI.WebControls.Tools;
using Pelrobex.Utils;
using Pelrobex.Membership;
using System.Linq.Expressions;
using System.Web.UI.Design;

namespace Pelrobex.IManWebUI.Workflow
{
    /// <summary>
    /// Helper class for document attachment controls to simplify massive arse coding effort.
    /// </summary>
    public class DocumentAttachmentUploader 
    {
        #region Constants

        private const string DOCUMENT_ITEM_CSS = "documentlistItem";
        
        private const string DOCUMENT_HANDLER = "/DocumentViewHandler.ashx";
        /// <summary>
        /// {0} is the absolute handler URL and {1} the persistence id; returning false stops the
        /// anchor's own navigation.
        /// </summary>
        private const string VIEW_ATTACHMENT_LAUNCH = "window.open(\"{0}?id={1}\", \"_blank\", \"status=yes,toolbar=no,menubar=no,location=no,scrollbars=yes,resizable=yes,titlebar=no,left=10,top=10\");return false;";
        private const string DELETE_ATTACHMENT = "deleteDocument(\"{0}\");return false;";

        #endregion

        #region Fields

        private readonly bool _canDelete = false;
        private readonly WorkflowDocument _document;

        /// <summary>
        /// Grows with each InsertAttachment call until RenderClientItems(true) clears and rebuilds
        /// it.
        /// </summary>
        private readonly List<HtmlGenericControl> _menuItems = new List<HtmlGenericControl>();

        #endregion

        public DocumentAttachmentUploader(WorkflowDocument document, bool canDeleteAttachments)
        {
            _document = document;
            _canDelete = canDeleteAttachments;
        }

        public void InsertAttachments(HttpFileCollection hfc)
        {
            for (int i = 0; i < hfc.Count; i++)
            {
                HttpPostedFile postedFile = hfc[i];
                // Skips file inputs that were posted with no content, such as an unused upload
                // field.
                if (postedFile.ContentLength > 0)
                {
                    InsertAttachment(new HttpPostedFileWrapper(postedFile));
                }
            }
        }

        public void InsertAttachment(HttpPostedFileBase postedFile)
        {
            if (postedFile.ContentLength > 0)
            {
                var attachment = new WorkflowDocumentAttachment();
                attachment.Description = Path.GetFileName(postedFile.FileName);
                attachment.DocumentType = postedFile.ContentType;
                attachment.DocumentImage = postedFile.InputStream;
                attachment.User = MembershipHelper.GetCurrentUserId();

                _document.Attachments.Add(attachment);

                // Runs after the Add, so Attachments.Count - 1 in GeneratePersistanceId is the new
                // attachment's index.
                GenerateMenuItem(attachment, GeneratePersistanceId(attachment, false));
            }
        }

        public string RenderClientItems(bool renderAllItems)
        {
            var menuWrapper = new DocumentAttachmentMenuList();

            if (renderAllItems)
            {
                // The list must start empty because GeneratePersistanceId uses its count as the
                // index of the attachment being generated.
                _menuItems.Clear();

                foreach (var at in _document.Attachments)
                {
                    GenerateMenuItem(at, GeneratePersistanceId(at, renderAllItems));
                }
            }

            var renderedItems = new string[_menuItems.Count];
            for (int i = 0; i < _menuItems.Count; ++i)
            {
                renderedItems[i] = RenderHtmlString(_menuItems[i]);
            }

            menuWrapper.MenuItems = renderedItems;

            // Set the menu items into the JSON string
            JavaScriptSerializer jss = new JavaScriptSerializer();
            return jss.Serialize(menuWrapper);
        }

        #region Page Control Generation

        private void GenerateMenuItem(WorkflowDocumentAttachment attachment, int persistanceId)
        {
            HtmlGenericControl li = new HtmlGenericControl("li");
            string pId = persistanceId.ToString();

            li.Attributes.Add("class", DOCUMENT_ITEM_CSS);

            HtmlGenericControl a = new HtmlGenericControl("a");
            string launchString = HttpContext.Current.Request.Url.Scheme + "://" + HttpContext.Current.Request.ServerVariables["HTTP_HOST"] + 
                (HttpContext.Current.Request.ApplicationPath.Equals("/") ? string.Empty : HttpContext.Current.Request.ApplicationPath) + DOCUMENT_HANDLER;
            a.Attributes.Add("onclick", string.Format(VIEW_ATTACHMENT_LAUNCH, launchString, pId));
            a.InnerText = attachment.Description;
            
            a.Attributes.Add("href", "#" + pId);
            
            li.Controls.Add(a);

            // The delete icon is added only when the constructor allowed deletion; otherwise the
            // item offers viewing alone.
            if (_canDelete)
            {
                HtmlImage di = new HtmlImage();
                di.Src = VirtualPathUtility.ToAbsolute("~/images/deletesmall.png");
                di.Attributes.Add("onclick", string.Format(DELETE_ATTACHMENT, pId));

                li.Controls.Add(di);
            }

            _menuItems.Add(li);
        }

        #endregion

        #region Rendering Functions

        /// <summary>
        /// Renders the control tree, including child anchor and image, into a string through an
        /// HtmlTextWriter over a StringWriter.
        /// </summary>
        private string RenderHtmlString(HtmlGenericControl htmlControl)
        {
            string result = string.Empty;

            using (var sw = new StringWriter())
            {
                var tw = new HtmlTextWriter(sw);
                htmlControl.RenderControl(tw);

                result = sw.ToString();
                tw.Close();
            }

            return result;
        }

        #endregion

        /// <summary>
        /// Stored attachments keep their Id; unsaved ones get the negated index. For example,
        /// rebuilding [Id 12, new, new] yields 12, -1, -2, because _menuItems holds 1 and then 2
        /// items at those points. An unsaved attachment at index 0 gets 0.
        /// </summary>
        private int GeneratePersistanceId(WorkflowDocumentAttachment attachment, bool renderAllItems)
        {
            if (attachment.Id == 0)
            {
                if (renderAllItems)
                {
                    return -1 * _menuItems.Count;
                }
                else
                {
                    return -1 * (_document.Attachments.Count - 1);
                }
            }

            return attachment.Id;
        }
    }
}
