using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Configuration;
using Microsoft.JSInterop;
using Pelrobex.Data.Model;
using Pelrobex.Data.Model.Definition;
using Pelrobex.Data.Model.Structures;
using Pelrobex.IManWebUI.Blazor.Components;
using Pelrobex.IManWebUI.Blazor.Services;
using Pelrobex.IManWebUI.Blazor.Store.Models;
using Pelrobex.JobDefinition.FieldMaps;
using Pelrobex.JobDefinition.ImportExport;
using Pelrobex.JobDefinition.Model;
using Pelrobex.JobDefinition.Model.WriterSetup;
using Pelrobex.Resources;
using Syncfusion.Blazor.DropDowns;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;
using System.Threading.Tasks;

namespace Pelrobex.IManWebUI.Blazor.Pages.Design.Transforms
{
    /// <summary>
    /// Editor for a database writer task. It loads the source's tables and the current table's
    /// columns and pushes both lists to the browser under keys unique to this editor.
    /// </summary>
    public partial class DbWriter : WriterEditorBase
    {
        private const string OPTION_OP_TYPE = "optype";
        private const string OPTION_COMMIT_TRAN = "committran";
        private const string OPTION_FILE_NO_TRAN = "filenotran";
        private const string OPTION_BATCH_SIZE = "batchsize";
        private const string ATTR_TABLE = "table";
        private const string ATTR_WHERE_CLAUSE = "where";
        private const string CONNECT_STRING_PROPERTY = "connectstring";
        private const string VALUE_SQL_OP = "sqlop";
        private const string VALUE_MAP_TO = "mapto";
        private const string COMMIT_DESCRIPTION = "Commit Transaction";
        private const string COMMIT_HELP = "Set to (none) to commit the entire dataset as a single transaction.";
        private const string INVALID_TABLE_WARNING = "The table is not defined and the field drop downs will be empty.";
        private const string INVALID_FIELD_WARNING = "The field is not defined on the table.";
        private const string BATCH_PARAM_WARNING = "A batch size cannot be combined with a parameterised connection string. Set the batch size to 0 or clear the connection parameter fields.";

        private const string CONNECT_PARAM_FIELDS_PROPERTY = "connectparamfields";
        private const string CONNECT_PARAM_SAMPLES_PROPERTY = "connectparamsamples";
        /// <summary>
        /// A control character joins the metadata key to its suffix, so a "tables" or "columns"
        /// suffix cannot run into text inside the key itself.
        /// </summary>
        private const string KEY_SEPARATOR = "\u0001";

        [Inject] private IDbWriterMetadataClient MetadataClient { get; set; } = default!;
        [Inject] private IJSRuntime JS { get; set; } = default!;

        /// <summary>
        /// A positive batch size and a connection parameter mapped from a field are mutually
        /// exclusive; this drives the batch parameter warning.
        /// </summary>
        protected bool BatchSizeConflictsWithConnectionParameters
            => OptionIntValue(OPTION_BATCH_SIZE) > 0 && HasBoundConnectionParameter;

        /// <summary>
        /// True when the connection string has a parameter whose value name is
        /// mapped from a field.
        /// </summary>
        private bool HasBoundConnectionParameter
        {
            get
            {
                // The option is a '|'-separated list of comma-separated groups. Only the third
                // entry of a group names a value option, so groups with fewer than three entries
                // never count.
                string parameterFields = OptionValue(CONNECT_PARAM_FIELDS_PROPERTY) ?? "";
                return parameterFields.Split('|').Any(group =>
                {
                    string[] parts = group.Split(',');
                    // The third entry counts only when it is non-blank and the option it names
                    // also has a non-blank value.
                    return parts.Length > 2
                        && !String.IsNullOrWhiteSpace(parts[2])
                        && !String.IsNullOrWhiteSpace(OptionValue(parts[2]));
                });
            }
        }

        private int _sqlOperation;
        private List<KeyValuePair<int, string>>? _sqlOperationItems = null;
        private List<DbWriterTableDto>? _tables = null;
        private List<DbWriterColumnDto>? _tableColumns = null;

        // The table the cached column list belongs to, and the request generation
        // that produced it. A slow earlier fetch can resolve after a later one:
        // the generation detects the superseded result; the string detects a
        // different table.
        private int _columnsFetchGen;
        private string? _columnsFetchTable;

        private string? _metadataKey;

        private string? TablesKey => _metadataKey is null ? null : $"{_metadataKey}{KEY_SEPARATOR}tables";

        private string? ColumnsKey => _metadataKey is null ? null : $"{_metadataKey}{KEY_SEPARATOR}columns";

        /// <summary>As the DB writer's field map schema: none.</summary>
        protected override FieldMapCapabilities DefaultCapabilities => FieldMapCapabilities.None;

        protected override bool FoldPendingOptionsIntoRecordUpdates => true;

        /// <summary>
        /// The insert operation (which has no where clause).
        /// </summary>
        private bool IsInsertOperation => _sqlOperation == (int)Pelrobex.Resources.eDBWriteSqlOperation.eSQLBldrInsert;

        private string RecordTable => SelectedWriterRecord?.Attributes.GetValueOrDefault(ATTR_TABLE, "") ?? "";

        private string RecordWhereClause => SelectedWriterRecord?.Attributes.GetValueOrDefault(ATTR_WHERE_CLAUSE, "") ?? "";

        /// <summary>
        /// No warning shows until the table list has loaded, so a pending fetch does not flag every
        /// table as missing.
        /// </summary>
        private bool ShowTableWarning => _tables is not null && !_tables.Any(p => p.Id.Equals(RecordTable));

        /// <summary>
        /// Clears the cache and asks the server for a fresh table and column list.
        /// </summary>
        protected async Task RefreshMetadataAsync()
        {
            await MetadataClient.ResetAsync(TransformHash);
            // Forgetting the last fetched table makes LoadColumnsCoreAsync refetch even when the
            // table is unchanged; otherwise the reset would leave stale columns.
            _columnsFetchTable = null;
            await LoadMetadataAsync();
        }

        /// <summary>
        /// Loads and pushes the source tables, then the column list for the
        /// current table.
        /// </summary>
        private async Task LoadMetadataAsync()
        {
            // The key is taken before the awaits, so both pushes and the later removals use the
            // same key.
            _metadataKey = MetadataKey();

            _tables = await MetadataClient.GetTablesAsync(TransformHash);
            await PushDataSourceAsync(TablesKey!, _tables);

            await LoadColumnsCoreAsync();
            await InvokeAsync(StateHasChanged);
        }

        /// <summary>
        /// Loads the column list for the current table and re-renders.
        /// </summary>
        private async Task LoadColumnsAsync()
        {
            await LoadColumnsCoreAsync();
            await InvokeAsync(StateHasChanged);
        }

        /// <summary>
        /// Loads the column list for the table named by the current task, unless
        /// it is the table last fetched.
        /// </summary>
        private async Task LoadColumnsCoreAsync()
        {
            string table = RecordTable;

            // The same table as the last fetch is skipped. An empty table name is compared too, so
            // two empty names in a row do nothing.
            if (table == _columnsFetchTable)
            {
                return;
            }

            // The generation and table are recorded before the await, so a later call that starts
            // during the fetch can supersede this one.
            int generation = ++_columnsFetchGen;
            _columnsFetchTable = table;

            // An empty table name gives an empty column list without a server call.
            var columns = table.Length == 0
                ? new List<DbWriterColumnDto>()
                : await MetadataClient.GetColumnsAsync(TransformHash, table);

            // A newer fetch has started since this one: its result is the one wanted,
            // so this one must not overwrite it or push a now-wrong table's columns.
            if (generation != _columnsFetchGen)
            {
                return;
            }

            _tableColumns = columns;
            await PushDataSourceAsync(ColumnsKey!, _tableColumns);
        }

        /// <summary>
        /// Replaces a cached data source in the browser's copy.
        /// </summary>
        private async Task PushDataSourceAsync(string key, object? items)
        {
            try
            {
                await JS.InvokeVoidAsync("Pelrobex.Ej2FieldSelect.setDataSource", key, items);
            }
            catch (JSDisconnectedException)
            {
                // The circuit has gone.
            }
        }

        protected override async ValueTask DisposeAsyncCore(bool disposing)
        {
            // The browser copies are removed only on a disposing call. Either key may be null if
            // metadata never loaded.
            if (disposing)
            {
                try
                {
                    await JS.InvokeVoidAsync("Pelrobex.Ej2FieldSelect.removeDataSource", TablesKey);
                    await JS.InvokeVoidAsync("Pelrobex.Ej2FieldSelect.removeDataSource", ColumnsKey);
                }
                catch (JSDisconnectedException)
                {
                    // The page is going away anyway.
                }
            }

            // The base disposal still runs when the JS removal throws a disconnect.
            await base.DisposeAsyncCore(disposing);
        }
    }
}
