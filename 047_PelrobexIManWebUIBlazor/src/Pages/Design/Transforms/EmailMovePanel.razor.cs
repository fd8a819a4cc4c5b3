/*
 * Code-behind for the move panel. It adds help texts for the source server, the destination folder
 * and the mail-selection order, plus a record list that is never null, to the parameters and
 * change helpers inherited from EmailPanelBase.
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

namespace Pelrobex.IManWebUI.Blazor.Pages.Design.Transforms
{
    /// <summary>
    /// The move operation. The first mapping with a value names the mail
    /// (UIDL, then Read State, then the From and Subject filters).
    /// </summary>
    public class EmailMovePanel : EmailPanelBase
    {
        protected const string SERVER_HELP =
            "The IMAP server holding the folder the mail is moved out of.";

        /// <summary>
        /// States that the destination folder must already exist: a folder name the server does not
        /// have is refused and is never created.
        /// </summary>
        protected const string DESTINATION_HELP =
            "The folder the mail is moved into. It must already exist on the " +
            "server: a name the server does not have is refused, never created.";

        /// <summary>
        /// Gives the same UIDL, Read State, From and Subject order as the class summary, so the two
        /// should be changed together.
        /// </summary>
        protected const string SELECTION_HELP =
            "The first mapping with a value names the mail: the UIDL, else the " +
            "Read State, else the From and Subject filters.";

        private List<MergeFieldRecord> _records = new();

        [Parameter]
        public List<MergeFieldRecord> Records
        {
            get => _records;
            // A null from the parent becomes a fresh empty list, so the getter never returns null.
            set => _records = value ?? new List<MergeFieldRecord>();
        }
    }
}
