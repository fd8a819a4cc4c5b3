/*
 * Code-behind for the mark-read panel. It adds two help texts and a merge-field record list that
 * is never null to the parameters and change helpers inherited from EmailPanelBase.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.Extensions.Configuration;
using Microsoft.JSInterop;
using Pelrobex.Data.Model;
using Pelrobex.IManWebUI.Blazor.Components;
using Pelrobex.IManWebUI.Blazor.Services;
using Pelrobex.IManWebUI.Blazor.Store.Models;
using Pelrobex.JobDefinition.FieldMaps;
using Pelrobex.JobDefinition.ImportExport;
using Pelrobex.JobDefinition.Model;
using Pelrobex.JobDefinition.Model.ConnectionString;
using Pelrobex.JobDefinition.Model.WriterSetup;
using Pelrobex.Log.Model;
using Pelrobex.Resources;
using Syncfusion.Blazor.DropDowns;
using Syncfusion.Blazor.Grids;
using System.Collections.Generic;
using System.Linq;

namespace Pelrobex.IManWebUI.Blazor.Pages.Design.Transforms
{
    /// <summary>
    /// The mark-read operation.
    /// </summary>
    public class EmailMarkReadPanel : EmailPanelBase
    {
        /// <summary>
        /// Protected constant text that explains the server setting and why a read position from a
        /// reader on another server is rejected.
        /// </summary>
        protected const string SERVER_HELP =
            "The IMAP server the mapped reader reads from. The task refuses a " +
            "read position that came from a reader on any other server.";

        protected const string READ_STATE_HELP =
            "Map the reader's EML.ReadState field. It names the mailbox, the " +
            "folder's numbering and the message. Without this task nothing " +
            "acknowledges the mail and the reader's position never moves, so a " +
            "monitored IMAP reader hands the same messages to the integration " +
            "every 60 seconds.";

        /// <summary>
        /// Starts empty, so Records can be used before the parent supplies a value.
        /// </summary>
        private List<MergeFieldRecord> _records = new();

        [Parameter]
        public List<MergeFieldRecord> Records
        {
            get => _records;
            // A null from the parent becomes a fresh empty list, so the getter never returns null;
            // an earlier list is dropped rather than cleared.
            set => _records = value ?? new List<MergeFieldRecord>();
        }
    }
}
