/*
 * Code-behind for the delete panel. It holds the merge-field records passed in by the parent
 * component, alongside the task, enabled flag, POP systems and change helpers it inherits from
 * EmailPanelBase.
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
    /// The delete operation.
    /// </summary>
    public partial class EmailDeletePanel : EmailPanelBase
    {
        /// <summary>
        /// Starts empty, so Records can be used before the parent supplies a value.
        /// </summary>
        private List<MergeFieldRecord> _records = new();

        [Parameter]
        public List<MergeFieldRecord> Records
        {
            get => _records;
            // A null assignment is replaced with a new empty list, so the getter never returns
            // null and the list can be enumerated without a check.
            set => _records = value ?? new List<MergeFieldRecord>();
        }
    }
}
