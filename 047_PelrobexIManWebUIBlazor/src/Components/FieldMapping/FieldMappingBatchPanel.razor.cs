/*
 * Keeps a batch of field-mapping rows and copies each new Rows list as the baseline that Dirty and
 * the removal check compare against. SaveAsync first validates the selected rows. If any row
 * selected at baseline is now unselected, it stores the names in Removals and shows a confirmation
 * instead of saving. ConfirmRemovalAsync marks the removal accepted and runs SaveAsync again,
 * which then passes clones of the rows to Saved.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Pelrobex.IManWebUI.Blazor.Components.FieldMapping;

public partial class FieldMappingBatchPanel : ComponentBase
{
	private IReadOnlyList<FieldMappingRow> _seededFrom = null!;
	/// <summary>
	/// Row keys of the rows selected at baseline; only these can count as removed, so a row added
	/// later and left unselected is not listed.
	/// </summary>
	private HashSet<string> _seedSelectedKeys = null!;
	private bool _showRemoveConfirm;
	private List<string> _removals = new();
	/// <summary>
	/// Set only by ConfirmRemovalAsync so the next SaveAsync skips the prompt; cleared once a save
	/// goes through and by Reset, so later removals are asked about again.
	/// </summary>
	private bool _removalConfirmed;

	[Parameter] public IReadOnlyList<FieldMappingRow> Rows { get; set; } = null!;
	[Parameter] public Func<FieldMappingRow, string>? RowValidator { get; set; }
	[Parameter] public Func<FieldMappingRow, Task<string?>>? RowValidatorAsync { get; set; }
	[Parameter] public EventCallback<IReadOnlyList<FieldMappingRow>> Saved { get; set; }

	public string? Error { get; private set; }
	public bool RemoveConfirmVisible => _showRemoveConfirm;
	public IReadOnlyList<string> Removals => _removals;

	private IEnumerable<FieldMappingRow> CurrentRows => Rows;

	/// <summary>The names of seeded rows that are no longer selected.</summary>
	private List<string> RemovedFieldNames()
	{
		var names = new List<string>();
		foreach (var row in CurrentRows)
		{
			if (!row.Selected && _seedSelectedKeys.Contains(row.RowKey))
			{
				// Falls back to CurrentFieldName when the row's FieldName is null or empty.
				names.Add(string.IsNullOrEmpty(row.FieldName) ? row.CurrentFieldName! : row.FieldName!);
			}
		}
		return names;
	}

	private void RenderRemovals(RenderTreeBuilder builder)
	{
		builder.AddMarkupContent(0, "<p>The following fields will be deleted from the transform:</p>");
		builder.OpenElement(1, "ul");
		builder.AddAttribute(2, "class", "field-mapping-batch-removals");
		foreach (string name in Removals)
		{
			builder.OpenElement(3, "li");
			builder.AddContent(4, name);
			builder.CloseElement();
		}
		builder.CloseElement();
		builder.AddMarkupContent(5, "<p>Continue?</p>");
	}

	private async Task ConfirmRemovalAsync()
	{
		_removalConfirmed = true;
		await SaveAsync();
	}

	public async Task SaveAsync()
	{
		// A validation error stops the save before the removal check, so no confirmation is shown
		// while rows are invalid.
		Error = await ValidateAsync();
		if (Error != null)
		{
			return;
		}
		List<string> removedFields = RemovedFieldNames();
		// Example: three rows selected at baseline, one now unselected and not yet confirmed,
		// gives one name in Removals and nothing is saved.
		if (removedFields.Count > 0 && !_removalConfirmed)
		{
			_removals = removedFields;
			_showRemoveConfirm = true;
			return;
		}
		_removalConfirmed = false;
		_showRemoveConfirm = false;
		await Saved.InvokeAsync(CurrentRows.Select(r => r.Clone()).ToList());
	}

	private async Task<string?> ValidateAsync()
	{
		var names = new List<string>();
		foreach (FieldMappingRow row in CurrentRows)
		{
			if (!row.Selected)
			{
				continue;
			}
			// Names are trimmed before checking; the duplicate test is ordinal, so "Name " clashes
			// with "Name" but "name" does not. Unselected rows are skipped entirely.
			string name = (row.FieldName ?? string.Empty).Trim();
			if (name.Length == 0)
			{
				return "Enter a field name for every selected field.";
			}
			if (names.Contains(name))
			{
				return $"A field with the name '{name}' already exists.";
			}
			names.Add(name);
			// The synchronous validator runs before the async one, and the first error found is
			// returned.
			if (RowValidator != null)
			{
				string? rowError = RowValidator(row);
				if (!string.IsNullOrEmpty(rowError))
				{
					return rowError;
				}
			}
			if (RowValidatorAsync != null)
			{
				string? rowError = await RowValidatorAsync(row);
				if (!string.IsNullOrEmpty(rowError))
				{
					return rowError;
				}
			}
		}
		return null;
	}

	/// <summary>Width of the Multi-Value column while it holds the multi-value control.</summary>
	public const string MULTI_VALUE_WIDTH = "130";

	/// <summary>Whether a working row differs from the rows the batch began with.</summary>
	public bool Dirty => _seededFrom != null && (_seededFrom.Count != Rows.Count
		|| Rows.Any(r => _seededFrom.FirstOrDefault(s => s.RowKey == r.RowKey) is not { } seed || !FieldMappingRowComparer.RowEquivalent(r, seed)));

	/// <summary>Each new row list is a new batch: its rows as they are now are the baseline.</summary>
	protected override void OnParametersSet()
	{
		// Compared by reference, so editing items inside the same list never resets the baseline;
		// only a new list instance does.
		if (Rows != null && !ReferenceEquals(_lastRows, Rows))
		{
			_lastRows = Rows;
			Reset();
		}
	}

	private IReadOnlyList<FieldMappingRow>? _lastRows;

	/// <summary>Forgets the batch's edits and errors: the rows as they are now are the baseline.</summary>
	public void Reset()
	{
		// Clones the rows so later edits to the working rows leave the baseline unchanged.
		_seededFrom = (Rows ?? []).Select(r => r.Clone()).ToList();
		_seedSelectedKeys = _seededFrom.Where(r => r.Selected).Select(r => r.RowKey).ToHashSet();
		_removals = new();
		_showRemoveConfirm = false;
		_removalConfirmed = false;
		Error = null;
	}
}
