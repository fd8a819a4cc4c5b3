using Pelrobex.JobDefinition.Model;

namespace Pelrobex.IManWebUI.Blazor.Components.FieldMapping;

/// <summary>
/// Ordering is applied to the existing <see cref="FieldMapFieldDto"/> objects
/// rather than by rebuilding them.
/// </summary>
public static class FieldMapDtoMapper
{
	/// <summary>Reorders the existing DTO list to match <paramref name="ordered"/>.</summary>
	public static List<FieldMapFieldDto> Reorder(
		IReadOnlyList<FieldMapFieldDto> existing,
		IReadOnlyList<FieldMappingRow> ordered)
	{
		var reordered = new List<FieldMapFieldDto>(existing.Count);
		foreach (var row in ordered)
		{
			// Matched by reference, not equality, so only the exact objects carried by the rows
			// are reused.
			FieldMapFieldDto? dto = existing.FirstOrDefault(d => ReferenceEquals(d, row.OriginalDto));
			// Duplicate or unmatched rows add nothing; for example rows [B, B, null] over [A, B]
			// give [B, A].
			if (dto != null && !reordered.Contains(dto))
			{
				reordered.Add(dto);
			}
		}
		// Any DTO without a matching row is appended at the end.
		foreach (var dto in existing)
		{
			if (!reordered.Contains(dto))
			{
				reordered.Add(dto);
			}
		}
		return reordered;
	}
}
