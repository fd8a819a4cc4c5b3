/*
 * Holds the state for editing a redirect writer: the option keys for the URL field and status code
 * field, the chosen field names, and the lists of field choices. Its field map capabilities are
 * set to none. A separate edit form reads a row's log key as a nullable number.
 */
using Fluxor;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Pelrobex.IManWebUI.Blazor.Components;
using Pelrobex.IManWebUI.Blazor.Components.FieldMapping;
using Pelrobex.JobDefinition.FieldMaps;
using Pelrobex.Utils;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Pelrobex.IManWebUI.Blazor.Pages.Design.Transforms;

public partial class RedirectWriter : WriterEditorBase
{
    private const string OPTION_URL_FIELD = "redirecturlfield";
    private const string OPTION_STATUS_CODE_FIELD = "redirectstatuscodefield";
    private const string VALUE_LOG_KEY = "logkey";
    /// <summary>
    /// The log key bounds, 0 to 99.
    /// </summary>
    private const int LOG_KEY_MIN = 0;
    private const int LOG_KEY_MAX = 99;
    protected override FieldMapCapabilities DefaultCapabilities => FieldMapCapabilities.None;
    private const string NO_FIELD_VALUE = "[none]";

    private string _urlField = string.Empty;
    private string? _persistedUrlFieldFallback;

    private string _statusCodeField = string.Empty;

    private List<KeyValuePair<string, string>> _urlFieldItems = [];
    private List<KeyValuePair<string, string>> _statusCodeFieldItems = [];
}

public partial class RedirectWriterFieldEditForm : ComponentBase
{
    [Parameter]
    public FieldMappingRow Row { get; set; } = default!;
    /// <summary>
    /// The same key string as RedirectWriter.VALUE_LOG_KEY, so both classes name the same row
    /// value.
    /// </summary>
    private const string VALUE_LOG_KEY = "logkey";

    private int? LogKey
    {
        get
        {
            // When Row is null this returns null, because the default of int? is null, rather than
            // reading from a missing row.
            if (Row == null) return default;
            // Reads the log key from the row's values; a row with none (or not a number) gives null.
            return int.TryParse(Row.GetValue(VALUE_LOG_KEY), out int logKey) ? logKey : null;
        }
    }
    
}
