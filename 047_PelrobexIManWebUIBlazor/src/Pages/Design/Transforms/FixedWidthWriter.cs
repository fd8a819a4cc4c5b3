using System.Collections.Generic;
using Microsoft.AspNetCore.Components;
using Pelrobex.JobDefinition.Model;
using Pelrobex.JobDefinition.Model.TransformDetails;

namespace Pelrobex.IManWebUI.Blazor.Pages.Design.Transforms;

#nullable enable

/// <summary>
/// Typed overrides editor for fixed-width output files
/// </summary>
public partial class FixedWidthWriter : WriterEditorBase
{
    // Override keys understood by the server's FixedWidthWriter
    private const string OPTION_PAD_CHAR = "padchar";
    /// <summary>
    /// Same key names as CsvWriter's, so they must stay in step with it.
    /// </summary>
    private const string OPTION_NEW_LINE = "newline";
    private const string OPTION_WRITE_HEADERS = "writeheaders";

    // Per-field position and length values
    private const string VALUE_POSITION = "position";
    /// <summary>
    /// These per-field keys are kept apart from the file-level option keys.
    /// </summary>
    private const string VALUE_LENGTH = "length";

    /// <summary>
    /// Position and length share one range, 0 to 10000.
    /// </summary>
    private const int POSITION_LENGTH_MIN = 0;
    private const int POSITION_LENGTH_MAX = 10000;

    // Pad char override
    private string? _padChar;

    /// <summary>
    /// Key into _lineDelimiterItems. It defaults to 0.
    /// </summary>
    private int _newLine;

    // Writing headers to the first row
    private bool _writeHeaders;

    // Dropdown source
    // New line option int -> label
    private List<KeyValuePair<int, string>>? _lineDelimiterItems;
}

#nullable restore
