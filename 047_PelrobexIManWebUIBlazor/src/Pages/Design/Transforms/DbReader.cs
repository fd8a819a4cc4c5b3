/*
 * Keeps the database reader editor's working values (SQL text, timeout, input fields). It also
 * turns the selected record's fields into record-type column choices, each keyed by its zero-based
 * position. For example, fields A and B become (0, A) and (1, B), and a null record yields an
 * empty list.
 */
using System.Collections.Generic;
using Microsoft.AspNetCore.Components.Web;
using Pelrobex.Authorization.Data.Models;
using Pelrobex.Data.Model;
using Pelrobex.IManWebUI.Blazor.Components;
using Pelrobex.IManWebUI.Blazor.Components.FieldMapping;
using Pelrobex.IManWebUI.Blazor.Services;
using Pelrobex.JobDefinition.Model;
using Pelrobex.Log.Client;
using Pelrobex.Log.Client.Http.Blazor;
using Pelrobex.Log.Model;
using Syncfusion.Blazor.Inputs;
using Syncfusion.Blazor.Buttons;
namespace Pelrobex.IManWebUI.Blazor.Pages.Design.Transforms
{
    public partial class DbReader : ReaderEditorBase
    {
        /// <summary>
        /// Starts empty rather than null, so the SQL text is a string before any edit.
        /// </summary>
        private string _sql = string.Empty;

        private int _timeout;

        private int _onChangePosition;

        /// <summary>
        /// Starts as an empty list, so the input fields can be read before any are loaded.
        /// </summary>
        private List<MergeFieldStaticItem> _inputFields = new List<MergeFieldStaticItem>();

        /// <summary>
        /// Options for the record-type column FieldSelect.
        /// </summary>
        private List<KeyValuePair<int, string>> RecordTypeFieldItems
            => BuildFieldItems(SelectedRecord);

        /// <summary>The record's fields as choices, keyed by their position.</summary>
        private static List<KeyValuePair<int, string>> BuildFieldItems(FieldMapRecordDto record)
            => record?.Fields.Select((f, i) => new KeyValuePair<int, string>(i, f.FieldName)).ToList() ?? [];
    }
}
