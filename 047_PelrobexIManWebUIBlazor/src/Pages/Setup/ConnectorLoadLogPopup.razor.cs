/*
 * Shows a popup listing connector load log records fetched from ConnectorLoadLogDataManager. It
 * has a numeric box for how many recent records to request and a refresh button. Data loads once
 * on initialization and again on each refresh click. Both paths go through LoadData, which sets
 * the loading, error and record fields that BuildContent reads to pick a loading note, error text,
 * a table or an empty message.
 */
using Microsoft.AspNetCore.Components;
using Pelrobex.Data.Model.ConnectorLoadLog;
using Pelrobex.IManWebUI.Blazor.Data;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Syncfusion.Blazor.Inputs;

namespace Pelrobex.IManWebUI.Blazor.Pages.Setup;

public partial class ConnectorLoadLogPopup : ComponentBase
{
    [Inject]
    private ConnectorLoadLogDataManager DataManager { get; set; }

    [Parameter]
    public EventCallback OnClose { get; set; }

    /// <summary>
    /// Record count sent to the data manager. It starts at 0, so the first load requests 0; the
    /// input box limits typed values to 1–1000 but does not change this starting value.
    /// </summary>
    private int _lastRecords = 0;
    /// <summary>
    /// Null until the first successful load. A later failed load leaves it unchanged, but
    /// BuildContent's error branch hides it.
    /// </summary>
    private IEnumerable<ConnectorLoadLogDto> _records;
    private bool _isLoading;
    private string _error;

    protected override async Task OnInitializedAsync()
    {
        await LoadData();
    }

    private async Task LoadData()
    {
        // Clearing _error here means a successful refresh removes an earlier failure message.
        // Blazor re-renders when the awaited call yields, so the loading note shows meanwhile.
        _isLoading = true;
        _error = null;
        try
        {
            _records = await DataManager.GetConnectorLoadLogRecords(_lastRecords);
        }
        catch (Exception ex)
        {
            // Any exception is caught and only its message is kept for display; nothing is
            // rethrown to the caller.
            _error = ex.Message;
        }
        finally
        {
            // Runs on success and failure alike, so the loading note never stays up after the call
            // ends.
            _isLoading = false;
        }
    }

    /// <summary>
    /// Bound to the refresh button's click; it rereads using whatever count the box currently
    /// holds.
    /// </summary>
    private async Task RefreshData()
    {
        await LoadData();
    }

    /// <summary>
    /// Closing is left to the parent, since the popup keeps no visibility state of its own.
    /// </summary>
    private async Task CloseDialog()
    {
        await OnClose.InvokeAsync();
    }

    /// <summary>
    /// Builds the markup by hand. Each sequence number is a fixed constant per source position,
    /// which Blazor's diffing uses to match elements between renders.
    /// </summary>
    private void BuildContent(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "load-log-content");

        builder.OpenElement(2, "div");
        builder.AddAttribute(3, "class", "load-log-controls");
        builder.AddMarkupContent(4, "<label>Last records:</label>");
        builder.OpenComponent<SfNumericTextBox<int>>(5);
        builder.AddAttribute(6, "Decimals", (int?)0);
        builder.AddAttribute(7, "Min", 1);
        builder.AddAttribute(8, "Max", 1000);
        builder.AddAttribute(9, "Width", "80px");
        builder.AddAttribute(10, "ShowSpinButton", false);
        builder.AddAttribute(11, "Value", _lastRecords);
        // Only stores the new count; nothing reloads until refresh is clicked.
        builder.AddAttribute(12, "ValueChanged", EventCallback.Factory.Create<int>(this, value => { _lastRecords = value; }));
        // Tells the component which field is bound, as generated two-way binding would.
        builder.AddAttribute(13, "ValueExpression", (Expression<Func<int>>)(() => _lastRecords));
        builder.CloseComponent();
        builder.OpenElement(14, "button");
        builder.AddAttribute(15, "class", "refresh-btn");
        builder.AddAttribute(16, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, RefreshData));
        builder.AddAttribute(17, "title", "Refresh");
        builder.AddMarkupContent(18, "<span class=\"e-icons e-refresh\"></span>");
        builder.CloseElement();
        builder.CloseElement();

        builder.OpenElement(19, "div");
        builder.AddAttribute(20, "class", "load-log-table-container");
        // The branch order sets priority: loading beats error, and error beats stale records. Null
        // or empty records show the no-records note.
        if (_isLoading)
        {
            builder.AddMarkupContent(21, "<div class=\"load-log-loading\">Loading...</div>");
        }
        else if (_error != null)
        {
            builder.OpenElement(22, "div");
            builder.AddAttribute(23, "class", "load-log-error");
            builder.AddContent(24, _error);
            builder.CloseElement();
        }
        else if (_records != null && _records.Any())
        {
            builder.OpenElement(25, "table");
            builder.AddMarkupContent(26, "<thead><tr><th>Id</th><th>Timestamp</th><th>Assembly</th><th>Error</th></tr></thead>");
            builder.OpenElement(27, "tbody");
            // Every row reuses sequences 28–38, so rows are matched by position, not by Id, on
            // re-render.
            foreach (var record in _records)
            {
                builder.OpenElement(28, "tr");
                builder.OpenElement(29, "td");
                builder.AddContent(30, record.Id);
                builder.CloseElement();
                builder.OpenElement(31, "td");
                // Formatted as 24-hour time to the second; this code does no time-zone conversion.
                builder.AddContent(32, record.Timestamp.ToString("yyyy-MM-dd HH:mm:ss"));
                builder.CloseElement();
                builder.OpenElement(33, "td");
                // The title attribute gives a hover tooltip with the full assembly text, and the
                // error cell does the same.
                builder.AddAttribute(34, "title", record.Assembly);
                builder.AddContent(35, record.Assembly);
                builder.CloseElement();
                builder.OpenElement(36, "td");
                builder.AddAttribute(37, "title", record.Error);
                builder.AddContent(38, record.Error);
                builder.CloseElement();
                builder.CloseElement();
            }
            builder.CloseElement();
            builder.CloseElement();
        }
        else
        {
            builder.AddMarkupContent(39, "<div class=\"load-log-empty\">No records found.</div>");
        }
        builder.CloseElement();

        builder.CloseElement();
    }
}
