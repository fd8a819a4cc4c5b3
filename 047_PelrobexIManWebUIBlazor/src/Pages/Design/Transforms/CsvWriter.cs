/*
 * Editor component for CSV writer overrides, built on the shared writer editor base. It pairs the
 * override keys with the local values the form binds to: a delimiter string, integer-coded quoting
 * and line-ending choices, and a header flag. The two integer choices are presented through
 * key-label lists that serve as dropdown sources.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using Blazor.BroadcastChannel;
using HtmlAgilityPack;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using System.Text.Json;
using Fluxor;
using Microsoft.AspNetCore.SignalR.Client;
using Pelrobex.IManWebUI.Blazor.Layout;
using Pelrobex.IManWebUI.Blazor.Model;
using Pelrobex.IManWebUI.Blazor.Services;
using Pelrobex.IManWebUI.Blazor.Store.EditObjectUseCase;
using Pelrobex.IManWebUI.Blazor.Store.SelectedTransformUseCase;
using Pelrobex.Resources;
using Syncfusion.Blazor.Navigations;
using Pelrobex.JobDefinition.Model;
using Pelrobex.JobDefinition.Model.TransformDetails;

namespace Pelrobex.IManWebUI.Blazor.Pages.Design.Transforms;

#nullable enable

/// <summary>
/// Typed overrides editor for CSV output files
/// </summary>
public partial class CsvWriter : WriterEditorBase
{
    // Override keys understood by the server's CsvWriter
    private const string OPTION_DELIMITER = "delimiter";
    private const string OPTION_QUOTE_STRINGS = "quotestrings";
    private const string OPTION_NEW_LINE = "newline";
    private const string OPTION_WRITE_HEADERS = "writeheaders";

    /// <summary>
    /// Nullable, so an unset delimiter stays distinct from an empty one.
    /// </summary>
    private string? _delimiter;
    private int _quoteStrings;
    private int _newLine;
    /// <summary>
    /// Headers start switched on, unlike the other fields, which start at their type defaults
    /// (null, option 0).
    /// </summary>
    private bool _writeHeaders = true;

    // Dropdown sources
    // Quote option int -> label
    private List<KeyValuePair<int, string>>? _quoteStringItems;
    // New line option int -> label
    private List<KeyValuePair<int, string>>? _lineDelimiterItems;
}
