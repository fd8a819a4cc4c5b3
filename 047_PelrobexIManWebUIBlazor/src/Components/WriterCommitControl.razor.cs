using System.Collections.Generic;
using Microsoft.AspNetCore.Components;
using Syncfusion.Blazor.DropDowns;

namespace Pelrobex.IManWebUI.Blazor.Components;

/// <summary>
/// Reusable per-resource "Commit Options" editor surfacing the write-side knobs of a destination
/// resource: <c>committran</c> (Committable Transaction), <c>filenotran</c> (Commit No Data), and
/// <c>batchsize</c> (Batch Size, enabled only once a Committable Transaction is chosen). The caller
/// declares which knobs the resource type supports via the <see cref="SupportsCommitNoData"/> and
/// <see cref="SupportsCommittableTransaction"/> flags and supplies the selectable transaction
/// identifiers via <see cref="CommittableTransactionIds"/>.
/// </summary>
public partial class WriterCommitControl : ComponentBase
{
    private const string OPTION_COMMIT_TRAN = "committran";
    private const string OPTION_FILE_NO_TRAN = "filenotran";
    private const string OPTION_BATCH_SIZE = "batchsize";

    // Sentinel entry: selecting "(none)" writes committran as an empty string.
    private const string NO_COMMIT_VALUE = "[none]";
    private const string NO_COMMIT_DISPLAY = "(none)";

    private const string DEFAULT_DESCRIPTION = "Generate File Per Transaction";
    private const string DEFAULT_HELP = "Set to (none) to generate a file for the entire dataset.";

    private Dictionary<string, string> _observedOptions;
    private string _commitTran;
    private bool _commitNoData;
    private int _batchSize;

    [Parameter] public Dictionary<string, string>? Options { get; set; }
    [Parameter] public List<string> CommittableTransactionIds { get; set; }
    [Parameter] public bool SupportsCommitNoData { get; set; }
    [Parameter] public bool SupportsCommittableTransaction { get; set; }
    [Parameter] public string Description { get; set; }
    [Parameter] public string Help { get; set; }
    [Parameter] public bool Enabled { get; set; }
    [Parameter] public EventCallback<Dictionary<string, string>> OptionsChanged { get; set; }

    protected string DescriptionText => string.IsNullOrEmpty(Description) ? DEFAULT_DESCRIPTION : Description;

    protected string HelpText => string.IsNullOrEmpty(Help) ? DEFAULT_HELP : Help;

    /// <summary>
    /// The batch size is editable only when a real transaction id is selected. The "[none]"
    /// sentinel is matched case-insensitively.
    /// </summary>
    protected bool BatchSizeEnabled => !string.IsNullOrEmpty(_commitTran) && string.Equals(_commitTran, NO_COMMIT_VALUE, StringComparison.OrdinalIgnoreCase) == false;

    /// <summary>
    /// Mirrors the caller's resource options into the component's working state. Reference equality
    /// with the last observed dictionary skips re-syncing on the component's own echo round-trip,
    /// which would otherwise reset a knob to its prior value.
    /// </summary>
    private void Sync(Dictionary<string, string>? options)
    {
        // An identical dictionary instance means the caller echoed back what was already synced,
        // so the working state is left as it is.
        if (ReferenceEquals(options, _observedOptions))
        {
            return;
        }

        _observedOptions = options;
        // Every knob is reset to its default first, so a key missing from the new options never
        // keeps a stale value.
        _commitTran = NO_COMMIT_VALUE;
        _commitNoData = false;
        _batchSize = 0;
        if (options is null)
        {
            return;
        }

        // An empty or missing committran maps to the "(none)" sentinel.
        if (options.TryGetValue(OPTION_COMMIT_TRAN, out var ct) && !string.IsNullOrEmpty(ct))
        {
            _commitTran = ct;
        }

        if (options.TryGetValue(OPTION_FILE_NO_TRAN, out var ft))
        {
            _commitNoData = bool.TryParse(ft, out var noData) && noData;
        }

        // A negative, blank or non-numeric batch size is ignored and the value stays 0. For
        // example, " 25 " gives 25 and "-3" gives 0.
        if (options.TryGetValue(OPTION_BATCH_SIZE, out var bs) && int.TryParse(bs?.Trim(), out var n) && n >= 0)
        {
            _batchSize = n;
        }
    }

    private List<KeyValuePair<string, string>> CommitItems()
    {
        // The "(none)" entry always comes first, even when no transaction ids are supplied.
        var items = new List<KeyValuePair<string, string>> { new(NO_COMMIT_VALUE, NO_COMMIT_DISPLAY) };
        if (CommittableTransactionIds is not null)
        {
            foreach (var id in CommittableTransactionIds)
            {
                items.Add(new KeyValuePair<string, string>(id, id));
            }
        }

        return items;
    }

    private async Task HandleCommitTranChanged(ChangeEventArgs<string, KeyValuePair<string, string>> args)
    {
        var value = string.IsNullOrEmpty(args.Value) ? NO_COMMIT_VALUE : args.Value;
        if (value == _commitTran)
        {
            return;
        }

        _commitTran = value;
        await EmitAsync();
    }

    private async Task HandleCommitNoDataChanged(bool value)
    {
        _commitNoData = value;
        await EmitAsync();
    }

    private async Task HandleBatchSizeChanged(int value)
    {
        if (value == _batchSize)
        {
            return;
        }

        _batchSize = value;
        await EmitAsync();
    }

    private async Task EmitAsync()
    {
        var options = new Dictionary<string, string>();
        // committran is written only when the resource type supports it. The sentinel becomes an
        // empty string, matching what Sync reads back as "(none)".
        if (SupportsCommittableTransaction)
        {
            options[OPTION_COMMIT_TRAN] = _commitTran == NO_COMMIT_VALUE ? string.Empty : _commitTran;
        }

        // filenotran and batchsize are always emitted, even when SupportsCommitNoData is false.
        options[OPTION_FILE_NO_TRAN] = _commitNoData ? bool.TrueString : bool.FalseString;
        options[OPTION_BATCH_SIZE] = _batchSize.ToString();
        await OptionsChanged.InvokeAsync(options);
    }
}
