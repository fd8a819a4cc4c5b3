/*
 * Renders a workflow document's notes as a conversation, oldest first, and exposes the comment box
 * text. Load binds data and subscribes to the page's PreRender. There the conversation panel is
 * cleared and rebuilt, giving each note a bold heading of time and user name followed by a div
 * with its text. Document must be set before PreRender.
 */
using System;
using System.Data;
using System.Linq;
using System.Linq.Expressions;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using Pelrobex.Utils;
using Pelrobex.Utils.Entities;
using Pelrobex.Utils.OM;

namespace Pelrobex.IManWebUI.Workflow
{
    public partial class WorkflowNote : System.Web.UI.UserControl
    {
        private const string NOTE_TIMESTAMP_FMT = "{0} - {1}";
        private const string NOTE_SHORT_DATE_FMT = "dd MMM";
        private const string NOTE_LONG_DATE_FMT = "dd MMM yyyy";
        private const string NOTE_TIME_FMT = "HH:mm";

        public string CommentText { get { return CommentTb.Text; } }

        public WorkflowDocument Document { get; set; }

        protected void Page_Load(object sender, EventArgs e)
        {
            this.DataBind();
            // Subscribes on each load, so the conversation is built from the notes as they stand
            // late in the request.
            this.Page.PreRender += new EventHandler(Page_PreRender);
        }

        private void Page_PreRender(object sender, EventArgs e)
        {
            ConstructConversation();
        }

        private void ConstructConversation()
        {
            // Cleared first so a rebuild does not add a second copy of the notes.
            ConverationPanel.Controls.Clear();

            var conversationDiv = new HtmlGenericControl("div");

            foreach (var note in Document.Notes.OrderBy(x => x.TimeStamp))
            {
                var noteDiv = new HtmlGenericControl("div");

                string userName = note.UserId;
                // Falls back to the raw user id when no user record is found.
                User user = HibernateQuery.Retrieve<User>(SessionBuilderFactory.CurrentBuilder, note.UserId);
                if (user != null) userName = user.UserName;

                string timestamp = String.Empty;
                // Converted to local time. Today's notes show only the time, this year's show day
                // and month, and older ones also show the year.
                DateTime ts = note.TimeStamp.ToLocalTime();
                if (ts.Date == DateTime.Today) timestamp = ts.ToString(NOTE_TIME_FMT);
                else if (ts.Year == DateTime.Today.Year) timestamp = ts.ToString(NOTE_SHORT_DATE_FMT);
                else timestamp = ts.ToString(NOTE_LONG_DATE_FMT);

                var span = new HtmlGenericControl("b");
                span.InnerText = String.Format(NOTE_TIMESTAMP_FMT, timestamp, userName);

                noteDiv.Controls.Add(span);

                var innerDiv = new HtmlGenericControl("div");
                // Encoding happens before the replace, so the inserted line breaks render while
                // note markup shows as text. A "\r\n" pair becomes a break followed by a newline.
                innerDiv.InnerHtml = HttpUtility.HtmlEncode(note.Note).Replace("\r", "<br/>");

                noteDiv.Controls.Add(innerDiv);
                conversationDiv.Controls.Add(noteDiv);
            }

            ConverationPanel.Controls.Add(conversationDiv);
        }
    }
}
